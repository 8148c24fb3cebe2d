/*
 * Base class for screens whose menu is a set of gesture buttons. InitChilds collects the child
 * objects named Button0 to Button25 under Menu/Buttons and passes them to the CreateButtons hook,
 * where a subclass builds GestureButton entries. It also registers UpdateMenuState to run each
 * frame through FrameCreator. SelectNextButton and SelectPrevButton move activeButtonIndex over
 * _menuButtons, skip any button that is not CanBeActive, Visible and Active, and fall back to the
 * first or last usable button. DestructChilds undoes InitChilds, so each InitChilds call needs one
 * matching DestructChilds.
 */
using System;
using System.Collections.Generic;
using App.Core.ButtonsManager;
using App.View.Screens;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.View.Menu;
using UnityEngine;

namespace App.View.Interface
{
	public class MenuContext : ScreenComponent
	{
		/// <summary>
		/// Subclasses set this once their buttons are built, so OnShow does not build them a second
		/// time.
		/// </summary>
		protected bool buttonsCreated;

		protected bool IsScrolable;

		protected int _menuButtonWidth;

		protected int _menuButtonsCount;

		protected int activeButtonIndex;

		protected int ScrollIndex;

		protected GameObject _buttonsContainer;

		protected GestureButton _backButton;

		protected GestureButton _forvardButton;

		protected GestureButton _forvardButton2;

		private bool isHorisontal;

		private bool visible = true;

		/// <summary>
		/// Holds the button objects in name order. Navigation takes its bounds from
		/// _menuButtonsCount but indexes _menuButtons, so each object found here is expected to get
		/// one button at the same position.
		/// </summary>
		protected List<GameObject> _menuButtonsGO = new List<GameObject>();

		protected List<GestureButton> _menuButtons = new List<GestureButton>();

		protected List<SubmenuContext> _submenuList = new List<SubmenuContext>();

		public bool touchDeselect = true;

		public MenuContext() : base(string.Empty, 0)
		{
		}

		protected override void InitChilds()
		{
			GameObject menu = GOManager.GetChildByName(this._clip, "Menu");
			this._menuButtonsGO = new List<GameObject>();
			this._buttonsContainer = GOManager.GetChildByName(menu, "Buttons");
			// Missing names are skipped and the later ones move up. If Button2 is absent, Button3
			// is stored at index 2 and _menuButtonsCount ends one lower.
			for (int i = 0; i < 26; i++)
			{
				GameObject button = GOManager.GetChildByName(this._buttonsContainer, "Button" + i);
				if (!(button == null))
				{
					this._menuButtonsGO.Add(button);
					this._menuButtonsCount++;
				}
			}
			// Runs after the object list is filled, because subclass overrides index that list
			// directly.
			this.CreateButtons();
			// DestructChilds removes this same method with RemoveGUI.
			Assets.Scripts.Core.FrameManager.FrameCreator.AddGUI(new Action(this.UpdateMenuState));
		}

		protected virtual void CreateButtons()
		{
		}

		protected override void DestructChilds()
		{
			// Switches every button object back on before the list is cleared.
			this.UpdateMenu(true);
			this._menuButtonsGO.Clear();
			// Both lists are set to null after clearing, so any later call that reads them throws
			// until they are rebuilt; the per-frame UpdateMenuState is removed with them.
			this._menuButtonsGO = null;
			this._menuButtons.Clear();
			this._menuButtons = null;
			this._buttonsContainer = null;
			Assets.Scripts.Core.FrameManager.FrameCreator.RemoveGUI(new Action(this.UpdateMenuState));
		}

		protected void UpdateMenu(bool showAll = false)
		{
			// Builds one flag per found button, each set to true, and then applies the flags in
			// order to _menuButtonsGO.
			List<bool> visibility = new List<bool>();
			for (int i = 0; i < this._menuButtonsCount; i++)
			{
				visibility.Add(true);
			}
			for (int j = 0; j < this._menuButtonsCount; j++)
			{
				GOManager.SetActive(this._menuButtonsGO[j], visibility[j]);
			}
		}

		protected override void OnHide()
		{
		}

		public void SelectNextButton()
		{
			// Removes hover from all buttons and submenus before moving, so the old highlight is
			// gone before the new one is set.
			this.DeselectButtons();
			if (this.activeButtonIndex < this._menuButtonsCount - 1)
			{
				this.activeButtonIndex++;
			}
			// A usable button gets hover, a scroll and a click sound; otherwise the search
			// recurses forward. With 4 buttons, index 1 and button 2 hidden, the recursive call
			// moves to 3 and selects it. At the last index the index cannot grow: a usable last
			// button is selected again, and an unusable one wraps to SelectFirstActive.
			if (this._menuButtons[this.activeButtonIndex].CanBeActive && this._menuButtons[this.activeButtonIndex].Visible && this._menuButtons[this.activeButtonIndex].Active)
			{
				this._menuButtons[this.activeButtonIndex].MouseOver();
				this.ScrollTo(this.activeButtonIndex);
				AudioController.Instance.PlayAudio(AudioController.Instance.S_GUI_CLICK, AudioController.ChannelTypeE.Effects, false, false);
			}
			else if (this.activeButtonIndex < this._menuButtonsCount - 1)
			{
				this.SelectNextButton();
			}
			else
			{
				this.SelectFirstActive();
			}
		}

		public void SelectPrevButton()
		{
			this.DeselectButtons();
			if (this.activeButtonIndex > 0)
			{
				this.activeButtonIndex--;
			}
			// Mirrors SelectNextButton. It steps back past unusable buttons and, at index 0 with
			// no usable button, wraps to SelectLastActive.
			if (this._menuButtons[this.activeButtonIndex].CanBeActive && this._menuButtons[this.activeButtonIndex].Visible && this._menuButtons[this.activeButtonIndex].Active)
			{
				this._menuButtons[this.activeButtonIndex].MouseOver();
				this.ScrollTo(this.activeButtonIndex);
				AudioController.Instance.PlayAudio(AudioController.Instance.S_GUI_CLICK, AudioController.ChannelTypeE.Effects, false, false);
			}
			else if (this.activeButtonIndex > 0)
			{
				this.SelectPrevButton();
			}
			else
			{
				this.SelectLastActive();
			}
		}

		public void UpdateActiveButtonIndex(int index)
		{
			// Only indexes from 1 to _menuButtonsCount - 2 are stored. Index 0, the last index and
			// out-of-range values leave activeButtonIndex unchanged.
			if (index > 0)
			{
				if (index < this._menuButtonsCount - 1)
				{
					this.activeButtonIndex = index;
				}
			}
		}

		public GestureButton GetSelectedButton()
		{
			// Returns the first Selected button in list order, or null if no button is selected.
			foreach (GestureButton gestureButton in this._menuButtons)
			{
				if (gestureButton.Selected)
				{
					return gestureButton;
				}
			}
			return null;
		}

		public void DeselectButtons()
		{
			// Any exception in this block is swallowed, for example when DestructChilds has set
			// _menuButtons to null, so the call returns quietly. The block also clears the submenu
			// context held by MenuInputManager.
			try
			{
				if (this._menuButtons.Count > 0)
				{
					this._menuButtons.ForEach(delegate(GestureButton e)
					{
						if (e != null)
						{
							e.MouseOut();
						}
					});
				}
				if (this._submenuList.Count > 0)
				{
					this._submenuList.ForEach(delegate(SubmenuContext e)
					{
						if (e != null)
						{
							e.DeselectButtons();
						}
					});
				}
				MenuInputManager.Instance.SetSubmenuContext(null);
			}
			catch
			{
			}
		}

		public void SelectFirstActive()
		{
			this.DeselectButtons();
			int index = 0;
			bool found = false;
			foreach (GestureButton gestureButton in this._menuButtons)
			{
				if (gestureButton.CanBeActive && gestureButton.Visible && gestureButton.Active)
				{
					gestureButton.MouseOver();
					found = true;
					break;
				}
				index++;
			}
			// If no button is usable, activeButtonIndex keeps its old value.
			if (found)
			{
				this.activeButtonIndex = index;
			}
		}

		public void SelectLastActive()
		{
			this.DeselectButtons();
			int index = 0;
			GestureButton lastActive = null;
			int lastActiveIndex = 0;
			foreach (GestureButton gestureButton in this._menuButtons)
			{
				if (gestureButton.CanBeActive && gestureButton.Visible && gestureButton.Active)
				{
					lastActive = gestureButton;
					lastActiveIndex = index;
				}
				index++;
			}
			// Unlike SelectFirstActive, this resets activeButtonIndex to 0 when no button is
			// usable. Otherwise it ends on the highest usable index.
			this.activeButtonIndex = lastActiveIndex;
			if (lastActive != null)
			{
				lastActive.MouseOver();
			}
		}

		public void UpdateMenuState()
		{
			// Runs each frame. If two or more buttons are Selected at once, every selection is
			// cleared.
			int countSelected = 0;
			if (this._menuButtons.Count > 0)
			{
				this._menuButtons.ForEach(delegate(GestureButton e)
				{
					if (e.Selected)
					{
						countSelected++;
					}
				});
			}
			if (countSelected > 1)
			{
				this.DeselectButtons();
			}
		}

		public GestureButton GetBackButton()
		{
			return this._backButton;
		}

		public GestureButton GetForwardButton()
		{
			return this._forvardButton;
		}

		public GestureButton GetForwardButton2()
		{
			return this._forvardButton2;
		}

		public void SetHorisontalMenu()
		{
			this.isHorisontal = true;
		}

		public bool IsHorisontalMenu()
		{
			return this.isHorisontal;
		}

		public void DisableMenuForMobile()
		{
			foreach (GameObject gameObject in this._menuButtonsGO)
			{
				GOManager.SetActive(gameObject, false);
			}
		}

		/// <summary>
		/// Empty here. SelectNextButton and SelectPrevButton call it with the new index after each
		/// successful move.
		/// </summary>
		protected virtual void ScrollTo(int index)
		{
		}

		protected virtual void ScrollFro(int index)
		{
		}

		public void InitMenuName(string name)
		{
			// Writes the translated, upper-cased name to both Label and LabelShadow under
			// BgContainerMobile. A missing object or text mesh only skips that one label.
			GameObject container = GOManager.GetChildByName(this._clip, "BgContainerMobile");
			GameObject label = GOManager.GetChildByName(container, "Label");
			GameObject labelShadow = GOManager.GetChildByName(container, "LabelShadow");
			if (label != null)
			{
				tk2dTextMesh labelText = label.GetComponent<tk2dTextMesh>();
				if (labelText != null)
				{
					labelText.text = Lang.Transl(name).ToUpper();
				}
			}
			if (labelShadow != null)
			{
				tk2dTextMesh shadowText = labelShadow.GetComponent<tk2dTextMesh>();
				if (shadowText != null)
				{
					shadowText.text = Lang.Transl(name).ToUpper();
				}
			}
		}
	}
}
