/*
 * Title-screen options menu with six buttons that open the video and audio, controls, credits,
 * language and cutscene views, or go back. Most handlers show the target menu and then hide this
 * one; the cutscenes handler shows its menu without hiding this one. CreateButtons overrides the
 * base hook, so it runs from InitChilds and sets buttonsCreated; OnShow builds buttons only if
 * that has not happened yet. CreateButtons also points the info signs at the current advance and
 * back input animations.
 */
using System;
using App.Core.ButtonsManager;
using App.View;
using App.View.Interface;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.InputButton;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using UnityEngine;

namespace Assets.Scripts.View.Menu
{
	public class OptionsMenu : MenuContext
	{
		private SubmenuContext language;

		public override void PreInit()
		{
			this.SetBundlPrefab("menu", "OptionsMenu");
		}

		protected override void OnShow()
		{
			if (!this.buttonsCreated)
			{
				this.CreateButtons();
			}
			MenuInputManager.Instance.SetMenuContext(this);
			this.UpdateMenu(false);
		}

		protected override void CreateButtons()
		{
			// The order here fixes both the object each button uses and its position in the list
			// that SelectNextButton walks.
			GestureButton videoAudioButton = new GestureButton(this._menuButtonsGO[0], new Action(this.OnClickVideoAudioMenuResolution), null, null);
			videoAudioButton.SetLabel(Lang.Transl("video and audio").ToUpper());
			videoAudioButton.SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
			this._menuButtons.Add(videoAudioButton);
			GestureButton controlsButton = new GestureButton(this._menuButtonsGO[1], new Action(this.OnClickControls), null, null);
			controlsButton.SetLabel(Lang.Transl("Controls").ToUpper());
			controlsButton.SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
			this._menuButtons.Add(controlsButton);
			GestureButton creditsButton = new GestureButton(this._menuButtonsGO[2], new Action(this.OnClickCredits), null, null);
			creditsButton.SetLabel(Lang.Transl("Credits").ToUpper());
			creditsButton.SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
			this._menuButtons.Add(creditsButton);
			GestureButton languageButton = new GestureButton(this._menuButtonsGO[3], new Action(this.OnSelectLanguages), null, null);
			languageButton.SetLabel(Lang.Transl("Language").ToUpper());
			languageButton.SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
			this._menuButtons.Add(languageButton);
			GestureButton cutscenesButton = new GestureButton(this._menuButtonsGO[4], new Action(this.OnClickCutscenes), null, null);
			cutscenesButton.SetLabel(Lang.Transl("Cutscenes").ToUpper());
			cutscenesButton.SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
			this._menuButtons.Add(cutscenesButton);
			GestureButton backButton = new GestureButton(this._menuButtonsGO[5], new Action(this.OnClickBack), null, null);
			backButton.SetLabel(Lang.Transl("Back").ToUpper());
			backButton.SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
			this._menuButtons.Add(backButton);
			this._backButton = backButton;
			GameObject menu = GOManager.GetChildByName(this._clip, "Menu");
			GameObject infoSigns = GOManager.GetChildByName(menu, "InfoSigns");
			GameObject infoSignSelect = GOManager.GetChildByName(infoSigns, "InfoSignSelect");
			// Follows Menu/InfoSigns/InfoSignSelect/UObjSign and plays the animation that
			// InputButtonSignController returns for the advance input.
			tk2dSpriteAnimator selectAnimator = GOManager.GetChildByName(infoSignSelect, "UObjSign").GetComponent<tk2dSpriteAnimator>();
			selectAnimator.Play(InputButtonSignController.Instance.GetAdvanceButton());
			GameObject infoSignBack = GOManager.GetChildByName(infoSigns, "InfoSignBack");
			tk2dSpriteAnimator backAnimator = GOManager.GetChildByName(infoSignBack, "UObjSign").GetComponent<tk2dSpriteAnimator>();
			backAnimator.Play(InputButtonSignController.Instance.GetBackButton());
			// Marks the build as done, so OnShow skips CreateButtons on later shows.
			this.buttonsCreated = true;
		}

		private void OnClickControls()
		{
			Gui.TitleScrn.controlsMenu.Show();
			Gui.TitleScrn.optionsMenu.Hide();
		}

		private void OnClickGameOptions()
		{
		}

		private void OnClickVideoOptions()
		{
		}

		private void OnClickAudioOptions()
		{
		}

		private void OnClickAchievements()
		{
			MenuInputManager.Instance.SetSubmenuContext(this.language);
			this.language.SelectButtons();
		}

		private void OnClickTwitchConfig()
		{
			Gui.TitleScrn.twitchConfigPopup.Show();
		}

		private void OnClickCutscenes()
		{
			Gui.TitleScrn.cutsceneMenu.Show();
		}

		private void OnClickCredits()
		{
			Gui.TitleScrn.creditsMenu.Show();
			Gui.TitleScrn.optionsMenu.Hide();
		}

		private void OnClickBack()
		{
			// Clears submenu selections before the title screen hides the options.
			this.DeselectButtons();
			Gui.TitleScrn.HideOptions();
		}

		private void OnSelectLanguages()
		{
			Gui.TitleScrn.languagesMenu.Show();
			Gui.TitleScrn.optionsMenu.Hide();
		}

		/// <summary>
		/// Hides the base DeselectButtons for calls made inside this class, and only clears
		/// submenus. Calls made through a MenuContext reference still reach the base version.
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
			Gui.TitleScrn.videoAudioOptionsMenu.Show();
			Gui.TitleScrn.optionsMenu.Hide();
		}
	}
}
