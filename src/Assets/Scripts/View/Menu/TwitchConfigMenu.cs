/*
 * Cancel/Save menu for the Twitch configuration popup. Save writes the input field through
 * TwitchConfigInputField.Save and hides the popup. Cancel hides this menu and the popup without
 * saving. PreInit loads the same prefab name as TitleScreenQuitMenu. Showing takes
 * MenuInputManager's menu context, and hiding returns it to Gui.TitleScrn.optionsMenu.
 */
using App.Core.ButtonsManager;
using App.View;
using App.View.Interface;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.InputButton;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.View.Windows;
using System;
using UnityEngine;

namespace Assets.Scripts.View.Menu
{
    public class TwitchConfigMenu : MenuContext
    {

        public TwitchConfigMenu()
        {

        }

        public override void PreInit()
        {
            SetBundlPrefab("menu", typeof(TitleScreenQuitMenu).Name);
        }

        /// <summary>
        /// Index 0 is Cancel with the back sign and index 1 is Save with the advance sign, which is
        /// stored as the forward button.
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
            btnSecond.SetLabel(Lang.Transl("Save").ToUpper());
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
            MenuInputManager.Instance.SetMenuContext(Gui.TitleScrn.optionsMenu);
        }

        private void OnClickButton0()
        {
            Hide();
            Gui.TitleScrn.twitchConfigPopup.Hide();
        }

        /// <summary>
        /// Saves before hiding the popup; unlike Cancel, it does not call Hide on this menu.
        /// </summary>
        private void OnClickButton1()
        {
            TwitchConfigInputField.Save();
            Gui.TitleScrn.twitchConfigPopup.Hide();
        }
    }
}
