/*
 * Shows a two-button popup whose actions are supplied from outside through onClickButton0 and
 * onClickButton1. OnShow builds the buttons on the first show and makes the popup the menu input
 * target. CreateButtons marks button 0 as the back button and button 1 as the forward button, each
 * showing the matching input sign.
 */
using App.View.Interface;
using App.Core.ButtonsManager;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.InputButton;
using static App.View.Gui;

using Assets.Scripts.Core.Localization;

using System;

using UnityEngine;

namespace Assets.Scripts.View.Menu
{
	public class WinPlayNextWindowMenu : MenuContext
	{
		/// <summary>
		/// Read at click time, so a caller may assign or replace it before or after the popup is
		/// shown; when null, the click only logs.
		/// </summary>
		public Action onClickButton0;

		public Action onClickButton1;

		public WinPlayNextWindowMenu()
		{
		}

		public override void PreInit()
		{
			this.SetBundlPrefab("menu", "WinPlayNextWindowMenu");
		}

		protected override void CreateButtons()
		{
			GestureButton gestureButton = new GestureButton(this._menuButtonsGO[0], new System.Action(this.OnClickButton0), null, null);
			gestureButton.SetLabel(Lang.Transl(string.Empty).ToUpper());
			gestureButton.SetLabelColors(Color.white, GuiPupUpUltramarineShadow);
			gestureButton.SetActiveLabelColors(Color.white, GuiPupUpUltramarineShadow);
			gestureButton.SetAnimation(InputButtonSignController.Instance.GetBackButton());
			this._backButton = gestureButton;
			this._menuButtons.Add(gestureButton);
			GestureButton gestureButton2 = new GestureButton(this._menuButtonsGO[1], new System.Action(this.OnClickButton1), null, null);
			gestureButton2.SetLabel(Lang.Transl(string.Empty).ToUpper());
			gestureButton2.SetLabelColors(Color.white, GuiPupUpUltramarineShadow);
			gestureButton2.SetActiveLabelColors(Color.white, GuiPupUpUltramarineShadow);
			gestureButton2.SetAnimation(InputButtonSignController.Instance.GetAdvanceButton());
			this._forvardButton = gestureButton2;
			this._menuButtons.Add(gestureButton2);
			// Marks the buttons as built, so later shows skip CreateButtons.
			this.buttonsCreated = true;
			this.UpdateMenu(false);
		}

		protected override void OnShow()
		{
			if (!this.buttonsCreated)
			{
				this.CreateButtons();
			}
			MenuInputManager.Instance.SetMenuContext(this);
		}

		/// <summary>
		/// Hiding runs no extra step, and the callbacks stay assigned.
		/// </summary>
		protected override void OnHide()
		{
		}

		private void OnClickButton0()
		{
			Debug.Log("OnClickButton0");
			if (this.onClickButton0 != null)
			{
				this.onClickButton0();
			}
		}

		private void OnClickButton1()
		{
			Debug.Log("OnClickButton1");
			if (this.onClickButton1 != null)
			{
				this.onClickButton1();
			}
		}
	}
}
