/*
 * Mobile language menu with ten language buttons and a back button, all using the press animation
 * of the other mobile menus. A tap shrinks the pressed button and restores it after 0.1 s. Only
 * then does it hide the menu, show the change-language popup and store a save closure. SaveAction
 * and ResetSaveAction run or discard that closure, which writes and persists the language, sets
 * the loader to open the board screen and clears both input contexts. Back returns to
 * optionsMenuMobile after the same animation.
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
    using Assets.Scripts.Core.Localization;

    using Holoville.HOTween;

    using UnityEngine;

    #endregion

    /// <summary>
    ///     Класс меню Languages меню
    /// </summary>
    public class LanguagesMobileMenu : MenuContext
    {
        /// <summary>
        /// Pending language change, set only in the tween completion callback of SelectLanguage; it
        /// is null until a choice is made or after ResetSaveAction.
        /// </summary>
        private Action saveAction;
        public LanguagesMobileMenu()
        {
        }

        public override void PreInit()
        {
            SetBundlPrefab("menu", "LanguagesMobileMenu");
        }

        #region Init

        /// <summary>
        ///     Создание контекста
        /// </summary>
        protected override void OnShow()
        {
            // Buttons are created on the first show only; a repeat call would add a second set to
            // _menuButtons.
            if (!buttonsCreated)
            {
                CreateButtons();
            }

            MenuInputManager.Instance.SetMenuContext(this);

            UpdateMenu(false);
            // Submenu selection is cleared after the refresh, so the menu opens with nothing
            // highlighted.
            DeselectButtons();

            return;
        }

        /// <summary>
        ///     Создание кнопок сабменю
        /// </summary>
        protected override void CreateButtons()
        {
            InitMenuName("language");
            // The second argument is this button's index in _menuButtonsGO and has to match it,
            // because SelectLanguage animates the object at that index. For example, the ru button
            // passes 1 and animates _menuButtonsGO[1].
            var languageEn = new GestureButton(_menuButtonsGO[0], () => { SelectLanguage("en",0); });
            languageEn.SetLabel(Lang.Transl("en").ToUpper());
            languageEn.SetLabelColors(GuiTextUltraGreen, GuiTextBlue);
            languageEn.SetActiveLabelColors(GuiTextUltraGreen, GuiTextBlue);
            _menuButtons.Add(languageEn);

            var languageRu = new GestureButton(_menuButtonsGO[1], () => { SelectLanguage("ru",1); });
            languageRu.SetLabel(Lang.Transl("ru").ToUpper());
            languageRu.SetLabelColors(GuiTextUltraGreen, GuiTextBlue);
            languageRu.SetActiveLabelColors(GuiTextUltraGreen, GuiTextBlue);
            _menuButtons.Add(languageRu);

            var languageDe = new GestureButton(_menuButtonsGO[2], () => { SelectLanguage("de",2); });
            languageDe.SetLabel(Lang.Transl("de").ToUpper());
            languageDe.SetLabelColors(GuiTextUltraGreen, GuiTextBlue);
            languageDe.SetActiveLabelColors(GuiTextUltraGreen, GuiTextBlue);
            _menuButtons.Add(languageDe);

            var languageRo = new GestureButton(_menuButtonsGO[3], () => { SelectLanguage("ro",3); });
            languageRo.SetLabel(Lang.Transl("ro").ToUpper());
            languageRo.SetLabelColors(GuiTextUltraGreen, GuiTextBlue);
            languageRo.SetActiveLabelColors(GuiTextUltraGreen, GuiTextBlue);
            _menuButtons.Add(languageRo);

            var languageEs = new GestureButton(_menuButtonsGO[4], () => { SelectLanguage("es",4); });
            languageEs.SetLabel(Lang.Transl("es").ToUpper());
            languageEs.SetLabelColors(GuiTextUltraGreen, GuiTextBlue);
            languageEs.SetActiveLabelColors(GuiTextUltraGreen, GuiTextBlue);
            _menuButtons.Add(languageEs);

            var languageFr = new GestureButton(_menuButtonsGO[5], () => { SelectLanguage("fr",5); });
            languageFr.SetLabel(Lang.Transl("fr").ToUpper());
            languageFr.SetLabelColors(GuiTextUltraGreen, GuiTextBlue);
            languageFr.SetActiveLabelColors(GuiTextUltraGreen, GuiTextBlue);
            _menuButtons.Add(languageFr);

            var languageUa = new GestureButton(_menuButtonsGO[6], () => { SelectLanguage("ua",6); });
            languageUa.SetLabel(Lang.Transl("ua").ToUpper());
            languageUa.SetLabelColors(GuiTextUltraGreen, GuiTextBlue);
            languageUa.SetActiveLabelColors(GuiTextUltraGreen, GuiTextBlue);
            _menuButtons.Add(languageUa);

            var languageJp = new GestureButton(_menuButtonsGO[7], () => { SelectLanguage("jp",7); });
            languageJp.SetLabel(Lang.Transl("jp").ToUpper());
            languageJp.SetLabelColors(GuiTextUltraGreen, GuiTextBlue);
            languageJp.SetActiveLabelColors(GuiTextUltraGreen, GuiTextBlue);
            _menuButtons.Add(languageJp);

            // The stored code and the label key differ here: ptbr is saved while the label
            // translates Pt-Br, and the same holds for smch and Zh-Cn below.
            var languageBR = new GestureButton(_menuButtonsGO[8], () => { SelectLanguage("ptbr", 8); });
            languageBR.SetLabel(Lang.Transl("Pt-Br").ToUpper());
            languageBR.SetLabelColors(GuiTextUltraGreen, GuiTextBlue);
            languageBR.SetActiveLabelColors(GuiTextUltraGreen, GuiTextBlue);
            _menuButtons.Add(languageBR);
            
            var languageCH = new GestureButton(_menuButtonsGO[9], () => { SelectLanguage("smch",9); });
            languageCH.SetLabel(Lang.Transl("Zh-Cn").ToUpper());
            languageCH.SetLabelColors(GuiTextUltraGreen, GuiTextBlue);
            languageCH.SetActiveLabelColors(GuiTextUltraGreen, GuiTextBlue);
            _menuButtons.Add(languageCH);

            // Back is the eleventh object, at index 10, which OnClickBack animates by the same
            // fixed index.
            var backButton = new GestureButton(_menuButtonsGO[10], OnClickBack);
            backButton.SetLabel(Lang.Transl("Back").ToUpper());
            backButton.SetLabelColors(GuiTextUltraGreen, GuiTextBlue);
            backButton.SetActiveLabelColors(GuiTextUltraGreen, GuiTextBlue);
            _menuButtons.Add(backButton);
            _backButton = backButton;

            buttonsCreated = true;
        }

        #endregion

        #region Handler

        private void OnClickBack()
        {
            // A zero-length tween sets the scale to 0.95 at once. The second tween waits 0.1 s,
            // restores scale 1, and then hides the menu and shows optionsMenuMobile.
            HOTween.To(_menuButtonsGO[10].transform, 0f, new TweenParms().Prop("localScale",
                new Vector3(0.95f, 0.95f, 0.95f)).Ease(EaseType.Linear));
            HOTween.To(_menuButtonsGO[10].transform, 0f, new TweenParms().Prop("localScale", Vector3.one)
                .Delay(0.1f)
                .Ease(EaseType.Linear)
                .OnComplete(
                    () =>
                    {
                        Hide();
                        TitleScrn.optionsMenuMobile.Show();
                    }));
        }


        #endregion

        #region Additional function

        private void DeselectButtons()
        {
            // Forwards deselection to every submenu in _submenuList; an empty list does nothing.
            _submenuList.ForEach(e => e.DeselectButtons());
        }

        #endregion

        #region Place your util function here

        private void SelectLanguage( string lang, int buttonIndex)
        {
            // For example, tapping de calls SelectLanguage("de", 2), which shrinks
            // _menuButtonsGO[2] to 0.95 and, after 0.1 s, restores it and opens the popup.
            HOTween.To(_menuButtonsGO[buttonIndex].transform, 0f, new TweenParms().Prop("localScale",
                new Vector3(0.95f, 0.95f, 0.95f)).Ease(EaseType.Linear));
            HOTween.To(_menuButtonsGO[buttonIndex].transform, 0f, new TweenParms().Prop("localScale", Vector3.one)
                .Delay(0.1f)
                .Ease(EaseType.Linear)
                .OnComplete(
                    () =>
                    {
                        Hide();

                        TitleScrn.changeLanguagePopUp.Show();
                        // Until this callback runs, about 0.1 s after the tap, saveAction still
                        // holds its earlier value. The new choice becomes the pending one only
                        // once the popup is up.
                        saveAction = () =>
                        {
                            // lang is captured as passed in, so the saved value is the code, such
                            // as ptbr or smch, not the label text.
                            GameOptionsController.Instance.Language = lang;
                            GameOptionsController.Instance.UpdateGameOptions();
                            AppLoaderMainMenu.appLoaderAction = AppLoaderMainMenu.AppLoaderAction.OpenBoardScreen;
                            MenuInputManager.Instance.SetSubmenuContext(null);
                            MenuInputManager.Instance.SetMenuContext(null);
                        };
                    })); 
           
            return;
        }

        public void SaveAction()
        {
            // Does nothing when no choice is pending.
            if (saveAction != null)
                saveAction();
        }
        
        public void ResetSaveAction()
        {
            // Drops the pending choice, so a later SaveAction changes nothing.
            saveAction = null;
        }

        #endregion
    }
}
