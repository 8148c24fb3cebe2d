/*
 * Shows a two-button popup from the WinRateWindowMenu prefab; what each button does is supplied
 * from outside through onClickButton0 and onClickButton1. Buttons are built on the first show,
 * with button 0 as the back button and button 1 as the forward button, and the popup then becomes
 * the menu input target.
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
	public class WinRateWindowMenu : MenuContext
	{
		/// <summary>
		/// Invoked only when not null; the field is read on each click, so it can be set after the
		/// popup is built.
		/// </summary>
		public Action onClickButton0;

		public Action onClickButton1;

		public WinRateWindowMenu()
		{
		}

		public override void PreInit()
		{
			this.SetBundlPrefab("menu", "WinRateWindowMenu");
		}

		protected override void CreateButtons()
		{
			// Child 0 shows the back input sign and child 1 the advance sign, matching their roles
			// as back and forward buttons.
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
		/// Hiding leaves the callbacks in place, and a later show reuses the built buttons.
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
