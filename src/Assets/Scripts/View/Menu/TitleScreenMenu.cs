/*
 * Desktop title screen menu with Continue, New game, Options and Quit, built once on the first
 * show. Continue is active only when save data exists and level Lvl01 is open in it; otherwise it
 * is inactive and drawn in the not-available colors. Quit is also registered as the back button.
 * The click handlers hand off to the board screen, GameStartController, the title screen's options
 * or the quit popup.
 */
using App.Core.ButtonsManager;
using App.View;
using App.View.Interface;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Controllers.InputButton;
using Assets.Scripts.Core.Localization;

namespace Assets.Scripts.View.Menu
{
    public class TitleScreenMenu : MenuContext
    {

        public TitleScreenMenu()
        {

        }

        public override void PreInit()
        {
            SetBundlPrefab("menu", typeof(TitleScreenMenu).Name);
        }

        protected override void CreateButtons()
        {
            GestureButton btnContinue = new GestureButton(this._menuButtonsGO[0], new System.Action(this.OnClickContinue));
            // The save check runs only while the buttons are built, so the Continue state reflects
            // the save at that moment.
            btnContinue.SetActivate(SaveGameController.Instance.SaveGameDataExists() && SaveGameController.Instance.GetSaveGameData().IsLevelOpen(LevelManager.Levels.Lvl01));
            btnContinue.SetLabel(Lang.Transl("Continue").ToUpper());

            // Active is read after SetActivate, so the label colors follow the state just set.
            if (btnContinue.Active)
            {
           	    btnContinue.SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
            }
            else
            {
                btnContinue.SetLabelColors(Gui.GuiTextNA, Gui.GuiTextNABG);
            }

            this._menuButtons.Add(btnContinue);
            
            GestureButton btnStart = new GestureButton(this._menuButtonsGO[1], new System.Action(this.OnClickStart));
            btnStart.SetLabel(Lang.Transl("New game").ToUpper());
            btnStart.SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
            this._menuButtons.Add(btnStart);

            GestureButton btnOptions = new GestureButton(this._menuButtonsGO[2], new System.Action(this.OnClickOptions));
            btnOptions.SetLabel(Lang.Transl("Options").ToUpper());
            btnOptions.SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
            this._menuButtons.Add(btnOptions);

            GestureButton btnQuit = new GestureButton(this._menuButtonsGO[3], new System.Action(this.OnClickQuit));
            btnQuit.SetLabel(Lang.Transl("Quit").ToUpper());
            btnQuit.SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
            this._menuButtons.Add(btnQuit);

            this._backButton = btnQuit;

            buttonsCreated = true;

            this.UpdateMenu(false);
        }

        /// <summary>
        /// Later shows keep the existing buttons, including the Continue state decided when they
        /// were built.
        /// </summary>
        protected override void OnShow()
        {
            if (!buttonsCreated)
            {
                CreateButtons();
            }
        }

        private void OnClickContinue()
        {
            Gui.ShowScreen(Gui.ScreenType.BoardSceeen, null, true, false, false);
            MenuInputManager.Instance.SetMenuContext(null);
        }

        private void OnClickStart()
        {
            GameStartController.Instance.CheckSavegameAndStartNewGame();
        }

        private void OnClickOptions()
        {
            Gui.TitleScrn.ShowOptions();
        }

        /// <summary>
        /// Clears the menu input context before showing the server shadow and opening the workshop
        /// main screen.
        /// </summary>
        private void OnClickWorkshop()
        {
            MenuInputManager.Instance.SetMenuContext(null);

            Gui.Shadow.ShowServerShadow();
            Gui.ShowScreen(Gui.ScreenType.WorkshopMainScreen, null, false, false, false);
        }

        private void OnClickQuit()
        {
            Gui.TitleScrn.quitPopUp.Show();
        }
    }
}
