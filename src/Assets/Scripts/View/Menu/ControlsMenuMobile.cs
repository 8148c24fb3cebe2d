/*
 * A variant of the controls screen that picks its panels from touch mobile mode alone: the
 * Keyboard and Gamepad panels in non-touch mode, the Touch panel otherwise. It builds its Back
 * button once and registers with the menu input manager on every show. For non-touch input it
 * selects the first button; for touch it clears the selection.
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
using Holoville.HOTween;

namespace Assets.Scripts.View.Menu
{
	public class ControlsMenuMobile : MenuContext
	{
		#region Fields
		GameObject _controlsMenu;
		#endregion

		#region Init and update
		public ControlsMenuMobile()
		{
		}

		public override void PreInit()
		{
			SetBundlPrefab("menu", "ControlsMenuMobile");
		}
		#endregion
		#region Actions
		protected override void OnShow()
		{
			_controlsMenu = GameObject.Find("ScreenContainer(Clone)/ControlsMenuMobile(Clone)");
			GamePauseScreen.LocalizeTitles(_controlsMenu);

			GameObject keyboard = GOManager.GetChildByName(_controlsMenu, "Keyboard");
			GameObject gamepad = GOManager.GetChildByName(_controlsMenu, "Gamepad");
			GameObject touch = GOManager.GetChildByName(_controlsMenu, "Touch");

			// Keyboard and Gamepad share one condition, so both panels are visible together in
			// non-touch mode.
			keyboard.SetActive(!TouchController.TouchMobileMode);
			gamepad.SetActive(!TouchController.TouchMobileMode);
			touch.SetActive(TouchController.TouchMobileMode);

			if (!buttonsCreated)
			{
				buttonsCreated = true;
				CreateButtons();
			}

			if (GamePauseScrn.IsShow())
				GOManager.GetChildByName(_clip, "Menu").SetActive(false);

			UpdateMenu();
			MenuInputManager.Instance.SetMenuContext(this);

			if (!TouchController.TouchMobileMode)
				SelectFirstActive();
			else
				DeselectButtons();
		}

		private void CreateButtons()
		{
			// The menu name is set only during the one-time button build, not on later shows.
			InitMenuName("controls");

			var desktopButton0 = new GestureButton(_menuButtonsGO[0], OnClickBack);
			desktopButton0.SetLabel(Lang.Transl("Back").ToUpper());

			if (!TouchController.TouchMobileMode)
			{
				desktopButton0.SetLabelColors(GuiTextGreen, GuiTextBlue);
			}
			else
			{
				desktopButton0.SetLabelColors(GuiTextUltraGreen, GuiTextBlue);
				desktopButton0.SetActiveLabelColors(GuiTextUltraGreen, GuiTextBlue);
			}

			_menuButtons.Add(desktopButton0);
			_backButton = desktopButton0;
		}

		private void OnClickBack()
		{
			// Two zero-length tweens give press feedback. The first snaps the button to 95% scale
			// at once. The second waits 0.1 s, restores scale 1, and only on completion hides this
			// screen and opens the options menu for the current mode. Navigation is therefore
			// delayed by about 0.1 s after the click.
			HOTween.To(_menuButtonsGO[0].transform, 0, new TweenParms().Prop("localScale", new Vector3(.95f, .95f, .95f)).Ease(EaseType.Linear));
			HOTween.To(_menuButtonsGO[0].transform, 0, new TweenParms().Delay(.1f).Prop("localScale", Vector3.one).Ease(EaseType.Linear).OnComplete(delegate()
			{
				TitleScrn.controlsMenuMobile.Hide();

				if (!TouchController.TouchMobileMode)
					// Mostramos el menu de opciones
					TitleScrn.optionsMenu.Show();
				else
				{
					DeselectButtons();
					TitleScrn.optionsMenuMobile.Show();
				}
			}));
		}
		#endregion
	}
}
