/*
 * Splash screen menu whose only control is an invisible skip button. Showing the menu builds that
 * button once, refreshes the menu, hands MenuInputManager's context to this menu and selects the
 * first active button. The button is stored as the forward button, and clicking it ends the splash
 * screen through Gui.SplashScrn.
 */
using App.Core.ButtonsManager;
using App.View;
using App.View.Interface;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Controllers.InputButton;
using Assets.Scripts.Core.Localization;
using System;
using UnityEngine;

namespace Assets.Scripts.View.Menu
{
    public class SplashScreenMenu : MenuContext
    {

        public SplashScreenMenu()
        {

        }

        public override void PreInit()
        {
            SetBundlPrefab("menu", typeof(SplashScreenMenu).Name);
        }

        protected override void OnShow()
        {
            // The flag is set before building, so later shows reuse the one button instead of
            // adding another.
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
            GestureButton btnFirst = new GestureButton(this._menuButtonsGO[0], new Action(this.OnClickBack));
            btnFirst.SetLabel(Lang.Transl(string.Empty).ToUpper());

            btnFirst.SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);

            this._menuButtons.Add(btnFirst);
            // Hidden, yet it stays in _menuButtons and is kept as the forward button below.
            btnFirst.SetVisible(false);

            this._forvardButton = btnFirst;
        }

        private void OnClickBack()
        {
            Gui.SplashScrn.SkipSplashScreen();
        }
    }
}
