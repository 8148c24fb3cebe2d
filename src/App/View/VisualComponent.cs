/*
 * Base class for prefab-built screens, windows and menus. Init calls PreInit first, so subclasses
 * can choose the prefab there, and then loads and instantiates the prefab once. It applies a
 * nonzero z-index, leaves the clone inactive and calls InitChilds. Show and Hide toggle the clone,
 * call the OnShow and OnHide hooks and switch touch input off and back on; the WithOutExit
 * variants change only visibility and call their own hooks. Destruct hides the component if it is
 * shown, lets subclasses release their children, destroys the clone and clears state, so Init can
 * run again.
 */
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Controllers.Touch;
using UnityEngine;

namespace App.View
{
	public class VisualComponent : IVisualComponent
	{
		// Все потомки должны переопределить конструктор и присвоить этому полю нужное значение
		protected string	_pathPrefab = string.Empty;
		
		// Start [MobileMode]
		private string	_bundl 			= string.Empty;
		private string	_bundlPrefab 	= string.Empty;
		// End [MobileMode]

		
		protected GameObject	_clip;
		protected GameObject	_parent;
		protected bool			_isInit;
		private bool			_isShow;
		protected int			_zIndex;
		private Object 			_prefab;

		// Start [MobileMode]
		protected bool	_isLoadFromBundl = false;
		// End [MobileMode]	
		// Start [MobileMode]
		protected void SetPathPrefab(string pathPrefab)
		{
			_pathPrefab = pathPrefab;
		}
		// End [MobileMode]	
		// Start [MobileMode]
		protected void SetBundlPrefab(string bundl, string prefab)
		{
			// Maps the bundle name to a folder under GOManager's prefab path, e.g. ("windows",
			// "PopUpWindow") gives the prefab path plus "Gui/Windows/PopUpWindow". Any other
			// bundle name leaves _pathPrefab unchanged.
			_isLoadFromBundl = true;

			_bundl = bundl;
			_bundlPrefab = prefab;

			if(_bundl == "gui")
			{
				_pathPrefab = GOManager.GetPrefabPath () + "Gui/" + _bundlPrefab;
			}
			
			if(_bundl == "windows")
			{
				_pathPrefab = GOManager.GetPrefabPath () + "Gui/Windows/" + _bundlPrefab;
			}
			
			if(_bundl == "menu")
			{
				_pathPrefab = GOManager.GetPrefabPath () + "Gui/Menu/" + _bundlPrefab;
			}
			
			if(_bundl == "screen")
			{
				_pathPrefab = GOManager.GetPrefabPath () + "Gui/Screen/" + _bundlPrefab;
			}

		}
		// End [MobileMode]
		public VisualComponent()
		{
		}

		public VisualComponent(string pathPrefab)
		{
			_pathPrefab = pathPrefab;
		}

		public virtual void PreInit()
		{
		
		}

		public virtual void Init(int zIndex = 0)
		{
			// PreInit runs before the _isInit check, so it is called on every Init, including
			// repeated ones.
			PreInit ();

			if (_isInit)	return;

			_prefab = GOManager.Load(_pathPrefab);

			if(_prefab != null)_clip	= GOManager.Instantiate(_prefab as GameObject);
			
			 if (null != _clip)
			{
				_isInit		= true;
				
				// A zero index is skipped, so the clip keeps the z it has from the prefab unless a
				// nonzero index is given.
				if (0 != zIndex)	SetZIndex(zIndex);

				_clip.SetActive(false);
			}

			// This line is also reached when loading or instantiating failed; in that case _clip
			// is null and _isInit stays false.
			InitChilds();
		}
		
		////////////////////////////////////////////////////////////
		// Z-INDEX
		////////////////////////////////////////////////////////////
		
		public void SetZIndex(int zIndex)
		{
			if (!_isInit)	return;
			_zIndex		= zIndex;
			
			_clip.transform.localPosition = new Vector3(_clip.transform.localPosition.x, _clip.transform.localPosition.y, _zIndex);
		}

		//Mobile Mode Add
		public virtual void Show()
		{
			if (!_isInit || _isShow) return;
			_isShow = true;
			
			if (_clip != null) _clip.SetActive(true);
			
			OnShow();


			// Touch input is disabled whenever any component shows, and Hide enables it again.
			TouchController.TouchEnabled = false;
		}

		public virtual void Hide()
		{
			if (!_isInit || !_isShow) return;

			OnHide();
			_isShow = false;
			
			if (_clip != null) _clip.SetActive(false);

			Gui.GestureBlock.Hide();
			
			TouchController.TouchEnabled = true;
		}

		public void ShowWithOutExit()
		{
			if (!_isInit || _isShow) return;

			_isShow = true;
			
			_clip.SetActive(true);
			
			OnShowWithOutExit();
		}

		public void HideWithOutExit()
		{
			if (!_isInit || !_isShow) return;

			_isShow = false;
			
			_clip.SetActive(false);

			OnHideWithOutExit();
		}


		
		protected virtual void OnHideWithOutExit()
		{

		}
		
		protected virtual void OnShowWithOutExit()
		{

		}
		public virtual void Destruct()
		{
			if (!_isInit) return;
			
			// Goes through Hide so OnHide runs and touch input is enabled again before the clip is
			// destroyed.
			if (_isShow) Hide();

			DestructChilds();

			GOManager.Destroy(_clip);

		    _clip	 = null;
			_parent  = null;
			_isInit  = false;
			_prefab	 = null;
		}

		public void SetActive(bool value)
		{
			if (!_isInit)	return;
			GOManager.SetActive(_clip, value);
		}

		public bool IsInit()
		{
			return _isInit;
		}
		
		public void SetParent(GameObject parent)
		{
			_parent = parent;
			
			GOManager.SetParent(parent, _clip, true);
		}
		
		////////////////////////////////////////////////////////////
		// CHILDS
		////////////////////////////////////////////////////////////

		// Start [MobileMode]
		
		protected virtual void InitChilds()
		{
			
		}
		
		protected virtual void DestructChilds()
		{
			
		}
		
		// End
		
		////////////////////////////////////////////////////////////
		// UPDATE
		////////////////////////////////////////////////////////////
		
		protected virtual void UpdateInfo()
		{
			
		}
		
		////////////////////////////////////////////////////////////
		// CUSTOM
		////////////////////////////////////////////////////////////
		
		protected virtual void OnShow()
		{
			
		}
		
		protected virtual void OnHide()
		{
			
		}
		
		public bool IsShow()
		{
			return _isShow;
		}

		public GameObject GetContainer()
		{
			return _clip;
		}
	}
}
