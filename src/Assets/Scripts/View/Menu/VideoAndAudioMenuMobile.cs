/*
 * Builds the mobile audio and graphics options screen: five rows (music, sound, voiceover,
 * graphics level and stream sound mode), each tied to a submenu on the same GameObject, plus a
 * Back row. OnShow builds the rows on the first show. On every show it then re-reads each
 * submenu's value from the game options, makes this menu the input target, updates it and clears
 * every submenu's selection. Clicking a row hands input to its submenu through MenuInputManager
 * and selects that submenu's buttons. Back plays a short scale pulse on its button and switches to
 * the mobile options menu when the pulse ends.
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
    public class VideoAndAudioMenuMobile : App.View.Interface.MenuContext
    {

        /// <summary>
        /// Each field that CreateButtons fills is also in _submenuList, which OnShow and
        /// DeselectButtons walk; the fields let click handlers reach one submenu directly.
        /// </summary>
        private SubmenuContext video;
        private SubmenuContext videoFullscreen;
        private SubmenuContext music;
        private SubmenuContext sound;
        private SubmenuContext voiceover;
        private SubmenuContext graphicsLevel;
        private SubmenuContext drmFreeAudio;

        public VideoAndAudioMenuMobile()
        {
        }

        public override void PreInit()
        {
            // Loads the mobile prefab, whose children 0 to 5 CreateButtons expects in row order.
            this.SetBundlPrefab("menu", "VideoAudioOptionsMobile");

        }

        protected override void OnShow()
        {
            if (!this.buttonsCreated)
            {
                this.CreateButtons();
            }

            // Update all submenu
            foreach ( SubmenuContext item in this._submenuList )
            {
                // Runs on every show, before the menu is updated, so each row reflects options
                // changed elsewhere since the last show.
                item.ReadCurrentValueFromGameOptions();
            }

            MenuInputManager.Instance.SetMenuContext(this);
            this.UpdateMenu(false);
            // Ends with no submenu selected, unlike the desktop menu, which selects its first
            // active row.
            this.DeselectButtons();
        }

        protected override void CreateButtons()
        {
            // InitMenuName runs before any row is built. Children 0 to 4 become music, sound,
            // voiceover, graphics level and stream sound mode, and child 5 is Back.
            this.InitMenuName("audio");

            MusicSubmenu item3 = new MusicSubmenu(this._menuButtonsGO[0]);
            this.music = item3;
            this._submenuList.Add(item3);
            // Row handlers go in the second callback slot of GestureButton, while Back uses the
            // first.
            GestureButton gestureButton3 = new GestureButton(this._menuButtonsGO[0], null, new Action(this.OnClickMusicOption), null);
            gestureButton3.SetLabel(Lang.Transl("Music").ToUpper());
            gestureButton3.SetLabelColors(GuiTextUltraGreen, GuiTextBlue);
            // With the same pair for normal and active colours, the label colour does not change
            // between the two states.
            gestureButton3.SetActiveLabelColors(GuiTextUltraGreen, GuiTextBlue);
            this._menuButtons.Add(gestureButton3);
            SoundSubmenu item4 = new SoundSubmenu(this._menuButtonsGO[1]);
            this.sound = item4;
            this._submenuList.Add(item4);
            GestureButton gestureButton4 = new GestureButton(this._menuButtonsGO[1], null, new Action(this.OnClickSoundOption), null);
            gestureButton4.SetLabel(Lang.Transl("Audio Options").ToUpper());
            gestureButton4.SetLabelColors(GuiTextUltraGreen, GuiTextBlue);
            gestureButton4.SetActiveLabelColors(GuiTextUltraGreen, GuiTextBlue);
            this._menuButtons.Add(gestureButton4);
            VoiceoverSubmenu item5 = new VoiceoverSubmenu(this._menuButtonsGO[2]);
            this.voiceover = item5;
            this._submenuList.Add(item5);
            GestureButton gestureButton5 = new GestureButton(this._menuButtonsGO[2], null, new Action(this.OnClickVoiceover), null);
            gestureButton5.SetLabel(Lang.Transl("Voiceover").ToUpper());
            gestureButton5.SetLabelColors(GuiTextUltraGreen, GuiTextBlue);
            gestureButton5.SetActiveLabelColors(GuiTextUltraGreen, GuiTextBlue);
            this._menuButtons.Add(gestureButton5);     
            GraphicsMobileSubmenu item6 = new GraphicsMobileSubmenu(this._menuButtonsGO[3]);
            this.graphicsLevel = item6;
            this._submenuList.Add(item6);
            GestureButton gestureButton6 = new GestureButton(this._menuButtonsGO[3], null, new Action(this.OnClickGraphics), null);
            gestureButton6.SetLabel(Lang.Transl("Graphics level").ToUpper());
            gestureButton6.SetLabelColors(GuiTextUltraGreen, GuiTextBlue);
            gestureButton6.SetActiveLabelColors(GuiTextUltraGreen, GuiTextBlue);
            this._menuButtons.Add(gestureButton6);

            DrmFreeSubmenu item7 = new DrmFreeSubmenu(this._menuButtonsGO[4]);
            this.drmFreeAudio = item7;
            this._submenuList.Add(item7);
            GestureButton gestureButton7 = new GestureButton(this._menuButtonsGO[4], null, new Action(this.OnClickDrmFreeAudio), null);
            gestureButton7.SetLabel(Lang.Transl("Stream sound mode").ToUpper());
            gestureButton7.SetLabelColors(GuiTextUltraGreen, GuiTextBlue);
            gestureButton7.SetActiveLabelColors(GuiTextUltraGreen, GuiTextBlue);
            this._menuButtons.Add(gestureButton7);
   
            GestureButton gestureButton8 = new GestureButton(this._menuButtonsGO[5], new System.Action(this.OnClickBack), null, null);
            this._backButton = gestureButton8;
            gestureButton8.SetLabel(Lang.Transl("Back").ToUpper());
            gestureButton8.SetLabelColors(GuiTextUltraGreen, GuiTextBlue);
            gestureButton8.SetActiveLabelColors(GuiTextUltraGreen, GuiTextBlue);
            this._menuButtons.Add(gestureButton8);

            // Set last, so a later OnShow skips CreateButtons and keeps these same buttons and
            // submenus.
            this.buttonsCreated = true;
        }

        private void OnClickControls()
        {
            // Swaps the mobile options menu for the controls menu.
            TitleScrn.controlsMenu.Show();
            TitleScrn.optionsMenuMobile.Hide();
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

        private void OnClickTwitchConfig()
        {
            // Opens the Twitch configuration popup without hiding any menu.
            TitleScrn.twitchConfigPopup.Show();
        }

        private void OnClickCredits()
        {
            TitleScrn.creditsMenu.Show();
            TitleScrn.optionsMenuMobile.Hide();
        }

        private void OnClickBack()
        {
            // Zero-duration tween: the Back button drops to 0.95 scale at once.
            HOTween.To(this._menuButtonsGO[5].transform, 0f, new TweenParms().Prop("localScale", new Vector3(0.95f, 0.95f, 0.95f)).Ease(EaseType.Linear));
            // After a 0.1 s delay a second zero-duration tween restores full scale. Only its
            // OnComplete hides this menu and shows the mobile options menu, so the switch waits
            // for the pulse.
            HOTween.To(this._menuButtonsGO[5].transform, 0f, new TweenParms().Delay(0.1f).Prop("localScale", Vector3.one).Ease(EaseType.Linear).OnComplete(delegate
            {
                this.Hide();
                TitleScrn.optionsMenuMobile.Show();
            }));
        }

        /// <summary>
        /// Clears the selection of every submenu in _submenuList, not of the row buttons.
        /// </summary>
        private void DeselectButtons()
        {
            this._submenuList.ForEach(delegate(SubmenuContext e)
            {
                e.DeselectButtons();
            });
        }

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

        /// <summary>
        /// Input is handed to the submenu before its previous and next buttons are selected; the
        /// other row handlers follow the same order.
        /// </summary>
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

        private void OnClickVoiceover()
        {
            MenuInputManager.Instance.SetSubmenuContext(this.voiceover);
            this.voiceover.SelectButtons();
        }

        /// <summary>
        /// Same hand-over, for the graphics level submenu.
        /// </summary>
        private void OnClickGraphics()
        {
            MenuInputManager.Instance.SetSubmenuContext(this.graphicsLevel);
            this.graphicsLevel.SelectButtons();
        }

        /// <summary>
        /// Same hand-over, for the stream sound mode submenu.
        /// </summary>
        private void OnClickDrmFreeAudio()
        {
            MenuInputManager.Instance.SetSubmenuContext(this.drmFreeAudio);
            this.drmFreeAudio.SelectButtons();
        }
    }
}
