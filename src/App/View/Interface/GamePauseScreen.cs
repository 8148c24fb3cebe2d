/*
 * Runs the in-game pause menu. Showing it freezes game time, points menu input at the pause menu
 * and writes the translated "options" header into both the label and its shadow label. Hiding
 * restores time scale 1, clears the menu context and resets the paused and menu-pressed flags.
 * ShowOptions and HideOptions move input between the pause menu and the options menu, and an
 * Update hooked into the frame loop during child initialisation resumes play on Escape or a device
 * menu press. The static LocalizeTitles fills in translated control captions under any given
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.View.Screens;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Touch;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.View.Menu;
using Assets.Scripts.View.Windows;
using InControl;
using Assets.Scripts.Core.Localization;
using UnityEngine;

namespace App.View.Interface
{
    public class GamePauseScreen : ScreenComponent
    {
        public GamePauseScreenMenu gamePauseMenu = new GamePauseScreenMenu();

        public MenuContext optionsMenu = new GamePauseOptionsMenu();

        public MenuContext controlsMenu = new GamePauseControlsMenu();

        public GamePauseQuitPopUp quitPopUp = new GamePauseQuitPopUp();

        private GameObject optionBg = null;

        /// <summary>
        /// Not built here: it is taken from the title screen's controls menu, and this screen only
        /// shows and hides it next to its own menus.
        /// </summary>
        private MenuContext _controlsMenuHelp;

        private GameObject assetRoot;

        private InfoSignsController infoSignController;

        public GamePauseScreen()
            : base(string.Empty, 60)
        {
        }

        public override void PreInit()
        {
            SetBundlPrefab("screen", "GamePauseScreen");
        }

        protected override void InitChilds()
        {
            // The background container is forced active because OnShow writes header text into its
            // Label and LabelShadow children.
            optionBg = GOManager.GetChildByName(_clip, "BgContainer");
            optionBg.SetActive(true);
            // Read from Gui.TitleScrn, so the title screen must already be initialised when this
            // runs.
            _controlsMenuHelp = Gui.TitleScrn.controlsMenu;
            gamePauseMenu.Init(50);
            // A first entry is selected right after Init, so the pause menu has a selection before
            // it is ever shown.
            gamePauseMenu.SelectFirstActive();
            gamePauseMenu.SetParentScreen(this);
            optionsMenu.Init(48);
            controlsMenu.Init(49);
            infoSignController = new InfoSignsController(true, true, false);
            infoSignController.Init(80);
            infoSignController.SetParent(_clip);
            quitPopUp.Init(0);
            assetRoot = GameObject.Find("AssetRoot");
            // Update is registered here and checks IsShow itself, so its key handling only acts
            // while the pause screen is visible.
            FrameCreator.AddNormal(Update);
        }

        /// <summary>
        /// Gathers the children of the Physical, Virtual and Touch containers and gives each
        /// recognised name an upper-cased translated caption. Paired names such as TitleF and
        /// TitleRB get the same text, so the keyboard and gamepad captions share one translation
        /// key. The Label names carry the touch gesture hints. Children with any other name are
        /// wrapped but their text is left as it was.
        /// </summary>
        internal static void LocalizeTitles(GameObject parent)
        {
            GameObject physical = GOManager.GetChildByName(parent, "Physical");
            List<GameObject> listOfPhysicalParts = GOManager.GetAllChilds(physical);

            GameObject virt = GOManager.GetChildByName(parent, "Virtual");
            List<GameObject> listOfVirtualParts = GOManager.GetAllChilds(virt);

            GameObject touch = GOManager.GetChildByName(parent, "Touch");
            List<GameObject> listOfTouchParts = GOManager.GetAllChilds(touch);

            // Union drops repeated objects, so a child that appears in two containers is
            // translated only once.
            IEnumerable<GameObject> union = listOfPhysicalParts.Union(listOfVirtualParts).Union(listOfTouchParts);

            foreach (GameObject child in union)
            {
                TKText text = new TKText(child);
                switch (child.gameObject.name)
                {
                    case "TitleF":
                    case "TitleRB":
                        text.SetText(Lang.Transl("Use item").ToUpper());
                        break;
                    case "TitleE":
                    case "TitleX":
                        text.SetText(Lang.Transl("Kill").ToUpper());
                        break;
                    case "TitleR":
                    case "TitleB":
                        text.SetText(Lang.Transl("Pick Body").ToUpper());
                        break;
                    case "TitleCtrl":
                    case "TitleLT":
                        text.SetText(Lang.Transl("Listen").ToUpper());
                        break;
                    case "TitleShift":
                    case "TitleRT":
                        text.SetText(Lang.Transl("Sprint").ToUpper());
                        break;
                    case "TitleWasd":
                    case "TitleLS":
                        text.SetText(Lang.Transl("Move").ToUpper());
                        break;
                    case "TitleSpace":
                    case "TitleY":
                        text.SetText(Lang.Transl("Use trap").ToUpper());
                        break;
                    case "TitleQ":
                    case "TitleA":
                        text.SetText(Lang.Transl("Dance").ToUpper());
                        break;
                    
                    case "MoveLabel":
                        text.SetText(Lang.Transl("tap to move").ToUpper());
                        break;
                    case "SprintLabel":
                        text.SetText(Lang.Transl("double tap to sprint").ToUpper());
                        break;
                    case "PickBodyLabel":
                        text.SetText(Lang.Transl("swipe up/down to pick/put body").ToUpper());
                        break;
                    case "KillLabel":
                        text.SetText(Lang.Transl("swipe left/right to kill").ToUpper());
                        break;
                    case "DanceLabel":
                        text.SetText(Lang.Transl("hold to dance").ToUpper());
                        break;
                }
            }
        }

        protected override void DestructChilds()
        {
        }

        public override void OnCompleteShow()
        {
            base.OnCompleteShow();
        }

        protected override void OnShow()
        {
            _controlsMenuHelp.Show();
            gamePauseMenu.Show();
            MenuInputManager.Instance.SetMenuContext(gamePauseMenu);
            
            // A time scale of zero stops scaled game time for as long as the menu is open; OnHide
            // sets it back to 1.
            Time.timeScale = 0;
            
            string name = Lang.Transl("options").ToUpper();
            var labelGO = GOManager.GetChildByName(optionBg, "Label");
            tk2dTextMesh headerText = labelGO.GetComponent<tk2dTextMesh>();            
            headerText.text = name;
            headerText.Commit();
            // The info signs are shown only when touch mobile mode is off.
            if(!TouchController.TouchMobileMode)
             infoSignController.Show();
            var shadowLabelGO = GOManager.GetChildByName(optionBg, "LabelShadow");
            tk2dTextMesh headerShodowText = shadowLabelGO.GetComponent<tk2dTextMesh>();            
            headerShodowText.text = name;
            headerShodowText.Commit();
        }

        protected override void OnHide()
        {
            _controlsMenuHelp.Hide();
            // AssetRoot is moved back to x 0 every time the pause screen hides.
            GOManager.SetX(assetRoot, 0);
            gamePauseMenu.Hide();
            MenuInputManager.Instance.SetMenuContext(null);
            Time.timeScale = 1;
            GameController.Instance.Paused = false;
            KillerTouchGui.MenuPressed = false;
        }

        public void ShowOptions()
        {
            // Reaches the pause menu through the global Gui.GamePauseScrn instead of this
            // instance, so it assumes this screen is that instance.
            Gui.GamePauseScrn.gamePauseMenu.Hide();
            _controlsMenuHelp.Hide();
            optionsMenu.Show();
            optionsMenu.SelectFirstActive();
            MenuInputManager.Instance.SetMenuContext(optionsMenu);
        }

        public void HideOptions()
        {
            _controlsMenuHelp.Show();
            optionsMenu.Hide();
            // Buttons are deselected on leaving, so the next ShowOptions starts from
            // SelectFirstActive with no stale highlight.
            optionsMenu.DeselectButtons();
            MenuInputManager.Instance.SetMenuContext(gamePauseMenu);
        }

        public void ShowControls()
        {
        }

        public void HideControls()
        {
        }

        /// <summary>
        /// Hides through the global pause screen instance, then clears the same paused and
        /// menu-pressed flags that OnHide resets.
        /// </summary>
        public void Continue()
        {
            Gui.GamePauseScrn.Hide();
            GameController.Instance.Paused = false;
            KillerTouchGui.MenuPressed = false;
        }

        void Update()
        {
            // Escape or a device's menu button resumes the game; the pause check skips this frame,
            // so the same key does not pause again.
            if (IsShow() && (Input.GetKeyDown(KeyCode.Escape) || InputManager.ActiveDevice.MenuWasPressed))
            {
                GameController.Instance.IgnorePauseCheck = true;
                Continue();
            }
        }

        /// <summary>
        /// Passes the call to the sign controller, which plays the animation for the current
        /// input's info sign.
        /// </summary>
        public void PlayCurrentInputSignAnimation()
        {
            infoSignController.UpdatePlayAnimation();
        }
    }
}
