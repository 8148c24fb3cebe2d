/*
 * Mobile options menu with five actions and a Back button. Each label uses the same color pair for
 * its normal and active states. Each handler gives press feedback by scaling the tapped object to
 * 0.95 at once and back to 1 after 0.1 seconds. It runs its action in the OnComplete of that
 * second tween, so the action starts about 0.1 seconds after the tap. A ControlsMobileSubmenu is
 * built on the Controls button's object, and tapping Controls advances that submenu's value
 * instead of opening a menu.
 */
using System;
using App.Core.ButtonsManager;
using App.View;
using App.View.Interface;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Holoville.HOTween;
using UnityEngine;

namespace Assets.Scripts.View.Menu
{
	public class OptionsMenuMobile : MenuContext
	{
		private ControlsMobileSubmenu controllType;

		public override void PreInit()
		{
			this.SetBundlPrefab("menu", "OptionsMenuMobile");
		}

		protected override void OnShow()
		{
			// CreateButtons overrides the base hook, so it has normally already run from
			// InitChilds. It is where controllType is set, and controllType must exist before
			// CheckGamePad is called.
			if (!this.buttonsCreated)
			{
				this.CreateButtons();
			}
			this.controllType.CheckGamePad();
			MenuInputManager.Instance.SetMenuContext(this);
			this.UpdateMenu(false);
			// Calls the private DeselectButtons, which clears only the control-type submenu.
			this.DeselectButtons();
		}

		protected override void CreateButtons()
		{
			// Writes the translated "options" title into the BgContainerMobile labels through the
			// base helper.
			base.InitMenuName("options");
			GestureButton videoAudioButton = new GestureButton(this._menuButtonsGO[0], new Action(this.OnClickVideoAudioMenuResolution), null, null);
			videoAudioButton.SetLabel(Lang.Transl("video and audio").ToUpper());
			videoAudioButton.SetLabelColors(Gui.GuiTextUltraGreen, Gui.GuiTextBlue);
			videoAudioButton.SetActiveLabelColors(Gui.GuiTextUltraGreen, Gui.GuiTextBlue);
			this._menuButtons.Add(videoAudioButton);
			GestureButton controlsButton = new GestureButton(this._menuButtonsGO[1], new Action(this.OnClickControls), null, null);
			controlsButton.SetLabel(Lang.Transl("Controls").ToUpper());
			controlsButton.SetLabelColors(Gui.GuiTextUltraGreen, Gui.GuiTextBlue);
			controlsButton.SetActiveLabelColors(Gui.GuiTextUltraGreen, Gui.GuiTextBlue);
			this._menuButtons.Add(controlsButton);
			// Shares the object at index 1 with the Controls button. Adding it to _submenuList
			// lets deselect calls reach it.
			this.controllType = new ControlsMobileSubmenu(this._menuButtonsGO[1]);
			this._submenuList.Add(this.controllType);
			GestureButton languageButton = new GestureButton(this._menuButtonsGO[2], new Action(this.OnSelectLanguages), null, null);
			languageButton.SetLabel(Lang.Transl("Language").ToUpper());
			languageButton.SetLabelColors(Gui.GuiTextUltraGreen, Gui.GuiTextBlue);
			languageButton.SetActiveLabelColors(Gui.GuiTextUltraGreen, Gui.GuiTextBlue);
			this._menuButtons.Add(languageButton);
			GestureButton cleanProgressButton = new GestureButton(this._menuButtonsGO[3], new Action(this.OnClickCleanAllProgress), null, null);
			cleanProgressButton.SetLabel(Lang.Transl("Clean all progress").ToUpper());
			cleanProgressButton.SetLabelColors(Gui.GuiTextUltraGreen, Gui.GuiTextBlue);
			cleanProgressButton.SetActiveLabelColors(Gui.GuiTextUltraGreen, Gui.GuiTextBlue);
			this._menuButtons.Add(cleanProgressButton);
			GestureButton googlePlayButton = new GestureButton(this._menuButtonsGO[4], new Action(this.OnClickGooglePlay), null, null);
			googlePlayButton.SetLabel(Lang.Transl("google play").ToUpper());
			googlePlayButton.SetLabelColors(Gui.GuiTextUltraGreen, Gui.GuiTextBlue);
			googlePlayButton.SetActiveLabelColors(Gui.GuiTextUltraGreen, Gui.GuiTextBlue);
			this._menuButtons.Add(googlePlayButton);
			GestureButton backButton = new GestureButton(this._menuButtonsGO[5], new Action(this.OnClickBack), null, null);
			// Stored so that GetBackButton can return it.
			this._backButton = backButton;
			backButton.SetLabel(Lang.Transl("Back").ToUpper());
			backButton.SetLabelColors(Gui.GuiTextUltraGreen, Gui.GuiTextBlue);
			backButton.SetActiveLabelColors(Gui.GuiTextUltraGreen, Gui.GuiTextBlue);
			this._menuButtons.Add(backButton);
			this.buttonsCreated = true;
		}

		private void OnClickCleanAllProgress()
		{
			// A duration of 0 applies the smaller scale straight away. The delayed tween both
			// restores the scale and triggers the action.
			HOTween.To(this._menuButtonsGO[3].transform, 0f, new TweenParms().Prop("localScale", new Vector3(0.95f, 0.95f, 0.95f)).Ease(EaseType.Linear));
			HOTween.To(this._menuButtonsGO[3].transform, 0f, new TweenParms().Delay(0.1f).Prop("localScale", Vector3.one).Ease(EaseType.Linear).OnComplete(delegate
			{
				GameStartController.Instance.CheckSavegameAndStartNewGame();
			}));
		}

		private void OnClickControls()
		{
			// Only the label and its shadow are scaled here, not the whole button.
			// NextValueControll runs once the shadow's delayed tween finishes.
			GameObject label = GOManager.GetChildByName(this._menuButtonsGO[1], "Label");
			GameObject labelShadow = GOManager.GetChildByName(this._menuButtonsGO[1], "LabelShadow");
			HOTween.To(label.transform, 0f, new TweenParms().Prop("localScale", new Vector3(0.95f, 0.95f, 0.95f)).Ease(EaseType.Linear));
			HOTween.To(labelShadow.transform, 0f, new TweenParms().Prop("localScale", new Vector3(0.95f, 0.95f, 0.95f)).Ease(EaseType.Linear));
			HOTween.To(label.transform, 0f, new TweenParms().Delay(0.1f).Prop("localScale", Vector3.one).Ease(EaseType.Linear));
			HOTween.To(labelShadow.transform, 0f, new TweenParms().Delay(0.1f).Prop("localScale", Vector3.one).Ease(EaseType.Linear).OnComplete(delegate
			{
				this.controllType.NextValueControll();
			}));
		}

		private void OnClickBack()
		{
			HOTween.To(this._menuButtonsGO[5].transform, 0f, new TweenParms().Prop("localScale", new Vector3(0.95f, 0.95f, 0.95f)).Ease(EaseType.Linear));
			HOTween.To(this._menuButtonsGO[5].transform, 0f, new TweenParms().Delay(0.1f).Prop("localScale", Vector3.one).Ease(EaseType.Linear).OnComplete(delegate
			{
				this.DeselectButtons();
				// The menu context is handed to the board levels menu before the title screen
				// hides the options, so input goes there once this menu closes.
				MenuInputManager.Instance.SetMenuContext(Gui.BoardScrn.boardLevelsMenu);
				Gui.TitleScrn.HideOptions();
			}));
		}

		private void OnClickGooglePlay()
		{
			HOTween.To(this._menuButtonsGO[4].transform, 0f, new TweenParms().Prop("localScale", new Vector3(0.95f, 0.95f, 0.95f)).Ease(EaseType.Linear));
			HOTween.To(this._menuButtonsGO[4].transform, 0f, new TweenParms().Delay(0.1f).Prop("localScale", Vector3.one).Ease(EaseType.Linear).OnComplete(delegate
			{
				// Shows the target menu before hiding this one; the language and video handlers
				// use the same order.
				Gui.TitleScrn.googlePlayMenu.Show();
				Gui.TitleScrn.optionsMenuMobile.Hide();
			}));
		}

		private void OnSelectLanguages()
		{
			HOTween.To(this._menuButtonsGO[2].transform, 0f, new TweenParms().Prop("localScale", new Vector3(0.95f, 0.95f, 0.95f)).Ease(EaseType.Linear));
			HOTween.To(this._menuButtonsGO[2].transform, 0f, new TweenParms().Delay(0.1f).Prop("localScale", Vector3.one).Ease(EaseType.Linear).OnComplete(delegate
			{
				Gui.TitleScrn.languagesMobileMenu.Show();
				Gui.TitleScrn.optionsMenuMobile.Hide();
			}));
		}

		/// <summary>
		/// Hides the base DeselectButtons for calls made inside this class. Only submenus are
		/// cleared, and the main buttons keep their state.
		/// </summary>
		private void DeselectButtons()
		{
			this._submenuList.ForEach(delegate(SubmenuContext e)
			{
				e.DeselectButtons();
			});
		}

		private void OnClickVideoAudioMenuResolution()
		{
			HOTween.To(this._menuButtonsGO[0].transform, 0f, new TweenParms().Prop("localScale", new Vector3(0.95f, 0.95f, 0.95f)).Ease(EaseType.Linear));
			HOTween.To(this._menuButtonsGO[0].transform, 0f, new TweenParms().Delay(0.1f).Prop("localScale", Vector3.one).Ease(EaseType.Linear).OnComplete(delegate
			{
				Gui.TitleScrn.videoAudioOptionsMenuMobile.Show();
				Gui.TitleScrn.optionsMenuMobile.Hide();
			}));
		}
	}
}
