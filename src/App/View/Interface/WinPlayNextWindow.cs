/*
 * Offers the first item of the latest workshop list as the next level to play, or quits to the
 * main menu when that list is empty. ShowWindow sets the title and queues work on a TaskExecutor:
 * load the preview image, show the window, check that the image child exists, then fix the image's
 * layer, scale and sort order. The main-menu and play buttons are wired both as NGUI click
 * delegates and through the menu's two button callbacks, so both routes reach the same two
 * handlers. Playing queues console messages and a shadow, subscribes to the item first when it is
 * not yet subscribed, and finally writes the item's id into the save data and reloads the level.
 */
using App.Core.ImageManager;
using App.View.Screens;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Engine.SteamWorkshop;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Core.TaskManager;
using System;
using System.Linq;
using UnityEngine;

namespace App.View.Interface {
    public class WinPlayNextWindow : ScreenComponent {

        private TaskExecutor taskManager = new TaskExecutor();

        private GameObject _mainPanel;
        private GameObject _previewParent;
        private NGUITextLabel _levelName;
        private GameObject _levelPreview;
        private GameObject _webImage;

        private UIButton _mainMenuButton;
        private UIButton _playNextButton;

        private Assets.Scripts.View.Menu.WinPlayNextWindowMenu menu = new Assets.Scripts.View.Menu.WinPlayNextWindowMenu();

        /// <summary>
        /// Set by ShowWindow and read by PlayNextEvent and PrepareStartLevel. PlayNextEvent does
        /// nothing while it is null.
        /// </summary>
        private WorkshopItem _currentItem;

        private GameObject _xboxBtnA;
        private GameObject _xboxBtnB;

        public WinPlayNextWindow() : base(string.Empty, 0)
        {
        }
        
        public override void PreInit()
        {
            SetBundlPrefab("screen", "WinPlayNextWindow");
        }

        protected override void InitChilds()
        {
            InitMainPanel();
            InitTitleLabel();
            InitPreviewParent();
            InitButtons();

            this.menu.Init(0);

            // The menu's two callbacks reuse the handlers already registered on the NGUI buttons
            // in InitButtons, so either input route fires the same event.
            this.menu.onClickButton0 = MainMenuEvent;
            this.menu.onClickButton1 = PlayNextEvent;
        }

        private void InitTitleLabel()
        {
            _levelName = new NGUITextLabel(GOManager.GetChildByName(_mainPanel, "TitleLabel"));
        }

        private void InitMainPanel()
        {
            // Walks Camera, then MainScreen, then Background. Every later child lookup in this
            // window searches under the resulting Background object.
            _mainPanel = GOManager.GetChildByName(_clip.gameObject, "Camera");
            _mainPanel = GOManager.GetChildByName(_mainPanel, "MainScreen");
            _mainPanel = GOManager.GetChildByName(_mainPanel, "Background");
        }

        private void InitPreviewParent()
        {
            _previewParent = GOManager.GetChildByName(_mainPanel, "PreviewParent");
        }

        private void InitButtons()
        {
            _mainMenuButton = GOManager.GetChildByName(_mainPanel, "MainMenuButton").GetComponent<UIButton>();
            var mainMenuLabel = new NGUITextLabel(GOManager.GetChildByName(_mainMenuButton.gameObject, "Label"));
            mainMenuLabel.SetText(Lang.Transl("Main Menu").ToUpper());
            EventDelegate.Add(_mainMenuButton.onClick, MainMenuEvent);

            _playNextButton = GOManager.GetChildByName(_mainPanel, "PlayNextButton").GetComponent<UIButton>();
            var playNextLabel = new NGUITextLabel(GOManager.GetChildByName(_playNextButton.gameObject, "Label"));
            playNextLabel.SetText(Lang.Transl("play").ToUpper());
            EventDelegate.Add(_playNextButton.onClick, PlayNextEvent);

            // Gamepad hints start hidden; UpdateXboxButtons shows them when a controller is
            // active.
            _xboxBtnB = GOManager.GetChildByName(_mainMenuButton.gameObject, "XboxBtnB");
            _xboxBtnB.SetActive(false);

            _xboxBtnA = GOManager.GetChildByName(_playNextButton.gameObject, "XboxBtnA");
            _xboxBtnA.SetActive(false);
        }

        public void MainMenuEvent()
        {
            _clip.SetActive(false);
            GameController.Instance.QuitLevel(AppLoaderMainMenu.AppLoaderAction.OpenBoardScreen, "MainMenu");
        }

        public void PlayNextEvent()
        {
            if (_currentItem == null)
                return;

            // An item that is already subscribed is loaded after a pause. Otherwise it is
            // subscribed first, and the chain checks its itemPath before loading.
            bool isSubscribed = WorkshopContentController.GetIfSubscribedItem(_currentItem);

            if (isSubscribed)
            {
                // The outer task shows the server shadow at once and only queues the LOADING
                // console message as a further task.
                taskManager.AddInstantTask(new TaskAction(() => {
                    taskManager.AddInstantTask(new TaskAction(() => {
                        Gui.ConsoleScreen.ShowConsole("LOADING");
                        }));
                    Gui.Shadow.ShowServerShadow();
                    }));
                taskManager.Pause(15);
                taskManager.AddInstantTask(new TaskAction(() => {
                    Gui.ConsoleScreen.HideAndReturn();
                    PrepareStartLevel();
                    }));
            }
            else
            {
                taskManager.AddInstantTask(new TaskAction(() => {
                    Gui.ConsoleScreen.ShowConsole("SUBSCRIBING");
                    }));
                taskManager.AddInstantTask(new TaskAction(() => {
                    _clip.SetActive(false);
                    WorkshopContentController.SubscribeItem(_currentItem.publishedFileId);
                    Gui.Shadow.ShowServerShadow();
                    }));
                taskManager.Pause(15);
                taskManager.AddInstantTask(new TaskAction(() => {
                    Gui.ConsoleScreen.ShowConsole("LOADING");
                }));
                // This function task returns whether itemPath differs from string.Empty. The step
                // that starts the level is queued behind it.
                taskManager.AddTask(new TaskFunction(() => {
                    return _currentItem.itemPath != string.Empty;
                    }));
                taskManager.AddInstantTask(new TaskAction(() => {
                    Gui.ConsoleScreen.HideAndReturn();
                    PrepareStartLevel();
                    }));
            }
            
        }

        public void PrepareStartLevel()
        {
            // The workshop item's publishedFileId, cast through ulong to int, becomes the level
            // number in CurrentLevelNum, PlayedLevelNum and GameController.currentLevelNum. For an
            // id of 42, all three become 42. The data is then saved, the window hidden and the
            // level reloaded.
            int id = (int)(ulong)_currentItem.publishedFileId;
            SaveGameController.Instance.GetSaveGameData().CurrentLevelNum = id;
            SaveGameController.Instance.GetSaveGameData().PlayedLevelNum = id;
            SaveGameController.Instance.Save(false, true);
            GameController.Instance.currentLevelNum = id;

            _clip.SetActive(false);
            GameController.Instance.ReloadLevel(true);
        }

        private void LoadWebImage(WorkshopItem item)
        {
            if (item == null)
                return;

            WebImageLoader.Load(_previewParent, item.itemPrewiewPath);
        }
        
        private bool IfImageLoaded()
        {
            // Both children are looked up again on every call. The result is true once WebImage
            // exists under ImageLoader, and SetWebImage uses the two fields assigned here, so it
            // has to run after a true result.
            _levelPreview = GOManager.GetChildByName(_previewParent, "ImageLoader");
            _webImage = GOManager.GetChildByName(_levelPreview, "WebImage");
            return _webImage != null;
        }

        private void SetWebImage()
        {
            // Copying the parent's layer puts the loaded image on the same layer as the preview
            // slot, so cameras that cull by layer draw it together with the window.
            _levelPreview.layer = _previewParent.layer;
            _webImage.layer = _previewParent.layer;
            GOManager.SetScale(_webImage, new Vector3(0.5f, 0.5f, 0.5f));
            _webImage.gameObject.GetComponent<tk2dBaseSprite>().SortingOrder = 9;
        }

        public void ShowWindow()
        {
            
            // _currentItem is replaced on every call. With no next item, the level is quit and no
            // window tasks are queued.
            _currentItem = GetNextLevel();
            if (_currentItem == null)
            {
                GameController.Instance.QuitLevel(AppLoaderMainMenu.AppLoaderAction.OpenBoardScreen, "MainMenu");
                return;
            }
            _levelName.SetText(_currentItem.title.ToUpper());
            // Loading the image, showing the window, checking for the image and adjusting it are
            // queued in that order. The title text, button hints and menu are set immediately.
            taskManager.AddInstantTask(new TaskAction(() => LoadWebImage(_currentItem)));
            taskManager.AddInstantTask(new TaskAction(() => _clip.SetActive(true)));
            taskManager.AddTask(new TaskFunction(IfImageLoaded));
            taskManager.AddInstantTask(new TaskAction(SetWebImage));

            

            UpdateXboxButtons();
            this.menu.Show();
        }

        /// <summary>
        /// Null when the list is empty.
        /// </summary>
        private WorkshopItem GetNextLevel()
        {
            // The first entry of the latest workshop list is taken as the next level.
            var items = WorkshopContentController.GetLatestWorkshopUGCList();
            return items.FirstOrDefault();
        }

        private void ClearWindow()
        {
            // Resets the window to empty: drops the current item, destroys any loaded preview,
            // clears the title and the cached image references, and hides the window.
            _currentItem = null;
            if(_levelPreview != null)
                GOManager.Destroy(_levelPreview);
            _levelName.SetText(string.Empty);
            _levelPreview = null;
            _webImage = null;
            _clip.SetActive(false);
        }

        private void UpdateXboxButtons()
        {
            // Both hints are switched off, then switched back on only when InControl reports an
            // active device other than InputDevice.Null. The else branch repeats the first reset.
            if (_xboxBtnA != null)
            {
                _xboxBtnA.SetActive(false);
            }
            if (_xboxBtnB != null)
            {
                _xboxBtnB.SetActive(false);
            }
            if (InControl.InputManager.ActiveDevice != null && InControl.InputManager.ActiveDevice != InControl.InputDevice.Null)
            {
                if (_xboxBtnA != null)
                {
                    _xboxBtnA.SetActive(true);
                }

                if (_xboxBtnB != null)
                {
                    _xboxBtnB.SetActive(true);
                }
            }
            else
            {
                if (_xboxBtnA != null)
                {
                    _xboxBtnA.SetActive(false);
                }

                if (_xboxBtnB != null)
                {
                    _xboxBtnB.SetActive(false);
                }
            }
        }
    }
}
