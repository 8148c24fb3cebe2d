/*
 * Builds the options menu shown from the pause screen. It has rows for music, sound, voiceover and
 * controls, each a GestureButton that shares its game object with a submenu, plus a Back button.
 * Clicking a row moves selection into that row's submenu. Each show creates the rows once,
 * re-reads the control type and gamepad state, registers this menu for input, refreshes the menu
 * and clears selection. Back swaps this menu for the main pause menu.
 */
using System;
using UnityEngine;

using App.View;
using App.View.Interface;
using App.Core.ButtonsManager;

using Assets.Scripts.Controllers.InputButton;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Audio;


using Assets.Scripts.Core.Localization;

namespace Assets.Scripts.View.Menu
{
    public class GamePauseOptionsMenu : MenuContext
    {
        /// <summary>
        /// These four fields stay null until CreateButtons runs on the first OnShow.
        /// </summary>
        MusicSubmenu music;
        SoundSubmenu sound;
        VoiceoverSubmenu voiceover;
        ControlsMobileSubmenu controllType;

        public GamePauseOptionsMenu() : base() { }

        public override void PreInit()
        {
            SetBundlPrefab("menu", "GamePauseOptionsMenu");
        }

        protected override void OnShow()
        {
            if (!buttonsCreated)
                CreateButtons();
            
            // Runs only after the guard above, which ensures controllType exists. It is refreshed
            // on every show, not only when the buttons are created.
            controllType.ReadCurrentValueFromGameOptions();
            controllType.CheckGamePad();

            MenuInputManager.Instance.SetMenuContext(this);

            UpdateMenu(false);

            // Selection is cleared after UpdateMenu, so no row starts out selected.
            DeselectButtons();
        }

        protected override void CreateButtons()
        {
            //Music
            music = new MusicSubmenu(_menuButtonsGO[0]);
            _submenuList.Add(music);
            GestureButton b = new GestureButton(_menuButtonsGO[0], null, OnClickMusicOption, null);
            b.SetLabel(Lang.Transl("Music").ToUpper());
            b.SetLabelColors(Gui.GuiGamePauseMenu, Gui.GuiGamePauseMenuShadow);
            b.SetActiveLabelColors(Gui.GuiGamePauseMenu, Gui.GuiGamePauseMenuShadow);
            _menuButtons.Add(b);


            //Sound
            sound = new SoundSubmenu(_menuButtonsGO[1]);
            _submenuList.Add(sound);
            GestureButton b2 = new GestureButton(_menuButtonsGO[1], null, OnClickSoundOption, null);
            b2.SetLabel(Lang.Transl("Audio Options").ToUpper());
            b2.SetLabelColors(Gui.GuiGamePauseMenu, Gui.GuiGamePauseMenuShadow);
            b2.SetActiveLabelColors(Gui.GuiGamePauseMenu, Gui.GuiGamePauseMenuShadow);
            _menuButtons.Add(b2);

            //Voiceover
            voiceover = new VoiceoverSubmenu(_menuButtonsGO[2]);
            _submenuList.Add(voiceover);
            GestureButton b3 = new GestureButton(_menuButtonsGO[2], null, OnClickVoiceoverOption, null);
            b3.SetLabel(Lang.Transl("Voiceover").ToUpper());
            b3.SetLabelColors(Gui.GuiGamePauseMenu, Gui.GuiGamePauseMenuShadow);
            b3.SetActiveLabelColors(Gui.GuiGamePauseMenu, Gui.GuiGamePauseMenuShadow);
            _menuButtons.Add(b3);

            //Controls
            GestureButton b4 = new GestureButton(_menuButtonsGO[3], null, OnClickControls, null);
            b4.SetLabel(Lang.Transl("Controls").ToUpper());
            b4.SetLabelColors(Gui.GuiGamePauseMenu, Gui.GuiGamePauseMenuShadow);
            b4.SetActiveLabelColors(Gui.GuiGamePauseMenu, Gui.GuiGamePauseMenuShadow);
            _menuButtons.Add(b4);

            controllType = new ControlsMobileSubmenu(_menuButtonsGO[3]);
            _submenuList.Add(controllType);

            //back
            GestureButton bb = new GestureButton(_menuButtonsGO[4], OnClickBack, null, null);
            _backButton = bb;
            bb.SetLabel(Lang.Transl("Back").ToUpper());
            bb.SetLabelColors(Gui.GuiGamePauseMenu, Gui.GuiGamePauseMenuShadow);
            bb.SetActiveLabelColors(Gui.GuiGamePauseMenu, Gui.GuiGamePauseMenuShadow);
            _menuButtons.Add(bb);

            buttonsCreated = true;
            // UpdateMenu also runs in OnShow right after this, so the first show refreshes the
            // menu twice.
            UpdateMenu(false);
        }


        void OnClickControls()
        {
            controllType.SelectButtons();
        }

        void OnClickGameOptions()
        {
        }

        void OnClickVideoOptions()
        {
        }

        void OnClickAudioOptions()
        {
        }


        /// <summary>
        /// Works on the title screen's menus, not the pause screen's: it shows achievements and
        /// hides the title options menu.
        /// </summary>
        void OnClickAchievements()
        {
            Gui.TitleScrn.achievementsMenu.Show();
            Gui.TitleScrn.optionsMenu.Hide();
        }


        /// <summary>
        /// Follows the same swap as OnClickAchievements, but with the credits menu.
        /// </summary>
        void OnClickCredits()
        {
            Gui.TitleScrn.creditsMenu.Show();
            Gui.TitleScrn.optionsMenu.Hide();
        }

        void OnClickBack()
        {
            // The pause menu is shown before the options are hidden, so the pause screen never has
            // neither menu up.
            Gui.GamePauseScrn.gamePauseMenu.Show();
            Gui.GamePauseScrn.HideOptions();
        }

        void DeselectSubButtons()
        {
            // Calls DeselectButtons on every submenu in _submenuList.
            _submenuList.ForEach(e => e.DeselectButtons());
        }

        void OnClickResolution()
        {

        }

        void OnClickFullscreen()
        {
        }

        /// <summary>
        /// This and the two handlers below pass selection into their submenu, so its own buttons
        /// then take the input.
        /// </summary>
        void OnClickMusicOption()
        {
            music.SelectButtons();
        }
        void OnClickSoundOption()
        {
            sound.SelectButtons();
        }
        void OnClickVoiceoverOption()
        {
            voiceover.SelectButtons();
        }
    }
}
