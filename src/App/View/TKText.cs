/*
 * Wraps a tk2dTextMesh the same way NGUITextLabel wraps a UILabel: optional coordinate flooring
 * and the same language-based font swap, here with tk2d font data. SetText sizes maxChars from the
 * string it is given, subtracting fixed amounts for markup when inline styling is on. The
 * constructor, SetText and SetColor each finish with Commit, so the changed font, text or color
 * reaches the mesh.
 */
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Controllers.Engine;
using UnityEngine;
using Assets.Scripts.Utilites.Json;


namespace App.View
{
	public class TKText
	{
		private GameObject		_container;
		private bool			_isInit  = false;
		private tk2dTextMesh	_textMesh;
		
		private tk2dFontData jpFontDataSmall;
		private tk2dFontData chFontDataSmall;




		private bool _roundCoords = true;

		public TKText(GameObject container, bool roundCoords = false)
		{
			_container	= container;

			if (null == _container) return;

			_roundCoords = roundCoords;
			
			_textMesh	= _container.GetComponent<tk2dTextMesh>();

			if (null == _textMesh) return;

			_isInit		= true;

			RoundCoords();

			jpFontDataSmall = GOManager.Load("Gui/Fonts/simsun_jp_12pxdata").GetComponent<tk2dFontData>();
			chFontDataSmall = GOManager.Load("Gui/Fonts/simsun_12pxdata").GetComponent<tk2dFontData>();
			

			if(GameOptionsController.Instance.Language.Equals("jp"))
			{
				_textMesh.font = jpFontDataSmall;
			}
			
			if(GameOptionsController.Instance.Language.Equals("smch"))
			{
				_textMesh.font = chFontDataSmall;
			}

			// Commits right after the possible font swap so the mesh is built with the chosen
			// font.
			_textMesh.Commit();
		}

		private void RoundCoords()
		{
			if (!_roundCoords) return;

			var	pos = _container.transform.position;

			_container.transform.position = new Vector3(Mathf.Floor(pos.x), Mathf.Floor(pos.y), pos.z);
		}

		public void SetText(string text, bool roundCoords = false, Color color = default(Color))
		{
			if (!_isInit)	return;
			
			if (null == text) 
			{
				text = string.Empty;
			}

			int textLenght = text.Length;

			if(_textMesh.inlineStyling)
			{
				int colorTextsLenght = TextUtils.CountSubString(text, "^C");
				int ColorTextsLenght = TextUtils.CountSubString(text, "^c");
				int newLinesLenght = TextUtils.CountSubString(text, "\n");
				// Each "^C" takes 10 off the length, each "^c" 6 and each newline 1, e.g. a
				// 20-character string with one "^C" and two newlines gives 20 - 10 - 2 = 8.
				textLenght -= colorTextsLenght*10 + ColorTextsLenght*6 + newLinesLenght*1;
			}

			_textMesh.maxChars = textLenght;
			_textMesh.text		= text;
			_textMesh.Commit();
			
			if (roundCoords) RoundCoords();
		}

		public string GetText()
		{
			if (!_isInit || null == _textMesh) 
			{
				return string.Empty;
			}
			
			return _textMesh.text;
		}

		public void Destruct()
		{
			_container	= null;
			_textMesh 	= null;
			_isInit		= false;
		}

		public int CountChars()
		{
			if (!_isInit)	return 0;
			// Returns the limit last set by SetText or SetMaxChars, not a count of the characters
			// currently shown.
			return _textMesh.maxChars;
		}

		public void SetColor(Color color)
		{
			if (null == _textMesh) return;
			_textMesh.color = color;
			_textMesh.Commit();
		}

		public void SetActive(bool value)
		{
			if (!_isInit)	return;
			
			GOManager.SetActive(_container, value);
		}

		public GameObject GetContainer()
		{
			return _container;
		}

		public void SetMaxChars(int max)
		{
			if (!_isInit)	return;
			// Unlike the other setters this does not call Commit, and the next SetText replaces
			// the value with one computed from its text.
			_textMesh.maxChars = max;
		}

		public tk2dTextMesh GetTextMesh()
		{
			return _textMesh;
		}

	}
}
