/*
 * Wraps the tk2dSpriteAnimator on a GameObject; SetActive and Play do nothing unless the
 * constructor found both the object and the animator.
 */
using UnityEngine;


namespace App.View
{
	public class TKAnimatedSprite
    {
		private GameObject			_container;
		private bool				_isInit = false;
		private tk2dSpriteAnimator	_sprite;
	
		public TKAnimatedSprite(GameObject container)
		{
			_container	= container;

			if (null == _container) 
				return;
			
			_sprite = _container.GetComponent< tk2dSpriteAnimator >();

			if (null == _sprite) 
				return;

			_isInit		= true;
		}

		public void Destruct()
		{
			_container 	= null;
			_sprite		= null;
		}

		public void SetActive(bool value)
		{
			if (!_isInit)
				return;
			
			_container.SetActive(value);
		}

		public void Play(string clip)
		{
			if (!_isInit)
				return;

			// A clip name the animator cannot find is ignored instead of being passed to Play.
			if(_sprite.GetClipByName(clip) != null) _sprite.Play(clip);
		}
	}
}
