/*
 * Displays the controls reference screen and offers a single Back button. Only the panel that
 * matches the current control type is shown. On each show it finds the instantiated prefab by its
 * scene path, localizes its titles, switches the Physical, Virtual and Touch panels, builds the
 * button once, and registers itself with the menu input manager. Back hides the screen and returns
 * to the desktop or mobile options menu, depending on touch mobile mode.
 */
using System;
using App.View.Interface;
using UnityEngine;
using static App.View.Gui;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core;
using App.Core.ButtonsManager;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Char;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Controllers.InputButton;
using Assets.Scripts.Controllers.Touch;

namespace Assets.Scripts.View.Menu
{
	public class ControlsMenu : MenuContext
	{
		#region Fields
		GameObject _controlsMenu;
		#endregion

		#region Init and update
		public ControlsMenu()
		{
		}

		public override void PreInit()
		{
			SetBundlPrefab("menu", "ControlsMenu");
		}
		#endregion
		#region Actions
		protected override void OnShow()
		{
			// The path relies on the prefab being instantiated under ScreenContainer(Clone) and
			// keeping Unity's "(Clone)" name suffix.
			_controlsMenu = GameObject.Find("ScreenContainer(Clone)/ControlsMenu(Clone)");
			GamePauseScreen.LocalizeTitles(_controlsMenu);

			GameObject phys = GOManager.GetChildByName(_controlsMenu, "Physical");
			GameObject virt = GOManager.GetChildByName(_controlsMenu, "Virtual");
			GameObject touch = GOManager.GetChildByName(_controlsMenu, "Touch");

			// All three panels are hidden first, so exactly one is active after the switch. Any
			// control type not listed falls back to the touch panel.
			phys.SetActive(false);
			virt.SetActive(false);
			touch.SetActive(false);

			switch (TouchController.ControllType)
			{
				case TouchController.TouchControllerType.Physical:
					phys.SetActive(true);
					break;
				case TouchController.TouchControllerType.Touch:
					touch.SetActive(true);
					break;
				case TouchController.TouchControllerType.Virtual:
					virt.SetActive(true);
					break;
				default:
					touch.SetActive(true);
					break;
			}

			if (!buttonsCreated)
			{
				buttonsCreated = true;
				CreateButtons();
			}

			// When the screen opens over the pause screen, the "Menu" child of _clip is turned
			// off.
			if (GamePauseScrn.IsShow())
				GOManager.GetChildByName(_clip, "Menu").SetActive(false);

			UpdateMenu();
			MenuInputManager.Instance.SetMenuContext(this);
			// Buttons start unselected, so no entry is highlighted when the screen opens.
			DeselectButtons();
		}

		private void CreateButtons()
		{
			var desktopButton0 = new GestureButton(_menuButtonsGO[0], OnClickBack);
			desktopButton0.SetLabel(Lang.Transl("Back").ToUpper());

			// Desktop mode sets only the normal label colors. Mobile mode also sets the colors
			// used while the button is active.
			if (!TouchController.TouchMobileMode)
			{
				desktopButton0.SetLabelColors(GuiTextGreen, GuiTextBlue);
			}
			else
			{
				desktopButton0.SetLabelColors(GuiTextUltraGreen, GuiTextBlue);
				desktopButton0.SetActiveLabelColors(GuiPupUpBlueShadow, GuiTextDarkBlue);
			}

			_menuButtons.Add(desktopButton0);
			_backButton = desktopButton0;
		}

		private void OnClickBack()
		{
			TitleScrn.controlsMenu.Hide();

			// The target menu is chosen again on every click, so it follows the touch mode at that
			// moment rather than at build time.
			if (!TouchController.TouchMobileMode)
				// Mostramos el menu de opciones
				TitleScrn.optionsMenu.Show();
			else
			{
				// Selection is cleared only in mobile mode, before the mobile options menu is
				// shown.
				DeselectButtons();
				TitleScrn.optionsMenuMobile.Show();
			}
		}
		private void TranslateTouch(GameObject clip)
		{
		}
		private void Translate(GameObject clip)
		{
			var label = GOManager.GetChildByName(clip, "SprintLabel").GetComponent<tk2dTextMesh>();

			if (label != null)
				label.text = Lang.Transl("sprint").ToUpper();

			label = GOManager.GetChildByName(clip, "DanceLabel").GetComponent<tk2dTextMesh>();

			if (label != null)
				label.text = Lang.Transl("dance").ToUpper();

			label = GOManager.GetChildByName(clip, "UseLabel").GetComponent<tk2dTextMesh>();

			if (label != null)
				label.text = Lang.Transl("use trap").ToUpper();

			label = GOManager.GetChildByName(clip, "UseItemLabel").GetComponent<tk2dTextMesh>();

			if (label != null)
				label.text = Lang.Transl("use item").ToUpper();

			label = GOManager.GetChildByName(clip, "PickBodyLabel").GetComponent<tk2dTextMesh>();

			if (label != null)
				label.text = Lang.Transl("pick body").ToUpper();

			label = GOManager.GetChildByName(clip, "KillLabel").GetComponent<tk2dTextMesh>();

			if (label != null)
				label.text = Lang.Transl("kill").ToUpper();

			label = GOManager.GetChildByName(clip, "MoveLabel").GetComponent<tk2dTextMesh>();

			if (label != null)
				label.text = Lang.Transl("move").ToUpper();

			label = GOManager.GetChildByName(clip, "ListenLabel").GetComponent<tk2dTextMesh>();

			if (label != null)
				label.text = Lang.Transl("listen").ToUpper();
		}
		#endregion
    }
}
