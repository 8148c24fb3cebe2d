/*
 * Builds the main pause menu with Resume, Restart, Options and Quit buttons, created on the first
 * show. Resume toggles the touch GUI when it exists and resumes through the pause screen. Options
 * and Quit clear selection first, then open the options menu or the quit popup. Restart hides the
 * pause screen, clears the input context and reloads the level. Quit goes through the parent
 * screen set with SetParentScreen.
 */
using System;
using UnityEngine;

using App.Core.ButtonsManager;
using App.View.Interface;
using App.View;

using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.InputButton;

using Assets.Scripts.Core.Localization;
using Assets.Scripts.Controllers.Touch;

namespace Assets.Scripts.View.Menu
{
    public class GamePauseScreenMenu : MenuContext
    {
        /// <summary>
        /// Remains null until SetParentScreen is called, and OnClickQuit dereferences it, so it
        /// must be set before Quit can be clicked.
        /// </summary>
        GamePauseScreen parent;

        public GamePauseScreenMenu() : base() { }

        public override void PreInit()
        {
            SetBundlPrefab("menu", "GamePauseScreenMenu");
        }

        protected override void CreateButtons()
        {
            GestureButton resumeButton = new GestureButton(_menuButtonsGO[0], OnClickContinue, null, null);
            resumeButton.SetLabel(Lang.Transl("Resume").ToUpper());
            resumeButton.SetLabelColors(Gui.GuiGamePauseMenu, Gui.GuiGamePauseMenuShadow);
            // The active label colours differ from the normal ones, which marks the selected
            // entry; all four buttons use the same two pairs.
            resumeButton.SetActiveLabelColors(Gui.GuiPupUpRedShadow, Gui.GuiGamePauseMenuActiveShadow);
            _menuButtons.Add(resumeButton);

            GestureButton restartButton = new GestureButton(_menuButtonsGO[1], OnClickRestart, null, null);
            restartButton.SetLabel(Lang.Transl("Restart").ToUpper());
            restartButton.SetLabelColors(Gui.GuiGamePauseMenu, Gui.GuiGamePauseMenuShadow);
            restartButton.SetActiveLabelColors(Gui.GuiPupUpRedShadow, Gui.GuiGamePauseMenuActiveShadow);
            _menuButtons.Add(restartButton);

            GestureButton optionsButton = new GestureButton(_menuButtonsGO[2], OnClickOptions, null, null);
            optionsButton.SetLabel(Lang.Transl("Options").ToUpper());
            optionsButton.SetLabelColors(Gui.GuiGamePauseMenu, Gui.GuiGamePauseMenuShadow);
            optionsButton.SetActiveLabelColors(Gui.GuiPupUpRedShadow, Gui.GuiGamePauseMenuActiveShadow);
            _menuButtons.Add(optionsButton);

            GestureButton quitButton = new GestureButton(_menuButtonsGO[3], OnClickQuit, null, null);
            quitButton.SetLabel(Lang.Transl("Quit").ToUpper());
            quitButton.SetLabelColors(Gui.GuiGamePauseMenu, Gui.GuiGamePauseMenuShadow);
            quitButton.SetActiveLabelColors(Gui.GuiPupUpRedShadow, Gui.GuiGamePauseMenuActiveShadow);
            _menuButtons.Add(quitButton);

            buttonsCreated = true;

            UpdateMenu(false);
        }

        public void SetParentScreen(GamePauseScreen par)
        {
            parent = par;
        }

        protected override void OnShow()
        {
            // Unlike the options and quit menus, this OnShow does not call SetMenuContext.
            if (!buttonsCreated)
                CreateButtons();
            
            UpdateMenu(false);

            // Clears selection after the refresh, so no entry starts out highlighted.
            DeselectButtons();
        }

        /// <summary>
        /// Static, so it can be called without a menu instance. The null check skips the touch GUI
        /// step when no TouchGuiController exists.
        /// </summary>
        public static void OnClickContinue()
        {
            if (TouchGuiController.Instance != null)
                TouchGuiController.Instance.ShowHideItem();

            Gui.GamePauseScrn.Continue();
        }

        void OnClickControls()
        {
            DeselectButtons();
            // Clears selection first, as OnClickOptions and OnClickQuit do, before the pause
            // screen shows its controls.
            Gui.GamePauseScrn.ShowControls();
        }

        void OnClickOptions()
        {
            DeselectButtons();
            Gui.GamePauseScrn.ShowOptions();
        }

        void OnClickQuit()
        {
            DeselectButtons();
            // Uses the parent screen's quitPopUp, while the other handlers go through
            // Gui.GamePauseScrn.
            parent.quitPopUp.Show();
        }

        void OnClickRestart()
        {
            DeselectButtons();
           
            // The pause screen is hidden and the input context cleared before the reload, so no
            // menu still takes input when ReloadLevel(false) runs.
            Gui.GamePauseScrn.Hide();
            MenuInputManager.Instance.SetMenuContext(null);

            GameController.Instance.ReloadLevel(false);            
        }
    }
}
