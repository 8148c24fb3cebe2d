/*
 * Lets the player pick one of five characters before starting a chosen level or workshop item, and
 * stores the pick in GameController.CurrentPlayerType. InitChilds collects the button objects and
 * builds the buttons. UpdateItemsMenu enables characters by unlock state, with a special rule for
 * level 6. Each click reads the character again from the selected button through
 * GetItemFromActiveMenu. The Play button joins the button list only under physical controls. Its
 * click plays a short scale tween before OnClickStart either opens the game screen or queues
 * workshop loading steps on a TaskExecutor.
 */
namespace Assets.Scripts.View.Menu
{
    using App.Core.ButtonsManager;
    using static App.View.Gui;
    using App.View.Interface;
    using Assets.Scripts.Core.FrameManager;
    using Assets.Scripts.Core.GameObjectManager;
    using Assets.Scripts.Core.Localization;
    using Assets.Scripts.Npc;
    using Assets.Scripts.Controllers.Game;
    using Assets.Scripts.Controllers.Game.SaveGame;
    using Assets.Scripts.Controllers.Engine;
    using Assets.Scripts.Core.TaskManager;
    using Assets.Scripts.Controllers.Touch;
    using Assets.Scripts.Controllers.Audio;
    using Holoville.HOTween;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class BoardItemsMenu : MenuContext
    {
        /// <summary>
        /// Left out of _menuButtons at creation; SetCharacterToPlay appends it under physical
        /// controls and removes it under other control types.
        /// </summary>
        private GestureButton _playButton;
        /// <summary>
        /// Maps a button's position in _menuButtons (0 to 4) to its character; positions 5 and up
        /// (Back, then Play when appended) have no entry.
        /// </summary>
        private Dictionary<int, NpcStatusData.PlayerTypeE> itemList = new Dictionary<int, NpcStatusData.PlayerTypeE>();
        /// <summary>
        /// Upper-cased translated blurb per character, read by GetDescritionFromPlayerType.
        /// </summary>
        private Dictionary<NpcStatusData.PlayerTypeE, string> description = new Dictionary<NpcStatusData.PlayerTypeE, string>();
        /// <summary>
        /// Holds the loading steps that OnClickStart queues for a workshop item; there is one
        /// executor per menu instance.
        /// </summary>
        private TaskExecutor taskManager = new TaskExecutor();

        public BoardItemsMenu()
        {
        }

        public override void PreInit()
        {
            SetBundlPrefab("menu", "BoardItemsMenu");
        }

        protected override void InitChilds()
        {
            GameObject uMenu = GOManager.GetChildByName(_clip, "Menu");
            _menuButtonsGO = new List<GameObject>();
            _buttonsContainer = GOManager.GetChildByName(uMenu, "Buttons");
            // Button0 to Button4 are the characters, Button5 is Play and Button6 is Back, matching
            // the indexes CreateButtons reads.
            for (int i = 0; i < 7; i++)
            {
                var gameObject = GOManager.GetChildByName(_buttonsContainer, "Button" + i);
                if (gameObject == null)
                {
                    continue;
                }
                _menuButtonsGO.Add(gameObject);
            }
            _menuButtonsCount = 5;
            CreateButtons();
            FrameCreator.AddGUI(UpdateMenuState);
        }

        protected override void CreateButtons()
        {
            touchDeselect = false;

            // All five character buttons share SetCharacterToPlay; which character a click means
            // is read from the selection, not from the button that fired.
            GestureButton char0 = new GestureButton(_menuButtonsGO[0], new System.Action(SetCharacterToPlay), null);
            _menuButtons.Add(char0);
            GestureButton char1 = new GestureButton(_menuButtonsGO[1], new System.Action(SetCharacterToPlay), null);
            _menuButtons.Add(char1);
            GestureButton char2 = new GestureButton(_menuButtonsGO[2], new System.Action(SetCharacterToPlay), null);
            _menuButtons.Add(char2);
            GestureButton char3 = new GestureButton(_menuButtonsGO[3], new System.Action(SetCharacterToPlay), null);
            _menuButtons.Add(char3);
            GestureButton char4 = new GestureButton(_menuButtonsGO[4], new System.Action(SetCharacterToPlay), null);
            _menuButtons.Add(char4);

            _playButton = new GestureButton(_menuButtonsGO[5], new System.Action(PlayButtonAction), null);
            _playButton.SetLabel(Lang.Transl("play").ToUpper());
            _playButton.SetLabelColors(Color.white, Color.black);
            _playButton.SetActiveLabelColors(Color.white, Color.black);

            // Back is added at position 5 and hidden, so when it is selected GetItemFromActiveMenu
            // finds no itemList key 5 and keeps the current character.
            var uButton = new GestureButton(_menuButtonsGO[6], new System.Action(OnClickBack), null);
            _menuButtons.Add(uButton);
            uButton.Visible = false;
            _backButton = uButton;

            // Set here as well as checked in OnShow, because the itemList and description Add
            // calls below throw on a duplicate key if the buttons were built twice.
            buttonsCreated = true;

            itemList.Add(0, NpcStatusData.PlayerTypeE.Common);
            itemList.Add(1, NpcStatusData.PlayerTypeE.Policeman);
            itemList.Add(2, NpcStatusData.PlayerTypeE.Ninja);
            itemList.Add(3, NpcStatusData.PlayerTypeE.Girl);
            itemList.Add(4, NpcStatusData.PlayerTypeE.Woodman);

            description.Add(NpcStatusData.PlayerTypeE.Common, Lang.Transl("a guy trying to get some sleep").ToUpper());
            description.Add(NpcStatusData.PlayerTypeE.Policeman, Lang.Transl("bears dead body without suspicion, can't use traps").ToUpper());
            description.Add(NpcStatusData.PlayerTypeE.Ninja, Lang.Transl("shouldn't be seen, has stealth ability and smoke grenade").ToUpper());
            description.Add(NpcStatusData.PlayerTypeE.Girl, Lang.Transl("should kick and kill").ToUpper());
		    description.Add(NpcStatusData.PlayerTypeE.Woodman, Lang.Transl("may start massacre").ToUpper());

            SetHorisontalMenu();
        }

        protected override void OnShow()
        {
            if (!buttonsCreated)
            {
                CreateButtons();
            }

            // Reads the character again from whichever button is selected on entry; with none
            // selected this resets it to Common.
            CheckPlayer();
        }

        private void CheckPlayer()
        {
            GameController.CurrentPlayerType = GetItemFromActiveMenu();
        }

        /// <summary>
        /// Button 0 (Common) is always enabled, and buttons 1 to 4 follow the device's unlocked
        /// characters. When the saved level number is 6 (DevLvl07Miami in BoardLevelsMenu's list)
        /// and DevLv010Bus is locked, only Girl stays enabled; once DevLv010Bus is open, Girl is
        /// forced on. Example: level 6 with the bus level locked leaves button 3 as the only active
        /// character button.
        /// </summary>
        public void UpdateItemsMenu()
        {
            var uSaveGameData = SaveGameController.Instance.GetSaveGameData();
            _menuButtons[0].SetActivate(true);
            _menuButtons[1].SetActivate(EnterPointMainMenu.DeviceAchievementController.IsOpenCharacter(itemList[1]));
            _menuButtons[2].SetActivate(EnterPointMainMenu.DeviceAchievementController.IsOpenCharacter(itemList[2]));
            _menuButtons[3].SetActivate(EnterPointMainMenu.DeviceAchievementController.IsOpenCharacter(itemList[3]));
            _menuButtons[4].SetActivate(EnterPointMainMenu.DeviceAchievementController.IsOpenCharacter(itemList[4]));

            if (uSaveGameData.CurrentLevelNum == 6 && !uSaveGameData.IsLevelOpen(LevelManager.Levels.DevLv010Bus))
            {
                _menuButtons[0].SetActivate(false);
                _menuButtons[1].SetActivate(false);
                _menuButtons[2].SetActivate(false);
                _menuButtons[3].SetActivate(true);
                _menuButtons[4].SetActivate(false);
            }
            else if (uSaveGameData.CurrentLevelNum == 6 && uSaveGameData.IsLevelOpen(LevelManager.Levels.DevLv010Bus))
            {
                _menuButtons[3].SetActivate(true);
                // The selection is moved to the first active button after the activations above,
                // and the player type is read again from there.
                SelectFirstActive();
                CheckPlayer();
            }
            SelectFirstActive();

        }

        private void SetCharacterToPlay()
        {
            // Stored before DeselectButtons clears the selection it is read from; after that,
            // GetItemFromActiveMenu would find no character selected.
            GameController.CurrentPlayerType = GetItemFromActiveMenu();
            // With physical controls the pick moves focus to Play, which must then be in
            // _menuButtons; under other control types Play is taken out again, so the list holds
            // only the characters and Back.
            if (TouchController.ControllType == TouchController.TouchControllerType.Physical)
            {
                DeselectButtons();
                if (!_menuButtons.Contains(_playButton))
                {
                    _menuButtons.Add(_playButton);
                }
                // Play is only appended once, so a repeat pick reuses the same entry.
                _playButton.MouseOver();
            }
            else if (TouchController.ControllType != TouchController.TouchControllerType.Physical && _menuButtons.Contains(_playButton))
            {
                _menuButtons.Remove(_playButton);
            }
        }

        private void PlayButtonAction()
        {
            // Refreshes the stored character first; if Play itself is selected, no itemList key
            // matches and the last pick is kept.
            CheckPlayer();
            // Two zero-length tweens run here: the scale drops to 0.95 at once, then after 0.1 s
            // it returns to 1, and only the second tween's OnComplete starts the level.
            HOTween.To(_menuButtonsGO[5].transform, 0, new TweenParms().Prop("localScale", new Vector3(0.95f, 0.95f, 0.95f)).Ease(EaseType.Linear));
            HOTween.To(_menuButtonsGO[5].transform, 0, new TweenParms().Delay(0.1f).Prop("localScale", Vector3.one).Ease(EaseType.Linear).OnComplete(OnClickStart));
        }

        public void OnClickStart()
        {
            // On touch devices the menu, the item container, the back button and the Play object
            // are hidden before loading; otherwise they stay as they are.
            if (TouchController.TouchMobileMode)
            {
                Hide();
                BoardScrn.itemsContainer.SetActive(false);
                BoardScrn.HideBackButton();
                GOManager.SetActive(this._menuButtonsGO[5], false);
            }

            AudioController.Instance.FadeOutChannel(AudioController.Instance.M_MAIN_MENU);


            // A selected workshop item takes the queued path; without one the game screen opens
            // directly.
            if (BoardScrn.boardWorkshopMenu.currentItem != null)
            {


                // Captured in a local so the queued lambdas keep this item even if the workshop
                // menu's currentItem changes before they run.
                var currentItem = BoardScrn.boardWorkshopMenu.currentItem;

                // Already subscribed: the queue shows LOADING, pauses for 15 on the executor,
                // hides the console, starts the item's level and hides the workshop menu, in that
                // order.
                if (WorkshopContentController.GetIfSubscribedItem(currentItem.workshopItem))
                {

                    taskManager.AddInstantTask(new TaskAction(() =>
                    {
                        BoardScrn.boardWorkshopMenu.SetActive(false);
                        App.View.Gui.ConsoleScreen.ShowConsole("LOADING");
                        Shadow.ShowServerShadow();
                    }));

                

                    taskManager.Pause(15);
                    taskManager.AddInstantTask(new TaskAction(() => App.View.Gui.ConsoleScreen.HideAndReturn()));

                    taskManager.AddInstantTask(new TaskAction(() =>
                    {
                        WorkshopMainScrn.StartWorkshopLevel(currentItem.workshopItem);
                    }));
                    taskManager.AddInstantTask(new TaskAction(() => BoardScrn.boardWorkshopMenu.Hide()));
                    
                }else
                {

                    Debug.Log("Starting");
                    // Not yet subscribed: the toggle is turned on and the subscription is queued
                    // first, followed by a pause and a TaskFunction on itemPath, before LOADING is
                    // shown and the level starts.
                    currentItem.subscribeToggle.value = true;

                    taskManager.AddInstantTask(new TaskAction(() =>
                    {
                        currentItem.SubscribeItem(false, false);
                        BoardScrn.boardWorkshopMenu.SetActive(false);
                        Shadow.ShowServerShadow();
                    }));

                    taskManager.Pause(15);

                    // Queued after the subscribe step and before the loading steps, so
                    // StartWorkshopLevel comes after this itemPath condition in the queue.
                    taskManager.AddTask(new TaskFunction(() => currentItem.workshopItem.itemPath != string.Empty));

                    taskManager.AddInstantTask(new TaskAction(() =>
                    {
                        App.View.Gui.ConsoleScreen.ShowConsole("LOADING");
                    }));

                    taskManager.AddInstantTask(new TaskAction(() =>
                    {
                        Debug.Log("StartLevel");
                        WorkshopMainScrn.StartWorkshopLevel(currentItem.workshopItem);
                    }));
                    taskManager.AddInstantTask(new TaskAction(() =>
                    {
                        App.View.Gui.ConsoleScreen.HideAndReturn();
                        BoardScrn.boardWorkshopMenu.Hide();
                       
                    }));
                }

                
            }
            else
            {
                // No workshop item: ShowScreenSpecial switches straight to the game screen with
                // the character already stored.
                BoardScrn.boardWorkshopMenu.SetActive(false);
                ShowScreenSpecial(ScreenType.GameScreen, null, true, false, false);
            }

        }

        private void OnClickBack()
        {
            // Input goes back to the levels menu before this menu hides.
            MenuInputManager.Instance.SetMenuContext(BoardScrn.boardLevelsMenu);
            BoardScrn.DisableItemsContainer();
            Hide();
        }

        /// <summary>
        /// Returns the character for the first selected button. With none selected it is Common; with
        /// Play or Back selected it stays the character picked last.
        /// </summary>
        public NpcStatusData.PlayerTypeE GetItemFromActiveMenu()
        {
            var uIndex = 0;
            var uCurrentIndex = 0;
            foreach (var button in _menuButtons)
            {
                if (button.Selected)
                {
                    uCurrentIndex = uIndex;
                    break;
                }
                uIndex++;
            }
            if (itemList.ContainsKey(uCurrentIndex))
            {
                return itemList[uCurrentIndex];
            }
            return GameController.CurrentPlayerType;
        }

        /// <summary>
        /// Looks up the description of the selected character; a CurrentPlayerType fallback outside
        /// the five listed types has no entry, and the indexer then throws KeyNotFoundException.
        /// </summary>
        public string GetDescritionFromPlayerType()
        {
            return description[GetItemFromActiveMenu()];
        }
    }
}
