/*
 * Builds the cutscene replay menu: fourteen cutscene buttons and a Back button, each bound to the
 * button object at the same index in _menuButtonsGO. Every cutscene button except the first is
 * greyed out and deactivated unless its level is open in the save data. Buttons are built on the
 * first OnShow only. Each show then clears submenu selection, selects the first active button,
 * hides the title screen's options menu and registers this menu for input. A cutscene click stores
 * its choice in Cutscene.EnterPointCutscene.Cutscene and then asks GameController to play it from
 * the menu; Back returns to the options menu.
 */
using System;
using UnityEngine;
using App.View;
using App.View.Interface;
using App.Core.ButtonsManager;

namespace Assets.Scripts.View.Menu
{
    public class CutscenesMenu : MenuContext
    {
        /// <summary>
        /// Holds the fourteen cutscene buttons at the same indices as their objects in
        /// _menuButtonsGO, from 0 to 13; the Back button at index 14 is kept in _backButton
        /// instead.
        /// </summary>
        GestureButton[] _cutButtons = new GestureButton[14];

        public CutscenesMenu() : base() { }

        public override void PreInit()
        {
            // Names the asset bundle and the prefab this menu is built from.
            SetBundlPrefab("menu", "CutscenesMenu");
        }

        protected override void OnShow()
        {
            // CreateButtons sets buttonsCreated only at its end, so later shows skip it; running
            // it again would append a second set of buttons to _menuButtons.
            if (!buttonsCreated)
                CreateButtons();

            // Submenus are cleared before the first active button is picked, so only that pick
            // remains selected.
            DeselectButtons();
            // Locked buttons were already deactivated in CreateButtons by this point.
            SelectFirstActive();

            // OnClickBack shows this options menu again, so the two menus swap places.
            Gui.TitleScrn.optionsMenu.Hide();

            Controllers.Game.MenuInputManager.Instance.SetMenuContext(this);
            // Called after input is routed here, so the refresh runs with this menu as the current
            // context.
            UpdateMenu(false);
        }

        protected override void CreateButtons()
        {
            // Every entry follows the same steps: wrap the object, set an upper-cased translated
            // label, set the label colours and append to _menuButtons. Index 0 gets no lock check,
            // so the Intro cutscene is always playable, even with no save.
            _cutButtons[0] = new GestureButton(_menuButtonsGO[0], OnClickCut0, null, null);
            _cutButtons[0].SetLabel(Core.Localization.Lang.Transl("Intro").ToUpper());
            _cutButtons[0].SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
            _menuButtons.Add(_cutButtons[0]);

            _cutButtons[1] = new GestureButton(_menuButtonsGO[1], OnClickCut1, null, null);
            _cutButtons[1].SetLabel(Core.Localization.Lang.Transl("First").ToUpper());
            _cutButtons[1].SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
            _menuButtons.Add(_cutButtons[1]);
            // Button n is locked unless level n is open. With no save at all, CheckOpenLevel
            // returns false for every n from 1 to 13, leaving only Intro and Back active.
            CheckLockButton(CheckOpenLevel(1), _cutButtons[1]);

            _cutButtons[2] = new GestureButton(_menuButtonsGO[2], OnClickCut2, null, null);
            _cutButtons[2].SetLabel(Core.Localization.Lang.Transl("Bikers").ToUpper());
            _cutButtons[2].SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
            _menuButtons.Add(_cutButtons[2]);
            CheckLockButton(CheckOpenLevel(2), _cutButtons[2]);

            _cutButtons[3] = new GestureButton(_menuButtonsGO[3], OnClickCut3, null, null);
            _cutButtons[3].SetLabel(Core.Localization.Lang.Transl("Vegas").ToUpper());
            _cutButtons[3].SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
            _menuButtons.Add(_cutButtons[3]);
            CheckLockButton(CheckOpenLevel(3), _cutButtons[3]);

            _cutButtons[4] = new GestureButton(_menuButtonsGO[4], OnClickCut4, null, null);
            _cutButtons[4].SetLabel(Core.Localization.Lang.Transl("Walk").ToUpper());
            _cutButtons[4].SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
            _menuButtons.Add(_cutButtons[4]);
            CheckLockButton(CheckOpenLevel(4), _cutButtons[4]);

            _cutButtons[5] = new GestureButton(_menuButtonsGO[5], OnClickCut5, null, null);
            _cutButtons[5].SetLabel(Core.Localization.Lang.Transl("Road").ToUpper());
            _cutButtons[5].SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
            _menuButtons.Add(_cutButtons[5]);
            CheckLockButton(CheckOpenLevel(5), _cutButtons[5]);

            _cutButtons[6] = new GestureButton(_menuButtonsGO[6], OnClickCut6, null, null);
            _cutButtons[6].SetLabel(Core.Localization.Lang.Transl("Yatch").ToUpper());
            _cutButtons[6].SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
            _menuButtons.Add(_cutButtons[6]);
            CheckLockButton(CheckOpenLevel(6), _cutButtons[6]);

            _cutButtons[7] = new GestureButton(_menuButtonsGO[7], OnClickCut7, null, null);
            _cutButtons[7].SetLabel(Core.Localization.Lang.Transl("Bus").ToUpper());
            _cutButtons[7].SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
            _menuButtons.Add(_cutButtons[7]);
            CheckLockButton(CheckOpenLevel(7), _cutButtons[7]);

            _cutButtons[8] = new GestureButton(_menuButtonsGO[8], OnClickCut8, null, null);
            _cutButtons[8].SetLabel(Core.Localization.Lang.Transl("Forest").ToUpper());
            _cutButtons[8].SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
            _menuButtons.Add(_cutButtons[8]);
            CheckLockButton(CheckOpenLevel(8), _cutButtons[8]);

            _cutButtons[9] = new GestureButton(_menuButtonsGO[9], OnClickCut9, null, null);
            _cutButtons[9].SetLabel(Core.Localization.Lang.Transl("Ambulance").ToUpper());
            _cutButtons[9].SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
            _menuButtons.Add(_cutButtons[9]);
            CheckLockButton(CheckOpenLevel(9), _cutButtons[9]);

            _cutButtons[10] = new GestureButton(_menuButtonsGO[10], OnClickCut10, null, null);
            _cutButtons[10].SetLabel(Core.Localization.Lang.Transl("Halloween").ToUpper());
            _cutButtons[10].SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
            _menuButtons.Add(_cutButtons[10]);
            CheckLockButton(CheckOpenLevel(10), _cutButtons[10]);

            _cutButtons[11] = new GestureButton(_menuButtonsGO[11], OnClickCut11, null, null);
            _cutButtons[11].SetLabel(Core.Localization.Lang.Transl("Drugged").ToUpper());
            _cutButtons[11].SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
            _menuButtons.Add(_cutButtons[11]);
            CheckLockButton(CheckOpenLevel(11), _cutButtons[11]);

            _cutButtons[12] = new GestureButton(_menuButtonsGO[12], OnClickCut12, null, null);
            _cutButtons[12].SetLabel(Core.Localization.Lang.Transl("Campus").ToUpper());
            _cutButtons[12].SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
            _menuButtons.Add(_cutButtons[12]);
            CheckLockButton(CheckOpenLevel(12), _cutButtons[12]);

            _cutButtons[13] = new GestureButton(_menuButtonsGO[13], OnClickCut13, null, null);
            _cutButtons[13].SetLabel(Core.Localization.Lang.Transl("Underground").ToUpper());
            _cutButtons[13].SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
            _menuButtons.Add(_cutButtons[13]);
            CheckLockButton(CheckOpenLevel(13), _cutButtons[13]);

            // Uses object index 14, so the prefab needs at least fifteen button objects or this
            // indexing fails.
            GestureButton b = new GestureButton(_menuButtonsGO[14], OnClickBack, null, null);
            b.SetLabel(Core.Localization.Lang.Transl("Back").ToUpper());
            b.SetLabelColors(Gui.GuiTextGreen, Gui.GuiTextBlue);
            _menuButtons.Add(b);
            // Stored as the menu's back button in addition to being in _menuButtons.
            _backButton = b;

            // Set last, so the guard in OnShow only skips creation once every button exists.
            buttonsCreated = true;
        }

        void OnClickCut0()
        {
            // Each OnClickCutN pairs button N with one cutscene value. Labels are set in
            // CreateButtons and values here, so a reorder must change both places. The choice is
            // written before CutsceneFromMenu is called, so it is already in place when that call
            // runs.
            Cutscene.EnterPointCutscene.Cutscene = Cutscene.CutsceneController.CutscenesEn.Intro;
            Controllers.Game.GameController.Instance.CutsceneFromMenu();
        }
        void OnClickCut1()
        {
            Cutscene.EnterPointCutscene.Cutscene = Cutscene.CutsceneController.CutscenesEn.FirstMurder;
            Controllers.Game.GameController.Instance.CutsceneFromMenu();
        }
        void OnClickCut2()
        {
            Cutscene.EnterPointCutscene.Cutscene = Cutscene.CutsceneController.CutscenesEn.BikersRide;
            Controllers.Game.GameController.Instance.CutsceneFromMenu();
        }
        void OnClickCut3()
        {
            Cutscene.EnterPointCutscene.Cutscene = Cutscene.CutsceneController.CutscenesEn.BusToVegas;
            Controllers.Game.GameController.Instance.CutsceneFromMenu();
        }
        void OnClickCut4()
        {
            Cutscene.EnterPointCutscene.Cutscene = Cutscene.CutsceneController.CutscenesEn.PavementWalk;
            Controllers.Game.GameController.Instance.CutsceneFromMenu();
        }
        void OnClickCut5()
        {
            Cutscene.EnterPointCutscene.Cutscene = Cutscene.CutsceneController.CutscenesEn.RoadAccident;
            Controllers.Game.GameController.Instance.CutsceneFromMenu();
        }
        void OnClickCut6()
        {
            Cutscene.EnterPointCutscene.Cutscene = Cutscene.CutsceneController.CutscenesEn.SinkingYacht;
            Controllers.Game.GameController.Instance.CutsceneFromMenu();
        }
        void OnClickCut7()
        {
            Cutscene.EnterPointCutscene.Cutscene = Cutscene.CutsceneController.CutscenesEn.PartyBus;
            Controllers.Game.GameController.Instance.CutsceneFromMenu();
        }
        void OnClickCut8()
        {
            Cutscene.EnterPointCutscene.Cutscene = Cutscene.CutsceneController.CutscenesEn.ForestCrash;
            Controllers.Game.GameController.Instance.CutsceneFromMenu();
        }
        void OnClickCut9()
        {
            Cutscene.EnterPointCutscene.Cutscene = Cutscene.CutsceneController.CutscenesEn.AmbulanceTrip;
            Controllers.Game.GameController.Instance.CutsceneFromMenu();
        }
        void OnClickCut10()
        {
            Cutscene.EnterPointCutscene.Cutscene = Cutscene.CutsceneController.CutscenesEn.Halloween;
            Controllers.Game.GameController.Instance.CutsceneFromMenu();
        }
        void OnClickCut11()
        {
            Cutscene.EnterPointCutscene.Cutscene = Cutscene.CutsceneController.CutscenesEn.Drugged;
            Controllers.Game.GameController.Instance.CutsceneFromMenu();
        }
        void OnClickCut12()
        {
            Cutscene.EnterPointCutscene.Cutscene = Cutscene.CutsceneController.CutscenesEn.Campus;
            Controllers.Game.GameController.Instance.CutsceneFromMenu();
        }
        void OnClickCut13()
        {
            Cutscene.EnterPointCutscene.Cutscene = Cutscene.CutsceneController.CutscenesEn.Underground;
            Controllers.Game.GameController.Instance.CutsceneFromMenu();
        }

        /// <summary>
        /// Asks each submenu in _submenuList to deselect its buttons; this class never adds
        /// submenus of its own.
        /// </summary>
        private void DeselectButtons()
        {
            _submenuList.ForEach(e => e.DeselectButtons());
        }

        void OnClickBack()
        {
            // Clears selection before leaving, so the menu shows no stale selection when it is
            // shown again.
            DeselectButtons();           
            Gui.TitleScrn.cutsceneMenu.Hide();
            Gui.TitleScrn.optionsMenu.Show();
        }

        private bool CheckOpenLevel(int level)
        {
            // The && short-circuits, so GetSaveGameData is reached only when save data exists;
            // without a save, every level counts as closed.
            return Controllers.Game.SaveGame.SaveGameController.Instance.SaveGameDataExists() &&
                Controllers.Game.SaveGame.SaveGameController.Instance.GetSaveGameData().IsLevelOpen(level);
        }

        private void CheckLockButton(bool isOpen, GestureButton button)
        {
            // Open buttons are left untouched and keep the green and blue colours set in
            // CreateButtons.
            if (!isOpen)
            {
                button.SetActivate(false);
                // Locked buttons use the not-available colour pair for both colour arguments.
                button.SetLabelColors(Gui.GuiTextNA, Gui.GuiTextNABG);
            }
        }
    }
}
