/*
 * Displays an error code in a window with an OK button, and on OK closes whichever game screens
 * are open. Child initialisation first resolves the Background panel and writes a fixed translated
 * "error" header, then finds the code label and OK button under that panel, so InitMainPanel has
 * to run before the other two. When OK is pressed, HideAndReturn hides the shadow, console, board
 * and workshop screens that are showing, optionally opens the title screen, and hides the window
 * itself.
 */
using System;
using App.View.Screens;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using UnityEngine;

namespace App.View.Interface
{
    public class ErrorWindow : ScreenComponent
    {
        private GameObject _mainPanel = null;
        private NGUITextLabel _errorCodeLabel;
        private UIButton _okButton;

        public ErrorWindow() : base(string.Empty, 50)
        {
            
        }
        
        public override void PreInit()
        {
            SetBundlPrefab("screen", "ErrorWindow");
        }
        
        protected override void InitChilds()
        {
            InitMainPanel();
            InitLabel();
            InitButton();
        }

        private void InitMainPanel()
        {
            GameObject cameraGO = GOManager.GetChildByName(_clip, "Camera");
            _mainPanel = GOManager.GetChildByName(cameraGO, "MainScreen");
            // The field is overwritten with the Background child, so the ErrorCodeLabel and
            // OKButton lookups that follow search Background, not MainScreen.
            _mainPanel = GOManager.GetChildByName(_mainPanel, "Background");
            GameObject errorLabelGO = GOManager.GetChildByName(_mainPanel, "ErrorLabel");
             NGUITextLabel errorLabel = new NGUITextLabel(errorLabelGO);
             errorLabel.SetText(Lang.Transl("error").ToUpper());
        }
        
        private void InitButton()
        {
            _okButton = GOManager.GetChildByName(_mainPanel, "OKButton").GetComponent<UIButton>();
        }
        
        private void InitLabel()
        {
            _errorCodeLabel = new NGUITextLabel(GOManager.GetChildByName(_mainPanel, "ErrorCodeLabel"));
        }

        public void ShowError(string errorText, bool goToMain = true)
        {
            _errorCodeLabel.SetText(errorText);
            // Clearing before adding leaves exactly one handler, so pressing OK uses this call's
            // goToMain value and not one from an earlier ShowError.
            _okButton.onClick.Clear();
            _okButton.onClick.Add(new EventDelegate(delegate
            {
                HideAndReturn(goToMain);
            }));
            Show();
        }

        private void HideAndReturn(bool goToMain)
        {
            if(Gui.Shadow.IsShow())
                Gui.Shadow.HideServerShadow();
            if(Gui.ConsoleScreen.IsShow())
                Gui.ConsoleScreen.Hide();
            if (Gui.BoardScrn.IsShow())
            {
                // The board's workshop menu is cleaned and hidden before the board itself is
                // hidden.
                Gui.BoardScrn.boardWorkshopMenu.CleanBoardWorkshopMenu();
                Gui.BoardScrn.boardWorkshopMenu.Hide();
                Gui.BoardScrn.Hide();
            }
            if(Gui.WorkshopMainScrn.IsShow())
                Gui.WorkshopMainScrn.Hide();
            if (goToMain)
            {
                Gui.ShowScreen(Gui.ScreenType.TitleScreen);
            }
            Hide();
        } 
    }
}
