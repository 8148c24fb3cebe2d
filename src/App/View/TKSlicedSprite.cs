/*
 * Wraps a tk2dSlicedSprite so callers can resize, recolor or toggle it. Every method except
 * GetContainer and Destruct returns early unless the constructor found both the GameObject and the
 * sprite component.
 */
using UnityEngine;

namespace App.View
{
	public class TKSlicedSprite
    {
		private GameObject			_container;
		private bool				_isInit;
		private tk2dSlicedSprite 	_sprite;
		
		public TKSlicedSprite(GameObject container)
		{
			_container	= container;
			
			if (null == _container) 
				return;
			
			_sprite = _container.GetComponent<tk2dSlicedSprite>();

			if (null == _sprite) 
				return;
			
			_isInit = true;
		}

		public void SetWidth(float width)
		{
			if (!_isInit)
				return;

			// Replaces only the width and keeps the current height, e.g. (40, 20) with
			// SetWidth(64) becomes (64, 20).
			_sprite.dimensions = new Vector2(width, _sprite.dimensions.y);
		}

		public void SetHeight(float height)
		{
			if (!_isInit)
				return;

			_sprite.dimensions = new Vector2(_sprite.dimensions.x, height);
		}

		public GameObject GetContainer()
		{
			return _container;
		}

		public void SetColor(Color color)
		{
			if (!_isInit)	return;
			
			_sprite.color = color;
		}

		public void Destruct()
		{
			_container	= null;
			_sprite 	= null;
		}

		public void SetActive(bool value)
		{
			if (!_isInit)
				return;
			
			_container.SetActive(value);
		}
	}
}
