/*
 * Pause-screen controls menu with a single Back button, which asks the pause screen to hide the
 * controls view. Its CreateButtons is private, so it does not override the base hook that
 * InitChilds calls. Instead, OnShow builds the button on the first show and then highlights it.
 */
using System;
using App.Core.ButtonsManager;
using App.View;
using App.View.Interface;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Core.Localization;
using UnityEngine;

namespace Assets.Scripts.View.Menu
{
	public class GamePauseControlsMenu : MenuContext
	{
		public override void PreInit()
		{
			this.SetBundlPrefab("menu", "ControlsMenu");
		}

		protected override void OnShow()
		{
			if (!this.buttonsCreated)
			{
				this.buttonsCreated = true;
				this.CreateButtons();
			}
			this.UpdateMenu(false);
			MenuInputManager.Instance.SetMenuContext(this);
			this.SelectFirstActive();
		}

		private void CreateButtons()
		{
			GestureButton backButton = new GestureButton(this._menuButtonsGO[0], new Action(this.OnClickBack), null, null);
			backButton.SetLabel(Lang.Transl("Back").ToUpper());
			backButton.SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
			this._menuButtons.Add(backButton);
			this._backButton = backButton;
		}

		private void OnClickBack()
		{
			Gui.GamePauseScrn.HideControls();
		}
	}
}
