/*
 * Wraps a tk2dClippedSprite and exposes its clip rectangle as fractions of the sprite. The
 * rectangle always starts at (0,0), and the setters change only its width, its height or both. The
 * constructor and Destruct both reset it to the full rectangle (0,0,1,1), so the sprite is
 * uncropped when wrapped and when released.
 */
using Assets.Scripts.Core.GameObjectManager;
using UnityEngine;

namespace App.View
{
	public class TKClippedSprite
    {
		private GameObject			_container;
		private bool				_isInit = false;
		private tk2dClippedSprite	_sprite;

		private Vector2 _startDimensions = new Vector2();
		
		public TKClippedSprite(GameObject container)
		{
			_container	= container;
			
			if (null == _container) return;
			
			_sprite = _container.GetComponent< tk2dClippedSprite >();
			
			if (null == _sprite) return;

			_sprite.ClipRect = new Rect(0, 0, 1, 1);
			
			_isInit = true;
		} 

		/// <summary>
		/// Values are fractions of the full sprite, not percents: SetPersent(0.5f, 1) keeps half
		/// the width and the full height.
		/// </summary>
		public void SetPersent (float percentX, float percentY)
		{
			if (!_isInit)	return;
			_sprite.ClipRect = new Rect(0,0, percentX, percentY);			
		}

		public void SetPersentX (float percentX)
		{
			if (!_isInit) return;
			_sprite.ClipRect = new Rect(0,0, percentX,1);			
		}
		
		public void SetPersentY (float percentY)
		{
			if (!_isInit) return;
			_sprite.ClipRect = new Rect(0,0, 1, percentY);			
		}

		public void SetColor(Color32 color)
		{
			if (!_isInit) return;
			_sprite.color = color;
		}

		public bool IsInit
		{
			get{return _isInit;}
		}

		
		public void Destruct()
		{
			if (null != _sprite) _sprite.ClipRect = new Rect(0, 0, 1, 1);
			_container	= null;
			_sprite 	= null;
		}

		public void SetActive(bool value)
		{
			if (!_isInit) return;
			GOManager.SetActive(_container, value);
		}

	}
}
