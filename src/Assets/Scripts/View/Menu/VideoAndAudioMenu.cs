/*
 * Builds the desktop video and audio options screen: five rows, each tied to a submenu that owns
 * the row's value, plus a Back row. CreateButtons pairs each row's GameObject with both a submenu
 * and a GestureButton, and it runs only once because buttonsCreated is set at its end. Clicking a
 * row hands input to that row's submenu through MenuInputManager and then selects the submenu's
 * buttons. Back hides this screen and shows the options menu.
 */
using App.Core;
using App.Core.ButtonsManager;
using static App.View.Gui;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.InputButton;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Holoville.HOTween;
using System;
using UnityEngine;

namespace Assets.Scripts.View.Menu
{
    public class VideoAndAudioMenu : App.View.Interface.MenuContext
	{
		/// <summary>
		/// Kept beside _submenuList so each click handler can reach its own submenu; _submenuList
		/// is what OnShow and DeselectButtons walk.
		/// </summary>
		private SubmenuContext video;
		private SubmenuContext videoFullscreen;
		private SubmenuContext music;
		private SubmenuContext sound;
        private SubmenuContext voiceover;

		public VideoAndAudioMenu()
		{
		}

		public override void PreInit()
		{
			this.SetBundlPrefab("menu", "VideoAudioOptions");
		}

		/// <summary>
		/// Buttons are built only on the first show, so later shows reuse the same submenus, which
		/// read the stored values again.
		/// </summary>
		protected override void OnShow()
		{
            Debug.Log("VideoAndAudioMenu::OnShow");
			if (!this.buttonsCreated)
			{
				this.CreateButtons();
			}
			// Makes this menu the target of menu input before the submenus are refreshed and a row
			// is selected.
			MenuInputManager.Instance.SetMenuContext(this);
            // Submenus are re-read here, as in the mobile menu, so a value changed elsewhere
            // while this menu is alive is picked up.
            foreach (SubmenuContext item in this._submenuList)
            {
                item.ReadCurrentValueFromGameOptions();
            }
            this.UpdateMenu(false);
            this.SelectFirstActive();
		}

		protected override void CreateButtons()
		{
			// Prefab children 0 to 5 map in order to resolution, fullscreen, music, sound,
			// voiceover and Back; each submenu and its row button are built on the same
			// GameObject.
			VideoResolutionSubmenu item = new VideoResolutionSubmenu(this._menuButtonsGO[0]);
			this.video = item;
			this._submenuList.Add(item);
			// The row handler goes in the second callback slot of GestureButton, while Back below
			// uses the first.
			GestureButton gestureButton = new GestureButton(this._menuButtonsGO[0], null, new Action(this.OnClickResolution), null);
			gestureButton.SetLabel(Lang.Transl("RESOLUTION").ToUpper());
			gestureButton.SetLabelColors(GuiTextGreen, GuiTextBlue);
			this._menuButtons.Add(gestureButton);
			VideoFullscreenSubmenu item2 = new VideoFullscreenSubmenu(this._menuButtonsGO[1]);
			this.videoFullscreen = item2;
			this._submenuList.Add(item2);
			GestureButton gestureButton2 = new GestureButton(this._menuButtonsGO[1], null, new Action(this.OnClickFullscreen), null);
			gestureButton2.SetLabel(Lang.Transl("FULLSCREEN").ToUpper());
			gestureButton2.SetLabelColors(GuiTextGreen, GuiTextBlue);
			this._menuButtons.Add(gestureButton2);
			MusicSubmenu item3 = new MusicSubmenu(this._menuButtonsGO[2]);
			this.music = item3;
			this._submenuList.Add(item3);
			GestureButton gestureButton3 = new GestureButton(this._menuButtonsGO[2], null, new Action(this.OnClickMusicOption), null);
			gestureButton3.SetLabel(Lang.Transl("Music").ToUpper());
			gestureButton3.SetLabelColors(GuiTextGreen, GuiTextBlue);
			this._menuButtons.Add(gestureButton3);
			SoundSubmenu item4 = new SoundSubmenu(this._menuButtonsGO[3]);
			this.sound = item4;
			this._submenuList.Add(item4);
			GestureButton gestureButton4 = new GestureButton(this._menuButtonsGO[3], null, new Action(this.OnClickSoundOption), null);
			gestureButton4.SetLabel(Lang.Transl("Audio Options").ToUpper());
			gestureButton4.SetLabelColors(GuiTextGreen, GuiTextBlue);
			this._menuButtons.Add(gestureButton4);
            VoiceoverSubmenu item5 = new VoiceoverSubmenu(this._menuButtonsGO[4]);
            this.voiceover = item5;
            this._submenuList.Add(item5);
            GestureButton gestureButton5 = new GestureButton(this._menuButtonsGO[4], null, new Action(this.OnClickVoiceover), null);
            gestureButton5.SetLabel(Lang.Transl("Voiceover").ToUpper());
            gestureButton5.SetLabelColors(GuiTextGreen, GuiTextBlue);
            this._menuButtons.Add(gestureButton5);

			GestureButton backButton = new GestureButton(this._menuButtonsGO[5], new System.Action(this.OnClickBack), null, null);
			backButton.SetLabel(Lang.Transl("Back").ToUpper());
			backButton.SetLabelColors(GuiTextGreen, GuiTextBlue);
			this._menuButtons.Add(backButton);
			this._backButton = backButton;
			// Walks Menu, InfoSigns and each sign's UObjSign child to find the sprite animators,
			// then plays the clips that InputButtonSignController names for the advance and back
			// inputs.
			GameObject menu = GOManager.GetChildByName(this._clip, "Menu");
			GameObject infoSigns = GOManager.GetChildByName(menu, "InfoSigns");
			GameObject infoSignSelect = GOManager.GetChildByName(infoSigns, "InfoSignSelect");
			tk2dSpriteAnimator selectAnimator = GOManager.GetChildByName(infoSignSelect, "UObjSign").GetComponent<tk2dSpriteAnimator>();
			selectAnimator.Play(InputButtonSignController.Instance.GetAdvanceButton());
			GameObject infoSignBack = GOManager.GetChildByName(infoSigns, "InfoSignBack");
			tk2dSpriteAnimator backAnimator = GOManager.GetChildByName(infoSignBack, "UObjSign").GetComponent<tk2dSpriteAnimator>();
			backAnimator.Play(InputButtonSignController.Instance.GetBackButton());
			this.buttonsCreated = true;
		}

		/// <summary>
		/// Swaps the options menu for the controls menu, showing the new one before hiding the old.
		/// </summary>
		private void OnClickControls()
		{
			TitleScrn.controlsMenu.Show();
			TitleScrn.optionsMenu.Hide();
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

		/// <summary>
		/// Opens the Twitch configuration popup on top without hiding any menu.
		/// </summary>
		private void OnClickTwitchConfig()
		{
			TitleScrn.twitchConfigPopup.Show();
		}

		private void OnClickCredits()
		{
			TitleScrn.creditsMenu.Show();
			TitleScrn.optionsMenu.Hide();
		}

        /// <summary>
        /// Returns to the options menu by hiding this screen through its TitleScrn entry rather
        /// than through this instance.
        /// </summary>
        private void OnClickBack()
        {
            TitleScrn.videoAudioOptionsMenu.Hide();
            TitleScrn.optionsMenu.Show();
        }

		/// <summary>
		/// Clears the selection of every submenu in _submenuList, not of this menu's own row
		/// buttons.
		/// </summary>
		private void DeselectButtons()
		{
            this._submenuList.ForEach(delegate(SubmenuContext e)
			{
				e.DeselectButtons();
			});
		}

		/// <summary>
		/// Order matters: input is handed to the submenu first, then its previous and next buttons
		/// are selected.
		/// </summary>
		private void OnClickResolution()
		{
			MenuInputManager.Instance.SetSubmenuContext(this.video);
			this.video.SelectButtons();
		}

		private void OnClickFullscreen()
		{
			MenuInputManager.Instance.SetSubmenuContext(this.videoFullscreen);
			this.videoFullscreen.SelectButtons();
		}

		private void OnClickMusicOption()
		{
			MenuInputManager.Instance.SetSubmenuContext(this.music);
			this.music.SelectButtons();
		}

		private void OnClickSoundOption()
		{
			MenuInputManager.Instance.SetSubmenuContext(this.sound);
			this.sound.SelectButtons();
		}

        /// <summary>
        /// Same hand-over as the other rows, for the voiceover submenu.
        /// </summary>
        private void OnClickVoiceover()
        {
            MenuInputManager.Instance.SetSubmenuContext(this.voiceover);
            this.voiceover.SelectButtons();
        }
	}
}
