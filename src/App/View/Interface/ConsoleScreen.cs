/*
 * Shows one line of text on a screen loaded from the "screen" bundle. ShowConsole translates the
 * given key, upper-cases it into the label and shows the screen, and HideAndReturn empties the
 * label before hiding. The label is looked up under Camera/MainScreen during child initialisation,
 * so both calls need that step to have run first.
 */
using System;
using App.View.Screens;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using UnityEngine;

namespace App.View.Interface
{
    public class ConsoleScreen : ScreenComponent
    {
        private GameObject _mainPanel = null;
        private NGUITextLabel _consoleCodeLabel;

        /// <summary>
        /// Zero goes to the base as the second argument, where the error window passes 50 and the
        /// pause screen 60.
        /// </summary>
        public ConsoleScreen() : base(string.Empty, 0)
        {
            
        }
        
        public override void PreInit()
        {
            SetBundlPrefab("screen", "ConsoleScreen");
        }
        
        protected override void InitChilds()
        {
            InitMainPanel();
            InitLabel();
        }

        private void InitMainPanel()
        {
            GameObject cameraGO = GOManager.GetChildByName(_clip, "Camera");
            _mainPanel = GOManager.GetChildByName(cameraGO, "MainScreen");
        }
        
        private void InitLabel()
        {
            _consoleCodeLabel = new NGUITextLabel(GOManager.GetChildByName(_mainPanel, "ConsoleCodeLabel"));
        }

        public void ShowConsole(string consoleText)
        {
            _consoleCodeLabel.SetText(Lang.Transl(consoleText).ToUpper());
            Show();
            return;
        }

        public void HideAndReturn()
        {
            _consoleCodeLabel.SetText(string.Empty);
            Hide();
        } 
    }
}
