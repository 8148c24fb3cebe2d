/*
 * Presents twenty level buttons and a hidden Back button, enables them by save-game unlock state
 * and opens the character menu for the chosen level. The selected button's position, counted from
 * 1, is the shared key: levelList maps it to a level, CurrentLevelNum stores it, and FindLevelData
 * uses it for score, time and completing characters. OnShow builds the buttons once, applies
 * unlocks, restores the saved selection, refreshes score and time, and draws up to four character
 * icons per level. A level click saves the level and a new seed and passes control to BoardScrn's
 * items menu.
 */
namespace Assets.Scripts.View.Menu
{
    using App.Core.ButtonsManager;
    using static App.View.Gui;
    using App.View.Interface;
    using Assets.Scripts.Core.GameObjectManager;
    using Assets.Scripts.Core.Localization;
    using Assets.Scripts.Npc;
    using Assets.Scripts.Controllers.Game;
    using Assets.Scripts.Controllers.Game.SaveGame;
    using Assets.Scripts.Controllers.Touch;
    using System.Collections.Generic;
    using UnityEngine;

    public class BoardLevelsMenu : MenuContext
    {
        /// <summary>
        /// Number of level buttons and the highest levelList key; loops over 1..VISIBLE_LEVEL_COUNT
        /// index levelList directly.
        /// </summary>
        private const int VISIBLE_LEVEL_COUNT = 20;
        private int page;

        /// <summary>
        /// Keys 1 to 20 are button positions plus one; Back, at position 20, would be key 21 and
        /// has no entry.
        /// </summary>
        private Dictionary<int, LevelManager.Levels> levelList = new Dictionary<int, LevelManager.Levels>();

        public BoardLevelsMenu()
        {
        }

        public override void PreInit()
        {
            SetBundlPrefab("menu", "BoardLevelsMenu");
        }

        protected override void CreateButtons()
        {
            touchDeselect = false;

            // Each level button calls OnClickStart; the level itself comes from whichever button
            // is selected, through GetLevelFromActiveMenu.
            GestureButton level0 = new GestureButton(_menuButtonsGO[0], () =>
            {
                OnClickStart(0);
            }, null);
            _menuButtons.Add(level0);

            GestureButton level1 = new GestureButton(_menuButtonsGO[1], () =>
           {
               OnClickStart(1);
           }, null);
            _menuButtons.Add(level1);

            GestureButton level2 = new GestureButton(_menuButtonsGO[2], () =>
           {
               OnClickStart(2);
           }, null);
            _menuButtons.Add(level2);

            GestureButton level3 = new GestureButton(_menuButtonsGO[3], () =>
           {
               OnClickStart(3);
           }, null);
            _menuButtons.Add(level3);

            GestureButton level4 = new GestureButton(_menuButtonsGO[4], () =>
           {
               OnClickStart(4);
           }, null);
            _menuButtons.Add(level4);

            GestureButton level5 = new GestureButton(_menuButtonsGO[5], () =>
           {
               OnClickStart(5);
           }, null);
            _menuButtons.Add(level5);

            GestureButton level6 = new GestureButton(_menuButtonsGO[6], () =>
           {
               OnClickStart(6);
           }, null);
            _menuButtons.Add(level6);

            GestureButton level7 = new GestureButton(_menuButtonsGO[7], () =>
           {
               OnClickStart(7);
           }, null);
            _menuButtons.Add(level7);

            GestureButton level8 = new GestureButton(_menuButtonsGO[8], () =>
           {
               OnClickStart(8);
           }, null);
            _menuButtons.Add(level8);

            GestureButton level9 = new GestureButton(_menuButtonsGO[9], () =>
           {
               OnClickStart(9);
           }, null);
            _menuButtons.Add(level9);

            GestureButton level10 = new GestureButton(_menuButtonsGO[10], () =>
           {
               OnClickStart(10);
           }, null);
            _menuButtons.Add(level10);

            GestureButton level11 = new GestureButton(_menuButtonsGO[11], () =>
           {
               OnClickStart(11);
           }, null);
            _menuButtons.Add(level11);

            GestureButton level12 = new GestureButton(_menuButtonsGO[12], () =>
           {
               OnClickStart(12);
           }, null);
            // Button 12 (key 13, DevLvl01Dirt) starts disabled and invisible; CheckCompletedLevels
            // also disables it after every unlock pass.
            level12.SetActivate(false);
            level12.SetVisible(false);
            _menuButtons.Add(level12);

            GestureButton level13 = new GestureButton(_menuButtonsGO[13], () =>
           {
               OnClickStart(13);
           }, null);
            _menuButtons.Add(level13);

            GestureButton level14 = new GestureButton(_menuButtonsGO[14], () =>
           {
               OnClickStart(14);
           }, null);
            _menuButtons.Add(level14);

            GestureButton level15 = new GestureButton(_menuButtonsGO[15], () =>
           {
               OnClickStart(15);
           }, null);
            _menuButtons.Add(level15);

            GestureButton level16 = new GestureButton(_menuButtonsGO[16], () =>
           {
               OnClickStart(16);
           }, null);
            _menuButtons.Add(level16);

            GestureButton level17 = new GestureButton(_menuButtonsGO[17], () =>
           {
               OnClickStart(17);
           }, null);
            _menuButtons.Add(level17);

            GestureButton level18 = new GestureButton(_menuButtonsGO[18], () =>
           {
               OnClickStart(18);
           }, null);
            _menuButtons.Add(level18);

            GestureButton level19 = new GestureButton(_menuButtonsGO[19], () =>
           {
               OnClickStart(19);
           }, null);
            _menuButtons.Add(level19);

            // Back sits at position 20, after all level buttons, and is hidden; it opens the quit
            // pop-up.
            var uButton = new GestureButton(_menuButtonsGO[20], OnClickBack, null);
            _menuButtons.Add(uButton);
            uButton.Visible = false;
            _backButton = uButton;

            // Set before levelList is filled; OnShow checks it, so the Add calls, which throw on
            // duplicate keys, run once.
            buttonsCreated = true;

            levelList.Add(1, LevelManager.Levels.Lvl01);
            levelList.Add(2, LevelManager.Levels.Lvl03Rancho);
            levelList.Add(3, LevelManager.Levels.Lvl05Vegas);
            levelList.Add(4, LevelManager.Levels.Lvl02Neon);
            levelList.Add(5, LevelManager.Levels.DevLvl06Yacht);

            levelList.Add(6, LevelManager.Levels.DevLvl07Miami);
            levelList.Add(7, LevelManager.Levels.DevLv010Bus);
            levelList.Add(8, LevelManager.Levels.Lvl04SawmillP);
            levelList.Add(9, LevelManager.Levels.Lvl02Roof);
            levelList.Add(10, LevelManager.Levels.DevLv09Halloween);

            levelList.Add(11, LevelManager.Levels.DevLv011Campus);
            levelList.Add(12, LevelManager.Levels.DevLv012Metro);
            levelList.Add(13, LevelManager.Levels.DevLvl01Dirt);
            levelList.Add(14, LevelManager.Levels.DevLv012MetroBonus);
            levelList.Add(15, LevelManager.Levels.Lvl02NeonBonus);

            levelList.Add(16, LevelManager.Levels.Lvl04SawmillBonus);
            levelList.Add(17, LevelManager.Levels.Lvl05VegasBonus);
            levelList.Add(18, LevelManager.Levels.DevLvl06YachtBonus);
            levelList.Add(19, LevelManager.Levels.Lvl01Bonus);
            levelList.Add(20, LevelManager.Levels.DevLv09HalloweenBonus);

            UpdateMenu(false);
        }

        protected override void OnShow()
        {
            if (!buttonsCreated)
            {
                CreateButtons();
            }

            // Unlocks are applied before SetLevelFromSaveGame, so its SelectLastActive fallback
            // works on the current activation states.
            MenuInputManager.Instance.SetMenuContext(this);
            CheckCompletedLevels();
            SetLevelFromSaveGame();
            UpdateScoreAndTime();

            ShowPlayerTypesWhoCompletedLevel();
        }

        private void CheckCompletedLevels()
        {
            var uData = SaveGameController.Instance.GetSaveGameData();

            // Button i-1 is enabled when the save reports levelList[i] open; the loop needs every
            // key 1..20, which CreateButtons provides.
            for (int i = 1; i <= VISIBLE_LEVEL_COUNT; i++)
            {
                bool uIsUnlocked = uData.IsLevelOpen(levelList[i]);
                _menuButtons[i - 1].SetActivate(uIsUnlocked);
            }

            // Runs after the loop, so an unlocked DevLvl01Dirt still stays disabled.
            _menuButtons[12].SetActivate(false);
        }

        

        private void OnClickStart(int index)
        {
            // With non-touch input, a previously selected workshop item is deselected before the
            // items menu opens.
            if (!TouchController.TouchMobileMode)
            {
                BoardScrn.boardWorkshopMenu.DeselectItem();
            }

            // Stores the level and save data first, then BoardScrn switches to the character menu.
            GetLevelFromActiveMenu();
            BoardScrn.SelectItemsMenu();

            UpdateScoreAndTime();
        }

        private void OnClickBack()
        {
            TitleScrn.quitPopUp.Show();
        }

        /// <summary>
        /// Finds the first selected button and maps its 1-based position to a level, also
        /// randomizing the game seed and saving CurrentLevelNum and PlayedLevelNum. Example: the
        /// seventh button (position 6) selected gives key 7, DevLv010Bus, and CurrentLevelNum 7.
        /// With nothing selected, key 1 (Lvl01) is stored; with Back selected, key 21 is missing,
        /// so Lvl01 is set without touching the save.
        /// </summary>
        public void GetLevelFromActiveMenu()
        {
            var uIndex = 1;
            var uCurrentIndex = 1;
            foreach (var button in _menuButtons)
            {
                if (button.Selected)
                {
                    uCurrentIndex = uIndex;
                    break;
                }
                uIndex++;
            }

            if (levelList.ContainsKey(uCurrentIndex))
            {

                AppLoaderMainMenu.enterPoint.Level = levelList[uCurrentIndex];

                GameController.RandomizeGameSeed();
                // Both numbers store the 1-based key; BoardItemsMenu tests CurrentLevelNum for its
                // level 6 rule.
                SaveGameController.Instance.GetSaveGameData().CurrentLevelNum = uCurrentIndex;
                SaveGameController.Instance.GetSaveGameData().PlayedLevelNum = uCurrentIndex;
                SaveGameController.Instance.Save(false, true);
            }
            else
            {
                AppLoaderMainMenu.enterPoint.Level = LevelManager.Levels.Lvl01;
            }
        }

        /// <summary>
        /// Highlights the button whose 1-based position equals the saved CurrentLevelNum and makes
        /// it the active index; when no position matches, the last active button is chosen instead.
        /// Example: CurrentLevelNum 7 highlights position 6 and calls UpdateActiveButtonIndex(6).
        /// </summary>
        public void SetLevelFromSaveGame()
        {
            DeselectButtons();
            bool uSelected = false;
            var i = 0;
            foreach (var button in _menuButtons)
            {
                i++;
                if (SaveGameController.Instance.GetSaveGameData().CurrentLevelNum == i)
                {
                    button.MouseOver();
                    UpdateActiveButtonIndex(i - 1);
                    // ScrollFro is overridden below with an empty body, so this call changes
                    // nothing on this menu.
                    ScrollFro(i++);
                    uSelected = true;
                }

            }
            if (!uSelected)
            {
                SelectLastActive();
            }

            UpdateScoreAndTime();
        }

        /// <summary>
        /// Scrolling is replaced here by a score and time refresh for the selected level.
        /// </summary>
        protected override void ScrollTo(int index)
        {

            UpdateScoreAndTime();
        }

        protected override void ScrollFro(int index)
        {
        }

        /// <summary>
        /// Uses the same first-selected, 1-based key as GetLevelFromActiveMenu; when FindLevelData
        /// returns null, BoardScrn keeps its previous values.
        /// </summary>
        private void UpdateScoreAndTime()
        {
            var uData = SaveGameController.Instance.GetSaveGameData();
            int uIndex = 1;
            var uCurrentIndex = 1;
            foreach (var button in _menuButtons)
            {
                if (button.Selected)
                {
                    uCurrentIndex = uIndex;
                    break;
                }
                uIndex++;
            }
            var uCurrentSaveData = uData.FindLevelData(uCurrentIndex);

            if (uCurrentSaveData != null)
            {
                BoardScrn.UpdateScoreAndTime(uCurrentSaveData.Score, uCurrentSaveData.Time);
            }
        }

        /// <summary>
        /// For each level button, shows up to four animated icons of the characters that completed
        /// that level, in list order; entries past the fourth are ignored.
        /// </summary>
        private void ShowPlayerTypesWhoCompletedLevel()
        {
            int uIndex = 0;

            var uData = SaveGameController.Instance.GetSaveGameData();

            for (int i = 1; i <= VISIBLE_LEVEL_COUNT; i++)
            {
                uIndex = i - 1;
                tk2dSpriteAnimator[] uAnimators = new tk2dSpriteAnimator[4];

                var uPlayerContainer = GOManager.GetChildByName(this._menuButtonsGO[uIndex], "LevelMenuPlayerContainer");

                // Buttons without the container are skipped, as are levels whose list is null;
                // those keep their previous icon states.
                if (uPlayerContainer == null)
                {
                    continue;
                }

                uPlayerContainer.SetActive(true);

                // FindLevelData takes the 1-based key i, the same key used for score and time.
                var uPlayersList = uData.FindLevelData(i).GetUniqueCompletedWithCharacterList();

                if (uPlayersList == null)
                {
                    continue;
                }

                // Each slot is hidden first and shown only if the list reaches it. The clip named
                // after the character type is played only when the animator has one, but the slot
                // is shown either way. Example: a list of two shows Player0 and Player1 and hides
                // Player2 and Player3.
                GameObject uPlayer0 = GOManager.GetChildByName(uPlayerContainer, "Player0");
                uAnimators[0] = uPlayer0.GetComponent<tk2dSpriteAnimator>();
                uAnimators[0].gameObject.SetActive(false);
                if (uPlayersList.Count > 0)
                {
                    if (uAnimators[0].GetClipByName(uPlayersList[0].ToString()) != null)
                    {
                        uAnimators[0].Play(uPlayersList[0].ToString());
                    }
                    uAnimators[0].gameObject.SetActive(true);
                }

                GameObject uPlayer1 = GOManager.GetChildByName(uPlayerContainer, "Player1");
                uAnimators[1] = uPlayer1.GetComponent<tk2dSpriteAnimator>();
                uAnimators[1].gameObject.SetActive(false);
                if (uPlayersList.Count > 1)
                {
                    if (uAnimators[1].GetClipByName(uPlayersList[1].ToString()) != null)
                    {
                        uAnimators[1].Play(uPlayersList[1].ToString());
                    }
                    uAnimators[1].gameObject.SetActive(true);
                }

                GameObject uPlayer2 = GOManager.GetChildByName(uPlayerContainer, "Player2");
                uAnimators[2] = uPlayer2.GetComponent<tk2dSpriteAnimator>();
                uAnimators[2].gameObject.SetActive(false);
                if (uPlayersList.Count > 2)
                {
                    if (uAnimators[2].GetClipByName(uPlayersList[2].ToString()) != null)
                    {
                        uAnimators[2].Play(uPlayersList[2].ToString());
                    }
                    uAnimators[2].gameObject.SetActive(true);
                }

                GameObject uPlayer3 = GOManager.GetChildByName(uPlayerContainer, "Player3");
                uAnimators[3] = uPlayer3.GetComponent<tk2dSpriteAnimator>();
                uAnimators[3].gameObject.SetActive(false);
                if (uPlayersList.Count > 3)
                {
                    if (uAnimators[3].GetClipByName(uPlayersList[3].ToString()) != null)
                    {
                        uAnimators[3].Play(uPlayersList[3].ToString());
                    }
                    uAnimators[3].gameObject.SetActive(true);
                }
            }

        }
    }
}
