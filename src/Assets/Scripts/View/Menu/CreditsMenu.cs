/*
 * A credits screen loaded from the "menu" bundle, with one Back button built on the first show.
 * Showing it registers the screen with the menu input manager and selects the first active button.
 * Back hides it and reopens the desktop options menu.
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

namespace Assets.Scripts.View.Menu
{
    public class CreditsMenu : MenuContext
    {
        #region Init and update
        public CreditsMenu()
        {
        }

        public override void PreInit()
        {
            SetBundlPrefab("menu", "CreditsMenu");
        }
        #endregion
        #region Actions
        protected override void OnShow()
        {
            if (!buttonsCreated)
            {
                buttonsCreated = true;
                CreateButtons();
            }            

            UpdateMenu();
            MenuInputManager.Instance.SetMenuContext(this);
            SelectFirstActive();
        }

        private void CreateButtons()
        {
            // The single button is also stored as _backButton, so the back input triggers the same
            // return to options.
            var desktopButton0 = new GestureButton(_menuButtonsGO[0], OnClickBack);
            desktopButton0.SetLabel(Lang.Transl("Back").ToUpper());
            desktopButton0.SetLabelColors(GuiTextGreen, GuiTextBlue);
            _menuButtons.Add(desktopButton0);

            _backButton = desktopButton0;
        }

        private void OnClickBack()
        {
            TitleScrn.creditsMenu.Hide();
            // Back always opens optionsMenu here, with no check of touch mobile mode.
            TitleScrn.optionsMenu.Show();
        }
        #endregion
    }
}
