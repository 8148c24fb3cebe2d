/*
 * Wraps a tk2dSprite with guarded setters for scale, color, alpha and visibility. It also reports
 * the current sprite's untrimmed size in source pixels. Every method except Destruct returns
 * early, or returns an empty vector, until the constructor has found both the GameObject and the
 * sprite.
 */
using UnityEngine;

namespace App.View
{
    public class TKSprite
    {
        private GameObject		_container;
        private bool			_isInit = false;
        private tk2dSprite		_sprite;

        public TKSprite(GameObject container)
        {
			_container	= container;

			if (null == _container) 
				return;

			_sprite = _container.GetComponent<tk2dSprite>();

			if (null == _sprite) 
				return;

			_isInit = true;
        }

		public void Scale(Vector3 scale)
		{
			if (!_isInit)	return;
			_sprite.scale = scale;
		}

		public void Scale(double scaleX, double scaleY)
		{
			if (!_isInit)	return;
			// The two-argument Vector3 constructor leaves z at 0.
			Scale(new Vector3((float)scaleX, (float) scaleY));
		}

		
		public void SetColor(Color color)
		{
			if (!_isInit) return;
			_sprite.color	= color;
		}

		public Vector2 GetSourcePixelSize()
		{
			if (!_isInit)	return new Vector2();
			
			var spriteDef = _sprite.CurrentSprite;
			var boundRaw  = spriteDef.untrimmedBoundsData[1];
			
			// Dividing the untrimmed bounds entry by the texel size turns local units into pixels,
			// e.g. 0.64 / 0.01 gives 64.
			var sizeX = boundRaw.x / spriteDef.texelSize.x;
			var sizeY = boundRaw.y / spriteDef.texelSize.y;
			
			return new Vector2(sizeX, sizeY);
		}
		
		public void Destruct()
		{
			_container	= null;
			_sprite 	= null;
		}

		public void SetAlpha(float alpha)
		{
			if (!_isInit) return;
			// Copies the current r, g and b values so that only alpha changes.
			_sprite.color = new Color(_sprite.color.r,_sprite.color.g,_sprite.color.b,alpha);
		}
		
		public void SetActive(bool value)
		{
			if (!_isInit)
				return;
			
			_container.SetActive(value);
		}

	}
}
