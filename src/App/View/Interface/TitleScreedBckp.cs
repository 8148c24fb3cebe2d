/*
 * Builds a title menu from a row of Button0 to Button6 objects under MainMenu/Buttons, placing
 * them side by side and shifting the row to centre it. Child initialisation collects the seven
 * buttons and measures the spacing from the first two. OnShow wraps the first four in labelled
 * GestureButtons and lays out the row, and OnHide destroys those wrappers. Only New game hides the
 * screen; the other click handlers just log or do nothing. OnHide destructs the wrappers without
 * null checks, so it relies on OnShow having run first.
 */
using App.Core.ButtonsManager;

namespace App.View.Interface
{
    using System;
    using Assets.Scripts.Core.GameObjectManager;
    using Assets.Scripts.Core.Localization;
    using UnityEngine;
    using View;
    using View.Screens;

    public class TitleScreedBckp : ScreenComponent
    {
        #region MenuButtons

        private int _menuButtonWidth;
        private GameObject _buttonsContainer;
        private GestureButton _menuButton0;
        private GestureButton _menuButton1;
        private GestureButton _menuButton2;
        private GestureButton _menuButton3;
        /// <summary>
        /// Sets how many ButtonN children are looked up and laid out; InitChilds and UpdateMenu
        /// both index up to this count.
        /// </summary>
        private int _menuButtonsCount = 7;

        #endregion

        #region props
        
        private System.Collections.Generic.List<GameObject> _menuButtons = new System.Collections.Generic.List<GameObject>();

        

        #endregion

        public TitleScreedBckp() : base(string.Empty, 0)
        {
        }

        public override void PreInit()
        {
            Debug.Log("MainInterface::PreInit");
            SetBundlPrefab("gui", "TitleScreen");
        }

        protected override void InitChilds()
        {
            Debug.Log("MainInterface::InitChilds");
            GameObject mainMenuGO = GOManager.GetChildByName(_clip, "MainMenu");

            // The list is rebuilt here instead of appended to, so initialising again does not add
            // duplicates.
            _menuButtons = new System.Collections.Generic.List<GameObject>();
            _buttonsContainer = GOManager.GetChildByName(mainMenuGO, "Buttons");

            for (int i = 0; i < _menuButtonsCount; i++)
            {
                _menuButtons.Add(GOManager.GetChildByName(_buttonsContainer, "Button" + i));
            }

            if (_menuButtons.Count > 1)
            {
                // The step width is the x distance between Button0 and Button1, rounded up, so for
                // example a gap of 99.2 becomes 100.
                _menuButtonWidth = Mathf.CeilToInt(GOManager.Distance(_menuButtons[0], _menuButtons[1]).x);
            }
        }

        protected override void DestructChilds()
        {
            Debug.Log("MainInterface::DestructChilds");
            // Lays the row out once more before the list is cleared and released.
            UpdateMenu(true);
            _menuButtons.Clear();
            _menuButtons = null;
            _buttonsContainer = null;
        }

        public override void OnCompleteShow()
        {
            Debug.Log("MainInterface::OnCompleteShow");
            base.OnCompleteShow();
        }

        protected override void OnShow()
        {
            Debug.Log("MainInterface::OnShow");
            UpdateButtonsCount();

            // Wrappers are created on every show and destroyed in OnHide, so each show gets fresh
            // click bindings.
            _menuButton0 = new GestureButton(_menuButtons[0], OnClickContinue);
            _menuButton0.SetLabel(Lang.Transl("Continue").ToUpper());
            _menuButton0.SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
            _menuButton1 = new GestureButton(_menuButtons[1], OnClickStart);
            _menuButton1.SetLabel(Lang.Transl("New game").ToUpper());
            _menuButton1.SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
            _menuButton2 = new GestureButton(_menuButtons[2], OnClickOptions);
            _menuButton2.SetLabel(Lang.Transl("Options").ToUpper());
            _menuButton2.SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
            _menuButton3 = new GestureButton(_menuButtons[3], OnClickQuit);
            _menuButton3.SetLabel(Lang.Transl("Quit").ToUpper());
            _menuButton3.SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);

            UpdateMenu();
        }

        private void UpdateMenu(bool showAll = false)
        {
            Debug.Log("MainInterface::UpdateMenu");
            System.Collections.Generic.List<bool> buttons = new System.Collections.Generic.List<bool>();
            // Every flag is set true here, so all seven buttons end up active and in sequence.
            for (int i = 0; i < _menuButtonsCount; i++)
            {
                buttons.Add(true);
            }

            int j = 0;
            // j counts the active buttons placed so far and gives each one its slot. With a width
            // of 100, the buttons land at x 0, 100 and so on up to 600, and j ends at 7.
            for (int i = 0; i < _menuButtonsCount; i++)
            {
                GOManager.SetActive(_menuButtons[i], buttons[i]);
                GOManager.SetX(_menuButtons[i], j * _menuButtonWidth);
                j = (buttons[i]) ? j + 1 : j;
            }

            // Shifts the container left by half the row width: 7 * 100 / 2 = 350, rounded up, puts
            // the container at x -350.
            GOManager.SetX(_buttonsContainer, -Mathf.CeilToInt(j * _menuButtonWidth / 2f));
        }

        private void UpdateButtonsCount()
        {
        }

        private void UpdateRightPanel()
        {
        }

        protected override void OnHide()
        {
            Debug.Log("MainInterface::OnHide");
            _menuButton0.Destruct();
            _menuButton0 = null;
            _menuButton1.Destruct();
            _menuButton1 = null;
            _menuButton2.Destruct();
            _menuButton2 = null;
            _menuButton3.Destruct();
            _menuButton3 = null;
        }

        private void OnClickOptions()
        {
            Debug.Log("clic 3");
        }

        private void OnClickSettings()
        {
        }

        private void OnClickArmor()
        {
        }

        private void OnClickQuit()
        {
        }

        private void OnClickFriends()
        {
        }

        private void OnClickLetters(object obj = null)
        {
        }

        private void OnClickStart()
        {
            // Starting a new game only hides this screen; nothing else happens here.
            Hide();
        }

        private void OnClickNextMission()
        {
        }

        private void ClickBossInvite(object obj = null)
        {
        }

        private void OnClickContinue()
        {
            Debug.Log("clic 2");
        }

        private void ClickBossCombat()
        {
        }

        private void OnClickQuests()
        {
        }

        private void OnClickTable1()
        {
        }

        private void OnClickTable2()
        {
        }

        private void OnClickTable3()
        {
        }

        private void OnClickTable4()
        {
        }

        private void LaunchDynamicEmmiter()
        {
        }
    }
}
