/*
 * Wraps the UILabel on a given GameObject so callers can set its text, color and visibility
 * without their own null checks. The constructor fetches the label, floors the container's x and y
 * if asked, and swaps in a preloaded font when the game's language option is "jp" or "smch". Any
 * other language keeps the prefab's font. Every method except SetColor and the getters returns
 * early until the constructor has found both the container and the label, and Destruct drops both
 * references.
 */
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Controllers.Engine;
using UnityEngine;

namespace App.View
{
	public class NGUITextLabel
	{
		private GameObject	_container;
		private bool		_isInit = false;
		private UILabel		_textMesh;
		
		private UIFont jpFontDataBig;
		private UIFont chFontDataBig;



		/// <summary>
		/// The constructor replaces this with its roundCoords argument once a container is found,
		/// so only labels built with roundCoords true are ever snapped.
		/// </summary>
		private bool _roundCoords = true;

		public NGUITextLabel(GameObject container, bool roundCoords = false)
		{
			_container	= container;

			if (null == _container) return;

			_roundCoords = roundCoords;
			
			_textMesh	= _container.GetComponent<UILabel>();

			if (null == _textMesh) return;

			_isInit		= true;

			// Floors x and y and keeps z, e.g. (10.7, -3.2, 5) becomes (10, -4, 5).
			RoundCoords();
			jpFontDataBig = GOManager.Load("Gui/Fonts/NGUI_simsun_jp_12px").GetComponent<UIFont>();
			chFontDataBig = GOManager.Load("Gui/Fonts/NGUI_zpix_12px").GetComponent<UIFont>();

			// Both checks run; a language matching neither leaves the label's own font in place.
			if(GameOptionsController.Instance.Language.Equals("jp"))
			{
				_textMesh.font = jpFontDataBig;
			}

			if(GameOptionsController.Instance.Language.Equals("smch"))
			{
				_textMesh.font = chFontDataBig;
			}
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
			
			// A color equal to default(Color), transparent black, is taken as "not given" and
			// keeps the current color; SetColor must be used to apply that exact value.
			if (default(Color) != color) 
			{
				_textMesh.color = color;
			}
			
			_textMesh.text = text;	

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


		public void SetColor(Color color)
		{
			if (null == _textMesh) return;
			_textMesh.color = color;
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

		public UILabel GetTextMesh()
		{
			return _textMesh;
		}

	}
}
