/*
 * Builds the title screen and owns its title, options, video and audio, controls, languages,
 * credits, achievements and cutscene menus, plus four pop-ups, all created as fields and
 * initialised in InitChilds. TouchController.TouchMobileMode is read on each call to choose
 * whether the desktop or the mobile variant of a menu is shown, hidden or given to
 * MenuInputManager as the input context. InitChilds resolves children of _clip, so the prefab
 * named in PreInit has to be loaded first. OnShow displays the title menu for the current mode and
 * OnCompleteShow routes input to it. ShowOptions and HideOptions move the input context between
 * the title menu and the options menu.
 */
using App.View.Screens;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Touch;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.View.Menu;
using Assets.Scripts.View.Windows;
using System;
using UnityEngine;

namespace App.View.Interface {

    public class TitleScreen : ScreenComponent {


        private GameObject optionBg;
        private GameObject optionBgMobile;
        public GameObject contentContainer;
        private InfoSignsController infoSignController;

        /// <summary>
        /// Each menu field exists as soon as the screen is constructed but is only usable after
        /// InitChilds calls its Init. Desktop and mobile variants sit side by side, and the mode
        /// flag picks which one is used.
        /// </summary>
        public MenuContext titleScreenMenu = new TitleScreenMenu();
        public MenuContext titleScreenMobileMenu = new TitleScreenMobileMenu();
        public MenuContext optionsMenu = new OptionsMenu();
        public MenuContext optionsMenuMobile = new OptionsMenuMobile();
        public MenuContext videoAudioOptionsMenu = new VideoAndAudioMenu();
        public MenuContext videoAudioOptionsMenuMobile = new VideoAndAudioMenuMobile();
        public MenuContext controlsMenu = new ControlsMenu();
        public MenuContext controlsMenuMobile = new ControlsMenuMobile();
        public MenuContext creditsMenu = new CreditsMenu();
        public MenuContext achievementsMenu = new AchievementsMenu();
        public MenuContext cutsceneMenu = new CutscenesMenu();
        public LanguagesMenu languagesMenu = new LanguagesMenu();
        public LanguagesMobileMenu languagesMobileMenu = new LanguagesMobileMenu();
        public MenuContext googlePlayMenu = new GooglePlayMenu();

        public RewriteSaveGamePopUp rewriteSaveGamePopUp = new RewriteSaveGamePopUp();
        public TitleScreenQuitPopUp quitPopUp = new TitleScreenQuitPopUp();
        public TwitchConfigPopUp twitchConfigPopup = new TwitchConfigPopUp();
        public ChangeLanguagePopUp changeLanguagePopUp = new ChangeLanguagePopUp();

        public TitleScreen() : base(string.Empty,200) 
        {

        }

        public override void PreInit()
        {
            SetBundlPrefab("screen", "TitleScreen");
        }

        protected override void InitChilds()
        {
            // Both option backgrounds are looked up in either mode. ShowOptions and HideOptions
            // then pick one of them by TouchMobileMode.
            optionBg = GOManager.GetChildByName(_clip, "BgContainer");
            optionBgMobile = GOManager.GetChildByName(_clip, "BgContainerMobile");
            contentContainer = GOManager.GetChildByName(_clip, "Content");

            titleScreenMenu.Init(100);
            titleScreenMobileMenu.Init(300);

            // Both title menus are initialised first. Then the one that does not match the current
            // mode gets DisableMenuForMobile: in touch mode the desktop menu is disabled,
            // otherwise the mobile menu is.
            if (TouchController.TouchMobileMode)
            {
                titleScreenMenu.DisableMenuForMobile();
            }
            else
            {
                titleScreenMobileMenu.DisableMenuForMobile();
            }

            // The info signs are parented to the screen's _clip and are shown in OnShow only
            // outside touch mode.
            infoSignController = new InfoSignsController(true, true, false);
            infoSignController.Init(80);
            infoSignController.SetParent(this._clip);

            // MenuInputManager is initialised here, before the remaining menus. OnCompleteShow,
            // ShowOptions and HideOptions later set its context.
            MenuInputManager.Instance.Init();

            optionsMenu.Init(90);
            optionsMenuMobile.Init(90);
            googlePlayMenu.Init(90);
            videoAudioOptionsMenu.Init(80);
            videoAudioOptionsMenuMobile.Init(80);
            languagesMenu.Init(80);
            languagesMobileMenu.Init(80);
            controlsMenu.Init(60);
            controlsMenuMobile.Init(60);
            creditsMenu.Init(80);
            achievementsMenu.Init(80);
            cutsceneMenu.Init(80);

            rewriteSaveGamePopUp.Init();
            quitPopUp.Init();
            twitchConfigPopup.Init();
            changeLanguagePopUp.Init();
        }

        protected override void DestructChilds()
        {

        }
        public override void OnCompleteShow()
        {
            // Input is routed to the title menu only here, after the base show step. OnShow makes
            // the menu visible but does not change the input context.
            base.OnCompleteShow();
            if (!TouchController.TouchMobileMode)
            {
                MenuInputManager.Instance.SetMenuContext(this.titleScreenMenu);
            }
            else
            {
                MenuInputManager.Instance.SetMenuContext(this.titleScreenMobileMenu);
            }

        }
        protected override void OnShow()
        {
            // Selecting the first active entry right after Show gives the menu a selected button
            // from the start.
            if (!TouchController.TouchMobileMode)
            {
                this.titleScreenMenu.Show();
                this.titleScreenMenu.SelectFirstActive();
            }
            else
            {
                this.titleScreenMobileMenu.Show();
                this.titleScreenMobileMenu.SelectFirstActive();
            }

            if (!TouchController.TouchMobileMode)
            {
                this.infoSignController.Show();
            }
        }

        protected override void OnHide()
        {
            if (!TouchController.TouchMobileMode)
            {
                this.titleScreenMenu.Hide();
            }
            else
            {
                this.titleScreenMobileMenu.Hide();
            }
            // titleScreenMenu.Hide runs again after the branch, so the desktop title menu ends up
            // hidden in either mode.
            this.titleScreenMenu.Hide();
        }

        /// <summary>
        /// Shows the background and options menu for the current mode, makes that menu the input
        /// context, and writes the translated, upper-cased "options" heading into both the Label
        /// and LabelShadow meshes so the text and its shadow match. Only the desktop path selects a
        /// first entry.
        /// </summary>
        public void ShowOptions()
        {
            if (!TouchController.TouchMobileMode)
            {
                optionBg.SetActive(true);
                this.optionsMenu.Show();
                this.optionsMenu.SelectFirstActive();
                MenuInputManager.Instance.SetMenuContext(this.optionsMenu);
                string t = Lang.Transl("options").ToUpper();

                tk2dTextMesh bgText = GOManager.GetChildByName(optionBg, "Label").GetComponent<tk2dTextMesh>();
                bgText.text = t;
                // Commit rebuilds the tk2d text mesh. Without it the label would keep showing its
                // previous text.
                bgText.Commit();

                tk2dTextMesh bgTextShadow = GOManager.GetChildByName(optionBg, "LabelShadow").GetComponent<tk2dTextMesh>();
                bgTextShadow.text = t;
                bgTextShadow.Commit();
            }
            else
            {
                optionBgMobile.SetActive(true);
                this.optionsMenuMobile.Show();
                MenuInputManager.Instance.SetMenuContext(this.optionsMenuMobile);
                string t = Lang.Transl("options").ToUpper();

                tk2dTextMesh bgText = GOManager.GetChildByName(optionBgMobile, "Label").GetComponent<tk2dTextMesh>();
                bgText.text = t;
                bgText.Commit();

                tk2dTextMesh bgTextShadow = GOManager.GetChildByName(optionBgMobile, "LabelShadow").GetComponent<tk2dTextMesh>();
                bgTextShadow.text = t;
                bgTextShadow.Commit();
            }



        }

        /// <summary>
        /// Reverses ShowOptions for the current mode, clears the options menu's selection, and
        /// hands input back to the matching title menu.
        /// </summary>
        public void HideOptions()
        {
            if (!TouchController.TouchMobileMode)
            {
                optionBg.SetActive(false);
                this.optionsMenu.Hide();
                this.optionsMenu.DeselectButtons();
                MenuInputManager.Instance.SetMenuContext(this.titleScreenMenu);
            }
            else
            {
                optionBgMobile.SetActive(false);
                this.optionsMenuMobile.Hide();
                this.optionsMenuMobile.DeselectButtons();
                MenuInputManager.Instance.SetMenuContext(this.titleScreenMobileMenu);
            }
        }

        public void PlayCurrentInputSignAnimation()
        {

        }

        internal void PlatformCorection()
        {
            // Activates the MenuRoom child of _clip when one exists. If it is missing, the null
            // check skips it.
            GameObject menuRoom = GOManager.GetChildByName(this._clip, "MenuRoom");
            if (menuRoom != null)
            {
                menuRoom.SetActive(true);
            }
        }
    }
}
