/*
 * Language selection menu for the non-mobile options screen, with eight language buttons and a
 * back button. Choosing a language hides the menu, shows the change-language popup and stores a
 * save closure instead of applying the choice at once. SaveAction later runs that closure, and
 * ResetSaveAction discards it. The closure writes and persists the language, sets the loader to
 * open the board screen and clears both input contexts, but loads no scene itself. Back returns to
 * optionsMenu at once, with no press animation.
 */
namespace Assets.Scripts.View.Menu
{
    #region

    using System;

    using App.Core;
    using App.Core.ButtonsManager;
    using App.View;
    using static App.View.Gui;
    using App.View.Interface;

    using Assets.Scripts.Controllers.Engine;
    using Assets.Scripts.Controllers.Game;
    using Assets.Scripts.Controllers.Touch;
    using Assets.Scripts.Core.Localization;

    using UnityEngine;
    using Application = UnityEngine.Application;

    #endregion

    /// <summary>
    ///     Класс меню выбора языка
    /// </summary>
    public class LanguagesMenu : MenuContext
    {
        /// <summary>
        /// Pending language change captured by SelectLanguage; it is null when nothing is pending
        /// or after ResetSaveAction.
        /// </summary>
        private Action saveAction;
        public LanguagesMenu()
        {
        }

        public override void PreInit()
        {
            SetBundlPrefab("menu", "LanguagesMenu");
        }

        #region Init

        /// <summary>
        ///     Создание контекста
        /// </summary>
        protected override void OnShow()
        {
            Debug.Log("LanguagesMenu::OnShow");
            if (!buttonsCreated)
            {
                CreateButtons();
            }

            MenuInputManager.Instance.SetMenuContext(this);
            // A first button is preselected only outside touch mobile mode; in touch mode nothing
            // starts highlighted.
            if (!TouchController.TouchMobileMode)
            {
                SelectFirstActive();
            }

            UpdateMenu( false);

            return;
        }

        /// <summary>
        ///     Создание кнопок сабменю
        /// </summary>
        protected override void CreateButtons()
        {
            // Each lambda passes its own language code, and the label is the translation of that
            // same code; the back button sits last, at index 8 of _menuButtonsGO.
            var languageEn = new GestureButton(_menuButtonsGO[0], () => { SelectLanguage("en"); });
            languageEn.SetLabel(Lang.Transl("en").ToUpper());
            languageEn.SetLabelColors(GuiTextGreen, GuiTextBlue);
            _menuButtons.Add(languageEn);

            var languageRu = new GestureButton(_menuButtonsGO[1], () => { SelectLanguage("ru"); });
            languageRu.SetLabel(Lang.Transl("ru").ToUpper());
            languageRu.SetLabelColors(GuiTextGreen, GuiTextBlue);
            _menuButtons.Add(languageRu);

            var languageDe = new GestureButton(_menuButtonsGO[2], () => { SelectLanguage("de"); });
            languageDe.SetLabel(Lang.Transl("de").ToUpper());
            languageDe.SetLabelColors(GuiTextGreen, GuiTextBlue);
            _menuButtons.Add(languageDe);

            var languageRo = new GestureButton(_menuButtonsGO[3], () => { SelectLanguage("ro"); });
            languageRo.SetLabel(Lang.Transl("ro").ToUpper());
            languageRo.SetLabelColors(GuiTextGreen, GuiTextBlue);
            _menuButtons.Add(languageRo);

            var languageEs = new GestureButton(_menuButtonsGO[4], () => { SelectLanguage("es"); });
            languageEs.SetLabel(Lang.Transl("es").ToUpper());
            languageEs.SetLabelColors(GuiTextGreen, GuiTextBlue);
            _menuButtons.Add(languageEs);

            var languageFr = new GestureButton(_menuButtonsGO[5], () => { SelectLanguage("fr"); });
            languageFr.SetLabel(Lang.Transl("fr").ToUpper());
            languageFr.SetLabelColors(GuiTextGreen, GuiTextBlue);
            _menuButtons.Add(languageFr);

            var languageUa = new GestureButton(_menuButtonsGO[6], () => { SelectLanguage("ua"); });
            languageUa.SetLabel(Lang.Transl("ua").ToUpper());
            languageUa.SetLabelColors(GuiTextGreen, GuiTextBlue);
            _menuButtons.Add(languageUa);

            var languageJp = new GestureButton(_menuButtonsGO[7], () => { SelectLanguage("jp"); });
            languageJp.SetLabel(Lang.Transl("jp").ToUpper());
            languageJp.SetLabelColors(GuiTextGreen, GuiTextBlue);
            _menuButtons.Add(languageJp);

            var backButton = new GestureButton(_menuButtonsGO[8], OnClickBack);
            backButton.SetLabel(Lang.Transl("Back").ToUpper());
            backButton.SetLabelColors(GuiTextGreen, GuiTextBlue);
            _menuButtons.Add(backButton);
            _backButton = backButton;

            buttonsCreated = true;
        }

        #endregion

        #region Handler

        private void OnClickBack()
        {
            Hide();
            TitleScrn.optionsMenu.Show();
        }

        #endregion

        #region Additional function

        private void DeselectButtons()
        {
            _submenuList.ForEach(e => e.DeselectButtons());
        }

        #endregion

        #region Place your util function here

        private void SelectLanguage( string lang)
        {
            // The menu is hidden before the popup is shown. The choice is not applied here, so
            // nothing changes unless SaveAction runs afterwards.
            Hide();

            TitleScrn.changeLanguagePopUp.Show();
            // The closure captures lang, and a later SelectLanguage overwrites it, so only the
            // most recent choice is saved.
            saveAction = () =>
                    {
                        GameOptionsController.Instance.Language = lang;
                        GameOptionsController.Instance.UpdateGameOptions();
                        AppLoaderMainMenu.appLoaderAction = AppLoaderMainMenu.AppLoaderAction.OpenBoardScreen;
                        MenuInputManager.Instance.SetSubmenuContext(null);
                        MenuInputManager.Instance.SetMenuContext(null);
                    };
            return;
        }
        public void SaveAction()
        {
            // Does nothing when no language has been chosen or after ResetSaveAction.
            if (saveAction != null)
                saveAction();
        }
        
        public void ResetSaveAction()
        {
            // Discards the pending choice, so a following SaveAction does nothing.
            saveAction = null;
        }

        #endregion
    }
}
