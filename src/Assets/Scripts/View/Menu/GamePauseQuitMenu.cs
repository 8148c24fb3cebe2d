/*
 * Builds the quit confirmation popup for the pause screen, with Cancel, Main Menu and Desktop
 * buttons. Each button forwards to the matching method on Gui.GamePauseScrn.quitPopUp. The buttons
 * are tagged with the back, advance and additional-action sign animations. They are registered as
 * the menu's back, forward and second forward buttons. Showing the popup makes it the input
 * context, and hiding it sets the context to null.
 */
using System;
using UnityEngine;

using App.Core.ButtonsManager;
using App.View;
using App.View.Interface;

using Assets.Scripts.Controllers.InputButton;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Core.Localization;

namespace Assets.Scripts.View.Menu
{
    public class GamePauseQuitMenu : MenuContext
    {
        Action button0Action;
        Action button1Action;
        Action button2Action;

        public GamePauseQuitMenu() : base() { }

        public override void PreInit()
        {
            SetBundlPrefab("menu", "GamePauseQuitMenu");
        }

        protected override void CreateButtons()
        {
            // Cancel sits at index 0 and is tied to the back-button sign; it is also stored as
            // _backButton.
            GestureButton cancelButton = new GestureButton(_menuButtonsGO[0], OnClickButton0, null, null);
            cancelButton.SetLabel(Lang.Transl("Cancel").ToUpper());
            cancelButton.SetLabelColors(Color.white, Gui.GuiPupUpUltramarineShadow);
            cancelButton.SetActiveLabelColors(Color.white, Gui.GuiPupUpUltramarineShadow);
            cancelButton.SetAnimation(InputButtonSignController.Instance.GetBackButton()); 

            _backButton = cancelButton;
            _menuButtons.Add(cancelButton);

            GestureButton mainMenuButton = new GestureButton(_menuButtonsGO[1], OnClickButton1, null, null);
            mainMenuButton.SetLabel(Lang.Transl("Main Menu").ToUpper());
            mainMenuButton.SetLabelColors(Color.white, Gui.GuiPupUpUltramarineShadow);
            mainMenuButton.SetActiveLabelColors(Color.white, Gui.GuiPupUpUltramarineShadow);
            // The advance sign animation marks Main Menu, which is also stored as _forvardButton.
            mainMenuButton.SetAnimation(InputButtonSignController.Instance.GetAdvanceButton());
            _forvardButton = mainMenuButton;
            _menuButtons.Add(mainMenuButton);

            GestureButton desktopButton = new GestureButton(_menuButtonsGO[2], OnClickButton2, null, null);
            desktopButton.SetLabel(Lang.Transl("Desktop").ToUpper());
            desktopButton.SetLabelColors(Color.white, Gui.GuiPupUpUltramarineShadow);
            desktopButton.SetActiveLabelColors(Color.white, Gui.GuiPupUpUltramarineShadow);
            // Desktop takes the additional-action sign and the second forward slot.
            desktopButton.SetAnimation(InputButtonSignController.Instance.GetAdditionalActionButton());
            _forvardButton2 = desktopButton;
            _menuButtons.Add(desktopButton);

            buttonsCreated = true;
            // The only UpdateMenu call in this class, since OnShow does not repeat it.
            UpdateMenu(false);        
        }

        protected override void OnShow()
        {
            // Buttons are built on the first show only, because CreateButtons sets buttonsCreated.
            if (!buttonsCreated)
                CreateButtons();

            MenuInputManager.Instance.SetMenuContext(this);
        }

        protected override void OnHide()
        {
            // Clears the input context rather than handing it back to another menu.
            MenuInputManager.Instance.SetMenuContext(null);
        }

        void OnClickButton0()
        {
            // All three handlers only forward to quitPopUp; the popup itself does the cancelling
            // and quitting.
            Gui.GamePauseScrn.quitPopUp.Cancel();
        }

        void OnClickButton1()
        {
            Gui.GamePauseScrn.quitPopUp.QuitMainMenu();
        }

        void OnClickButton2()
        {
            Gui.GamePauseScrn.quitPopUp.QuitDesktop();
        }
    }
}
