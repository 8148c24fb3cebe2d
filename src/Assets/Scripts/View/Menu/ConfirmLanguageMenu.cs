/*
 * Shows a two-button confirmation over the title screen's language change pop-up, loading its
 * prefab from the "menu" bundle. The buttons are built on the first show. Cancel is registered as
 * the back button and Save as the forward button, and either one hides this menu before handing
 * control back to the pop-up. While the menu is visible it is the menu input manager's active
 * context, and hiding it clears that context.
 */
using System;
using App.Core.ButtonsManager;
using static App.View.Gui;
using App.View.Interface;
using UnityEngine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.InputButton;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core;

namespace Assets.Scripts.View.Menu
{
    public class ConfirmLanguageMenu : MenuContext
    {
        
        private Action button0Action;
        private Action button1Action;

        #region Init and update
        public ConfirmLanguageMenu()
        {
        }

        public override void PreInit()
        {
            SetBundlPrefab("menu", "ConfirmLanguageMenu");
        }
        #endregion

        protected override void CreateButtons()
        {
            // Index 0 of the prefab's button objects is Cancel. Storing it in _backButton lets the
            // back input trigger it, and its animation comes from the input controller's back
            // sign.
            var phoneButton0 = new GestureButton(_menuButtonsGO[0], OnClickButton0);
            phoneButton0.SetLabel(Lang.Transl("Cancel").ToUpper());
            phoneButton0.SetLabelColors(Color.white, GuiPupUpUltramarineShadow);
            phoneButton0.SetActiveLabelColors(Color.white, GuiPupUpUltramarineShadow);
            phoneButton0.SetAnimation(InputButtonSignController.Instance.GetBackButton());
            _backButton = phoneButton0;
            _menuButtons.Add(phoneButton0);

            // Index 1 is Save. It takes the advance sign animation and is stored as
            // _forvardButton, so the forward input triggers it.
            var phoneButton1 = new GestureButton(_menuButtonsGO[1], OnClickButton1);
            phoneButton1.SetLabel(Lang.Transl("Save").ToUpper());
            phoneButton1.SetLabelColors(Color.white, GuiPupUpUltramarineShadow);
            phoneButton1.SetActiveLabelColors(Color.white, GuiPupUpUltramarineShadow);
            phoneButton1.SetAnimation(InputButtonSignController.Instance.GetAdvanceButton());
            _menuButtons.Add(phoneButton1);
            _forvardButton = phoneButton1;

            // The flag is set inside this method, so OnShow will not build a second pair of
            // buttons after any earlier call.
            buttonsCreated = true;
            UpdateMenu();
        }

        #region Actions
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

        private void OnClickButton0()
        {
            // The menu hides first, which clears the input context before the pop-up handles the
            // cancel or the save.
            Hide();
            TitleScrn.changeLanguagePopUp.OnClickCancel();
        }

        private void OnClickButton1()
        {
            Hide();
            TitleScrn.changeLanguagePopUp.Save();
        }
        #endregion
    }
}
