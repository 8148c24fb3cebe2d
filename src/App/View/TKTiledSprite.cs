/*
 * Wraps a tk2dTiledSprite and records its dimensions at construction, so Scale is always relative
 * to that start size and never compounds. Destruct writes the start dimensions back before it
 * drops its references, which undoes earlier resizing. All other setters return early until the
 * constructor has found the GameObject and the sprite.
 */
using UnityEngine;
using Assets.Scripts.Core.GameObjectManager;

namespace App.View
{
	public class TKTiledSprite
    {
		private GameObject			_container;
		private bool				_isInit = false;
		private tk2dTiledSprite		_sprite;

		private Vector2 _startDimensions = new Vector2();
		
		public TKTiledSprite(GameObject container)
		{
			_container	= container;
			
			if (null == _container) return;
			
			_sprite = _container.GetComponent<tk2dTiledSprite>();
			
			if (null == _sprite) return;
			
			_startDimensions = _sprite.dimensions;
			_isInit = true;
		}

		public void Scale(double scaleX, double scaleY)
		{
			if (!_isInit)	return;

			// For example, a start size of (100, 20) with Scale(1.5, 2) gives (150, 40), and
			// calling it again gives the same (150, 40).
			_sprite.dimensions = new Vector2(_startDimensions.x * (float)scaleX, _startDimensions.y * (float)scaleY);
		}
		
		public void SetActive(bool value)
		{
			if (!_isInit)	return;
			_container.SetActive(value);
		}

		public void SetWidth(int w)
		{
			if (!_isInit) return;
			_sprite.dimensions = new Vector2(w, _sprite.dimensions.y);
		}

		public void SetHeight(int h)
		{
			if (!_isInit) return;
			_sprite.dimensions = new Vector2(_sprite.dimensions.x, h);
		}


		public bool IsInit
		{
			get{return _isInit;}
		}

		public void Destruct()
		{
			if (!_isInit) return;

			_sprite.dimensions = _startDimensions;
			_container	= null;
			_sprite 	= null;
			_isInit		= false;
		}

		public void SetColor(Color32 color)
		{
			if (!_isInit) return;
			_sprite.color = color;
		}
	}
}
