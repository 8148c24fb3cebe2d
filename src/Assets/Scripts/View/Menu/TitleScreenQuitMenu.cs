/*
 * Quit confirmation menu for the title screen: Cancel hides this menu and the quit popup, and
 * Desktop ends the application through Application.Quit. Buttons are built once, on the first
 * show, with Cancel as the back button and Desktop as the forward button. Showing takes
 * MenuInputManager's menu context, and hiding hands it to Gui.BoardScrn.boardLevelsMenu instead of
 * clearing it.
 */
using App.Core.ButtonsManager;
using App.View;
using App.View.Interface;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.InputButton;
using Assets.Scripts.Core.Localization;
using System;
using UnityEngine;

namespace Assets.Scripts.View.Menu
{
    public class TitleScreenQuitMenu : MenuContext
    {

        public TitleScreenQuitMenu()
        {

        }

        public override void PreInit()
        {
            SetBundlPrefab("menu", typeof(TitleScreenQuitMenu).Name);
        }

        /// <summary>
        /// Index 0 is Cancel with the back input sign and index 1 is Desktop with the advance input
        /// sign, matching _menuButtonsGO.
        /// </summary>
        protected override void CreateButtons()
        {
            GestureButton btnFirst = new GestureButton(this._menuButtonsGO[0], new System.Action(this.OnClickButton0));
            btnFirst.SetLabel(Lang.Transl("Cancel").ToUpper());
            btnFirst.SetLabelColors(Color.white, Gui.GuiPupUpUltramarineShadow);
            btnFirst.SetActiveLabelColors(Color.white, Gui.GuiPupUpUltramarineShadow);
            btnFirst.SetAnimation(InputButtonSignController.Instance.GetBackButton());

            _backButton = btnFirst;
            this._menuButtons.Add(btnFirst);

            GestureButton btnSecond = new GestureButton(this._menuButtonsGO[1], new System.Action(this.OnClickButton1));
            btnSecond.SetLabel(Lang.Transl("Desktop").ToUpper());
            btnSecond.SetLabelColors(Color.white, Gui.GuiPupUpUltramarineShadow);
            btnSecond.SetActiveLabelColors(Color.white, Gui.GuiPupUpUltramarineShadow);
            btnSecond.SetAnimation(InputButtonSignController.Instance.GetAdvanceButton());

            _forvardButton = btnSecond;
            this._menuButtons.Add(btnSecond);

            buttonsCreated = true;

            this.UpdateMenu(false);
        }

        protected override void OnShow()
        {
            if (!buttonsCreated)
            {
                CreateButtons();
            }

            MenuInputManager.Instance.SetMenuContext(this);
        }

        protected override void OnHide()
        {
            MenuInputManager.Instance.SetMenuContext(Gui.BoardScrn.boardLevelsMenu);
        }

        private void OnClickButton0()
        {
            Hide();
            Gui.TitleScrn.quitPopUp.Hide();
        }

        private void OnClickButton1()
        {
            // Nothing is saved or confirmed here, since this menu is itself the confirmation. In
            // the Unity editor, Application.Quit has no effect.
            Application.Quit();
        }
    }
}
