/*
 * Two-button confirmation menu used with the title screen's save-overwrite popup. Cancel and
 * Continue each hide this menu first and then pass the choice on to
 * Gui.TitleScrn.rewriteSaveGamePopUp. While shown it holds MenuInputManager's menu context, and it
 * sets that context to null on hide. Buttons are built once, on the first show, and carry the back
 * and advance input signs.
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
    public class StartNewGameMenu : MenuContext
    {
        private Action button0Action;
        private Action button1Action;

        public StartNewGameMenu()
        {

        }

        public override void PreInit()
        {
            SetBundlPrefab("menu", typeof(StartNewGameMenu).Name);
        }

        /// <summary>
        /// The order of _menuButtons follows _menuButtonsGO: index 0 is Cancel, also stored as the
        /// back button, and index 1 is Continue, stored as the forward button.
        /// </summary>
        protected override void CreateButtons()
        {
            GestureButton btnFirst = new GestureButton(this._menuButtonsGO[0], new Action(this.OnClickButton0));
            btnFirst.SetLabel(Lang.Transl("Cancel").ToUpper());
            btnFirst.SetLabelColors(Color.white, Gui.GuiPupUpUltramarineShadow);
            btnFirst.SetActiveLabelColors(Color.white, Gui.GuiPupUpUltramarineShadow);
            btnFirst.SetAnimation(InputButtonSignController.Instance.GetBackButton());

            _backButton = btnFirst;
            this._menuButtons.Add(btnFirst);

            GestureButton btnSecond = new GestureButton(this._menuButtonsGO[1], new Action(this.OnClickButton1));
            btnSecond.SetLabel(Lang.Transl("Continue").ToUpper());
            btnSecond.SetLabelColors(Color.white, Gui.GuiPupUpUltramarineShadow);
            btnSecond.SetActiveLabelColors(Color.white, Gui.GuiPupUpUltramarineShadow);
            btnSecond.SetAnimation(InputButtonSignController.Instance.GetAdvanceButton());
            this._menuButtons.Add(btnSecond);

            this._forvardButton = btnSecond;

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
            MenuInputManager.Instance.SetMenuContext(null);
        }

        /// <summary>
        /// Cancel path: this menu hides before the popup acts on the cancel.
        /// </summary>
        private void OnClickButton0()
        {
            Hide();
            Gui.TitleScrn.rewriteSaveGamePopUp.OnClickCancel();
        }

        /// <summary>
        /// Continue path: this menu hides, then the popup overwrites the save data and starts a new
        /// game.
        /// </summary>
        private void OnClickButton1()
        {
            Hide();
            Gui.TitleScrn.rewriteSaveGamePopUp.OnClickRewriteSaveGameDataAndStartNewGame();
        }
    }
}
