/*
 * Board screen that shows level pins according to save progress, a skins panel, score and time
 * readouts and, in touch mode, a back button. InitChilds locates child objects under _clip, fills
 * the pin dictionaries and sets initial texts. OnShow reveals pins up to the saved level, shows
 * the level and workshop menus, and registers CheckCurrentItemName with FrameCreator.AddGUI.
 * OnHide removes that registration and clears currentItemName. SelectItemsMenu and
 * DisableItemsContainer open and close the skins panel and move menu input to and from
 * boardItemsMenu.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Controllers.InputButton;
using Assets.Scripts.Controllers.Touch;
using Assets.Scripts.Core;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.View.Menu;
using Holoville.HOTween;
using UnityEngine;
using App.View.Screens;
using GameObjectManager = Assets.Scripts.Core.GameObjectManager;

namespace App.View.Interface
{
    public class BoardSceeen : ScreenComponent
    {

        /// <summary>
        /// The sub-menus are created with the screen; InitChilds initialises them, and the show,
        /// hide and items methods toggle them.
        /// </summary>
        public Assets.Scripts.View.Menu.BoardItemsMenu boardItemsMenu = new Assets.Scripts.View.Menu.BoardItemsMenu();
        public Assets.Scripts.View.Menu.BoardLevelsMenu boardLevelsMenu = new Assets.Scripts.View.Menu.BoardLevelsMenu();
        public Assets.Scripts.View.Menu.BoardWorkshopMenu boardWorkshopMenu = new Assets.Scripts.View.Menu.BoardWorkshopMenu();

        private GameObject FlyersContainer;
        private GameObject PinsContainer;

        private GameObject _touchBackButton;

        /// <summary>
        /// flyerList is what GetFlyerOnBoard searches; pins and pinsClipped map a level number to
        /// its pin object and to its clipped reveal sprite.
        /// </summary>
        private List<FlyerOnBoard> flyerList = new List<FlyerOnBoard>();
        private Dictionary<int, GameObject> pins = new Dictionary<int, GameObject>();
        private Dictionary<int, tk2dClippedSprite> pinsClipped = new Dictionary<int, tk2dClippedSprite>();

        private bool initFlyers = false;

        public GameObject itemsContainer;
        private TKText ItemsTitle, ItemsTitleShadow;
        /// <summary>
        /// Last skin description written to the title; OnHide and DisableItemsContainer reset it to
        /// empty so the next check rewrites the title.
        /// </summary>
        private string currentItemName = string.Empty;

        private TKText scoreTitle;
        private TKText scoreValue;

        private TKText timeTitle;
        private TKText timeValue;

        /// <summary>
        /// The pin loop stops below this value, so pins are looked up for levels 1 to 14.
        /// </summary>
        private const int MAX_LEVEL_COUN = 15;

        public BoardSceeen() : base(string.Empty, 200)
        {
            
        }	

        public override void PreInit()
        {
            SetBundlPrefab("screen", "BoardScreen");
        }

        /// <summary>
        /// Pin1 is stored directly and has no clipped entry. Pins 2 to 14 and their clipped sprites
        /// are added only when found, and they start hidden until InitPins reveals them.
        /// boardWorkshopMenu is initialised only outside touch mode.
        /// </summary>
        protected override void InitChilds()
        {
            boardItemsMenu.Init(199);
            boardLevelsMenu.Init(199);
            if (!TouchController.TouchMobileMode)
            {
                boardWorkshopMenu.Init(199);
            }

            FlyersContainer = GameObjectManager.GOManager.GetChildByName(_clip, "FlyersContainer");
            PinsContainer = GameObjectManager.GOManager.GetChildByName(_clip, "PinsContainer");

            pins.Add(1, GameObjectManager.GOManager.GetChildByName(PinsContainer, "Pin1"));
            for (int i = 2; i < MAX_LEVEL_COUN; i++)
            {
                GameObject pin = GameObjectManager.GOManager.GetChildByName(PinsContainer, "Pin" + i.ToString());
                GameObject clipped = GameObjectManager.GOManager.GetChildByName(PinsContainer, "Pin" + i.ToString() + "clipped");
                if (pin != null)
                {
                    pins.Add(i, pin);
                    pin.SetActive(false);
                }

                if (clipped != null)
                {
                    tk2dClippedSprite clippedSprite = clipped.GetComponent<tk2dClippedSprite>();
                    pinsClipped.Add(i, clippedSprite);
                    clippedSprite.gameObject.SetActive(false);
                }
            }

            itemsContainer = GameObjectManager.GOManager.GetChildByName(_clip, "ItemsContainer");

            GameObject ItemNameContainer = GameObjectManager.GOManager.GetChildByName(itemsContainer, "ItemNameContainer");
            ItemsTitle = new TKText(GameObjectManager.GOManager.GetChildByName(ItemNameContainer, "ItemsTitle"));
            ItemsTitleShadow = new TKText(GameObjectManager.GOManager.GetChildByName(ItemNameContainer, "ItemsTitleShadow"));

            GameObject TitleContainer = GameObjectManager.GOManager.GetChildByName(itemsContainer, "TitleContainer");
            TKText Title = new TKText(GameObjectManager.GOManager.GetChildByName(TitleContainer, "ItemsTitle"));
            TKText TitleShadow = new TKText(GameObjectManager.GOManager.GetChildByName(TitleContainer, "ItemsTitleShadow"));

            // The skins panel starts hidden until SelectItemsMenu.
            itemsContainer.SetActive(false);

            string skinsText = Lang.Transl("Skins").ToUpper();
            Title.SetText(skinsText);
            TitleShadow.SetText(skinsText);

            GameObject scoreContainer = GameObjectManager.GOManager.GetChildByName(_clip, "ScoreContainer");
            GameObject scoreTextContainer = GameObjectManager.GOManager.GetChildByName(scoreContainer, "ScoreTextContainer");
            scoreTitle = new TKText(GameObjectManager.GOManager.GetChildByName(scoreTextContainer, "Title"));
            scoreValue = new TKText(GameObjectManager.GOManager.GetChildByName(scoreTextContainer, "Value"));

            scoreTitle.SetText(Lang.Transl("score").ToUpper());
            scoreValue.SetText("0");

            GameObject timeTextContainer = GameObjectManager.GOManager.GetChildByName(scoreContainer, "TimeTextContainer");
            timeTitle = new TKText(GameObjectManager.GOManager.GetChildByName(timeTextContainer, "Title"));
            timeValue = new TKText(GameObjectManager.GOManager.GetChildByName(timeTextContainer, "Value"));

            timeTitle.SetText(Lang.Transl("time").ToUpper());
            timeValue.SetText("00:00:00");

            InitFlyers();
        }

        /// <summary>
        /// Wraps the back button in a GestureButton that calls OnClickOptions, labels it with the
        /// translated Back text and attaches the back-button animation from
        /// InputButtonSignController. OnShow runs this on every show in touch mode.
        /// </summary>
        private void InitTouchBackButton()
        {
            var b = new App.Core.ButtonsManager.GestureButton(_touchBackButton, OnClickOptions);
            b.SetLabel(Lang.Transl("Back").ToUpper());
            b.SetLabelColors(Color.white, Gui.GuiPupUpUltramarineShadow);
            b.SetActiveLabelColors(Color.white, Gui.GuiPupUpUltramarineShadow);

            b.SetAnimation(InputButtonSignController.Instance.GetBackButton());
        }

        /// <summary>
        /// Two zero-length scale tweens give press feedback: the button snaps to 95% scale and,
        /// after a 0.1 second delay, back to full size, and only then are the title screen's
        /// options opened.
        /// </summary>
        private void OnClickOptions()
        {
            HOTween.To(_touchBackButton.transform, 0.0f, new TweenParms()
            .Prop("localScale", new Vector3(0.95f, 0.95f, 0.95f))
            .Ease(EaseType.Linear)
            );

            HOTween.To(_touchBackButton.transform, 0.0f, new TweenParms()
            .Delay(0.1f)
            .Prop("localScale", Vector3.one)
            .Ease(EaseType.Linear)
            .OnComplete(delegate()
            {
                Gui.TitleScrn.ShowOptions();
            })
            );
        }


        public void InitFlyers()
        {
        }

        public void UpdateFlyers()
        {
        }

        /// <summary>
        /// Linear search returning the first flyer with the given level number, or null if none
        /// matches.
        /// </summary>
        public FlyerOnBoard GetFlyerOnBoard(int levelNum)
        {
            foreach (FlyerOnBoard flyer in flyerList)
            {
                if (flyer.levelNumber == levelNum)
                    return flyer;
            }

            return null;
        }

        public void HideBackButton()
        {
            GameObjectManager.GOManager.SetActive(_touchBackButton, false);
        }

        protected override void DestructChilds()
        {
            
        }

        public override void OnCompleteShow()
        {
            base.OnCompleteShow();
        }

        /// <summary>
        /// _touchBackButton is looked up on every show, before HideBackButton or
        /// InitTouchBackButton use it. The title starts with the translated select skin text. The
        /// registered CheckCurrentItemName replaces it as soon as the menu's description differs
        /// from currentItemName; since OnHide left that empty, the default text stays only while
        /// the description is also empty.
        /// </summary>
        protected override void OnShow()
        {
            InitFlyers();
            InitPins();
            UpdateFlyers();

            boardLevelsMenu.Show();
            boardWorkshopMenu.Show();

            _touchBackButton = GameObjectManager.GOManager.GetChildByName(_clip, "TouchButtonBack");
            if (!TouchController.TouchMobileMode)
            {
                HideBackButton();
            }
            else
            {
                _touchBackButton.SetActive(true);
                InitTouchBackButton();
            }

            var itemName = Lang.Transl("select skin").ToUpper();
            
            ChangeItemName(itemName);
            FrameCreator.AddGUI(CheckCurrentItemName);

        }

        /// <summary>
        /// Reverses OnShow: hides the panel and sub-menus, releases menu input, stops the
        /// registered name check and clears currentItemName.
        /// </summary>
        protected override void OnHide()
        {
            itemsContainer.SetActive(false);

            boardItemsMenu.Hide();
            boardLevelsMenu.Hide();
            boardWorkshopMenu.Hide();

            MenuInputManager.Instance.SetMenuContext(null);
            FrameCreator.RemoveGUI(CheckCurrentItemName);
            currentItemName = string.Empty;
        }

        /// <summary>
        /// Resumes play by hiding the pause screen directly rather than through Gui.ShowScreen, so
        /// the navigation history is untouched; the menu context and the touch menu flag are
        /// cleared as well.
        /// </summary>
        public void Continue()
        {
            MenuInputManager.Instance.SetMenuContext(null);
            Gui.GamePauseScrn.Hide();
            GameController.Instance.Paused = false;
            KillerTouchGui.MenuPressed = false;
        }

        /// <summary>
        /// Rewrites the title only when the description changes, so repeated calls do nothing while
        /// the selected skin stays the same.
        /// </summary>
        public void CheckCurrentItemName()
        {
            string desription = boardItemsMenu.GetDescritionFromPlayerType();
            if (!currentItemName.Equals(desription))
            {
                currentItemName = desription;
                ChangeItemName(currentItemName);
            }
        }
        public void ChangeItemName(string name)
        {
            ItemsTitle.SetText(name);
            ItemsTitleShadow.SetText(name);
        }

        /// <summary>
        /// Shows the skins panel, refreshes its items and makes boardItemsMenu the target of menu
        /// input; outside touch mode the workshop play button is shown too.
        /// </summary>
        public void SelectItemsMenu()
        {
            itemsContainer.SetActive(true);
            boardItemsMenu.Show();
            boardItemsMenu.UpdateItemsMenu();
            boardItemsMenu.SelectFirstActive();

            MenuInputManager.Instance.SetMenuContext(boardItemsMenu);
            boardItemsMenu.SelectFirstActive();

            if (!TouchController.TouchMobileMode)
            {
                boardWorkshopMenu.ShowPlayBtn();
            }
        }

        /// <summary>
        /// Treats CurrentLevelNum from the save data as the reached level. Example with 4: pins 1
        /// to 4 become active, clipped sprites 2 and 3 are fully revealed, and clipped sprite 4
        /// starts at zero width and is revealed over 0.3 seconds after a 1 second delay. Pins are
        /// only switched on here, never off.
        /// </summary>
        void InitPins()
        {
            int lastCompleteLevelNum = SaveGameController.Instance.GetSaveGameData().CurrentLevelNum;

            foreach (int pinNum in pins.Keys)
            {
                if (pinNum <= lastCompleteLevelNum)
                {
                    pins[pinNum].SetActive(true);
                }
            }

            foreach (int pinNum in pinsClipped.Keys)
            {
                if (pinNum > 1 && pinNum < lastCompleteLevelNum)
                {
                    pinsClipped[pinNum].gameObject.SetActive(true);
                    pinsClipped[pinNum].ClipRect = new Rect(0, 0, 1, 1);
                }

                if (pinNum > 1 && pinNum == lastCompleteLevelNum)
                {
                    pinsClipped[pinNum].gameObject.SetActive(true);
       
                    pinsClipped[pinNum].ClipRect = new Rect(0, 0, 0, 1);
                    HOTween.To(pinsClipped[pinNum], 0.3f,
                        new TweenParms().
                        Prop("ClipRect", new Rect(0, 0, 1, 1), true).
                        Ease(EaseType.EaseInOutSine).
                        Delay(1.0f));
                }
            }
        }

        /// <summary>
        /// Splits time with integer division into hours, minutes and seconds. Example: 3725 gives
        /// 62 minutes and 5 seconds, then 1 hour and 2 minutes, shown as 01:02:05. Hours of 100 or
        /// more print with more than two digits.
        /// </summary>
        public void UpdateScoreAndTime(int score, int time)
        {
            scoreValue.SetText(score.ToString().ToUpper());

            float minutes = Mathf.Floor((float)(time / 60));
            int sec = time % 60;
            int hour = 0;

            if (minutes >= 60)
            {
                hour = (int)Mathf.Floor(minutes / 60);
                minutes -= hour * 60;
            }

            string timeText = hour.ToString("00") + ":" + minutes.ToString("00") + ":" + sec.ToString("00");
            timeValue.SetText(timeText.ToUpper());
        }

        /// <summary>
        /// Counterpart of SelectItemsMenu: hides the panel and menu, clears currentItemName so the
        /// next check rewrites the title, and outside touch mode hides the play button.
        /// </summary>
        public void DisableItemsContainer()
        {
            itemsContainer.SetActive(false);
            boardItemsMenu.Hide();
            currentItemName = string.Empty;

            if (!TouchController.TouchMobileMode)
            {
                boardWorkshopMenu.HidePlayBtn();
            }
        }


        public void PlayCurrentInputSignAnimation()
        {
        }
    }

    /// <summary>
    /// Pairs a level number with its flyer object and that object's Enabled and Disabled children,
    /// found by name in the constructor.
    /// </summary>
    public class FlyerOnBoard
    {
        public int levelNumber;
        public GameObject flyer;

        public GameObject enabled, disabled;

        public FlyerOnBoard(int num, GameObject go)
        {
            levelNumber = num;
            flyer = go;

            enabled = GameObjectManager.GOManager.GetChildByName(flyer, "Enabled");
            disabled = GameObjectManager.GOManager.GetChildByName(flyer, "Disabled");
        }
    }
}
