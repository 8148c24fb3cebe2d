/*
 * Static registry and navigator for the game's screens and pop-ups. InitMainScreens creates and
 * initialises every screen object and the GameShadow transition, and it must run before any
 * navigation because GetScreen returns the static fields it fills. ShowScreen and
 * ShowScreenSpecial switch screens, optionally inside the shadow transition, and push the outgoing
 * screen type onto a history list. BackScreen pops that list to return to the previous screen. The
 * current screen is tracked only by _screenType, and each screen's OnlyHide flag links a forward
 * switch to how the matching back step reshows that screen.
 */
using System;
using System.Collections.Generic;
using App.View.Interface;
using App.View.Screens;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.InputButton;
using Assets.Scripts.Controllers.Touch;
using Assets.Scripts.Core;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.View.Menu;
using Assets.Scripts.View.Screens;
using Assets.Scripts.View.Windows;
using UnityEngine;
using GameObjectManager = Assets.Scripts.Core.GameObjectManager;


namespace App.View
{
    static public class Gui
    {
        #region Static fileds
        public static GestureBlock GestureBlock;

        /// <summary>
        /// Each screen field is filled once by InitMainScreens and reached through GetScreen by its
        /// ScreenType; until then they are null.
        /// </summary>
        public static GameShadow Shadow;
        public static TitleScreen TitleScrn;
        public static GameScreen GameScrn;
        public static GamePauseScreen GamePauseScrn;
        public static SplashScreen SplashScrn;
        public static BoardSceeen BoardScrn;
        public static BlackScreen BlackScrn;
        public static WinScreen WinScrn;
        public static CutscenesMenu CutsceneMenu;
        public static WorkshopMainScreen WorkshopMainScrn;
        public static ErrorWindow ErrorWindow;
        public static ConsoleScreen ConsoleScreen;
        public static WinRateWindow WinRateWindow;
        public static WinPlayNextWindow WinPlayNextWindow;
        public static ControlsSelectorPopUp ControlsSelectorPopUp;
        public static CloudSynchronizePopUp CloudSynchronizePopUp;

        /// <summary>
        /// Holds the instance created by Init from the ScreenContainer prefab; stays null if the
        /// prefab does not load.
        /// </summary>
        private static GameObject _screenContainer = null;
        private static GameObject _windowsContainer = null;
        private static GameObject _messagesContainer = null;
        private static GameObject _messagesContentContainer = null;
       
		#endregion

        /// <summary>
        /// Each call loads the prefab by resource path, instantiates a new copy and replaces the
        /// stored reference.
        /// </summary>
        public static void Init(int zIndex = 0)
        {
            GameObject gui = GameObjectManager.GOManager.Load("Gui/GuiContainer/ScreenContainer");
            if (gui != null)
                _screenContainer = GameObjectManager.GOManager.Instantiate(gui);
        }

        public static GameObject WindowsContainer()
        {
            return _windowsContainer;
        }

        public static GameObject MessagesContainer()
        {
            return _messagesContainer;
        }

        public static GameObject MessagesContentContainer()
        {
            return _messagesContentContainer;
        }

        public static GameObject ScreenContainer()
        {
            return _screenContainer;
        }

        /// <summary>
        /// _screenType is the screen currently shown, so the first ShowScreen hides the board
        /// screen. _prevScrens is the back-navigation stack with the newest entry at the end, and
        /// _prevData receives the data of each recorded switch.
        /// </summary>
        private static ScreenType _screenType = ScreenType.BoardSceeen;
        private static List<ScreenType> _prevScrens = new List<ScreenType>();
        private static List<object> _prevData = new List<object>();

        /// <summary>
        /// Shared text and shadow colours as RGBA bytes from 0 to 255; the fourth value is alpha,
        /// so 125 or 115 gives a partly transparent shade.
        /// </summary>
        public static Color32 GuiTextRed = new Color32(205, 0, 2, 255);
        public static Color32 GuiTextUltramarine = new Color32(50, 4, 120, 255);
        public static Color32 GuiTextUltraGreen = new Color32(0, 206, 126, 255);
        public static Color32 GuiTextGreen = new Color32(21, 133, 9, 255);
        public static Color32 GuiTextBlue = new Color32(6, 58, 123, 255);
        public static Color32 GuiTextDarkBlue = new Color32(56, 55, 163, 255);
        public static Color32 GuiTextNA = new Color32(62, 57, 76, 255);
        public static Color32 GuiTextNABG = new Color32(14, 22, 32, 255);

        public static Color32 GuiPupUpBlueShadow = new Color32(1, 109, 172, 255);
        public static Color32 GuiPupUpRedShadow = new Color32(193, 0, 2, 255);
        public static Color32 GuiPupUpYellowShadow = new Color32(158, 126, 18, 255);
        public static Color32 GuiPupUpUltramarineShadow = new Color32(96, 0, 255, 125);

        public static Color32 GuiGamePauseTitleShadow = new Color32(22, 28, 25, 255);
        public static Color32 GuiGamePauseMenuActiveShadow = new Color32(18, 9, 0, 179);
        public static Color32 GuiGamePauseMenu = new Color32(204, 196, 107, 255);
        public static Color32 GuiGamePauseMenuShadow = new Color32(255, 0, 0, 115);

        #region Screen functions
        /// <summary>
        /// Keys for GetScreen; None, and any value without a branch there, maps to null.
        /// </summary>
        public enum ScreenType
        {
            None,
            TitleScreen,
            GameScreen,
            GamePauseScreen,
            BoardSceeen,
            BlackScreen,
            WinScreen,
            WorkshopMainScreen,
            ErrorWindow,
            ConsoleScreen,
            SplashScreen,
            WinRateWindow,
            WinPlayNextWindow,
            ControlsSelectorPopUp,
            CloudSynchronizePopUp,
        }

        public static int counter = 0;

        /// <summary>
        /// With shadow on, the target screen is asked before the transition whether it must load
        /// content for data, and its IsCompleteLoadContent check is handed to the shadow so the
        /// transition can wait for loading. The first delegate performs the actual switch, and the
        /// second calls OnCompleteShow on whichever screen is current when the shadow finishes.
        /// With shadow off the switch happens at once and OnCompleteShow is not called here.
        /// </summary>
        public static void ShowScreen(ScreenType nextType, object data = null, bool shadow = true, bool closeCurrent = false, bool onlyHideCurrent = false)
        {
            if (shadow)
            {
                ScreenComponent screenSomponent = GetScreen(nextType);
                Func<bool> loadCompleteFunc = null;
                bool needLoad = false;
                if (screenSomponent != null)
                {
                    loadCompleteFunc = screenSomponent.IsCompleteLoadContent;
                    needLoad = screenSomponent.NeedLoadContent(data);
                }

                Shadow.ShowAndHide(delegate
                {
                    ShowScreenAction(nextType, data, closeCurrent,onlyHideCurrent);
                }, delegate
                {
                    ScreenComponent screen = GetScreen(_screenType);
                    if (screen != null)
                    {
                        screen.OnCompleteShow();
                    }
                }, needLoad, loadCompleteFunc);
            }
            else
            {
                ShowScreenAction(nextType, data, closeCurrent, onlyHideCurrent);
            }
        }

        /// <summary>
        /// Same flow as ShowScreen, but data has no default. On the shadow path only, the switch
        /// also queues TouchGuiController.ShowObjectiveText through FrameCreator with a delay value
        /// of 40.
        /// </summary>
        public static void ShowScreenSpecial(ScreenType nextType, object data, bool shadow = true, bool closeCurrent = false, bool onlyHideCurrent = false)
        {
            if (shadow)
            {
                ScreenComponent screenSomponent = GetScreen(nextType);
                Func<bool> loadCompleteFunc = null;
                bool needLoad = false;
                if (screenSomponent != null)
                {
                    loadCompleteFunc = screenSomponent.IsCompleteLoadContent;
                    needLoad = screenSomponent.NeedLoadContent(data);
                }

                Shadow.ShowAndHide(delegate
                {
                    ShowScreenAction(nextType, data, closeCurrent, onlyHideCurrent);
                    FrameCreator.AddDelayedTask(40, string.Empty, TouchGuiController.ShowObjectiveText);
                }, delegate
                {
                    ScreenComponent screen = GetScreen(_screenType);
                    if (screen != null)
                    {
                        screen.OnCompleteShow();
                    }
                }, needLoad, loadCompleteFunc);
            }
            else
            {
                ShowScreenAction(nextType, data, closeCurrent,onlyHideCurrent);
            }
        }

        /// <summary>
        /// Does nothing when the target type has no screen. Otherwise, unless closeCurrent is set,
        /// it records data and the outgoing type so BackScreen can return there; with closeCurrent
        /// the outgoing screen is left out of the history. The current screen's OnlyHide flag is
        /// stored so a later BackScreenAction reshows it with ShowWithOutExit instead of a full
        /// Show.
        /// </summary>
        private static void ShowScreenAction(ScreenType nextType, object data, bool closeCurrent = false, bool onlyHideCurrent = false)
        {
            ScreenComponent currentScreen = GetScreen(_screenType);
            ScreenComponent nextScreen = GetScreen(nextType);
            if (nextScreen != null)
            {
                if (!closeCurrent)
                {
                    _prevData.Add(data);
                    _prevScrens.Add(_screenType);
                }

                currentScreen.OnlyHide = onlyHideCurrent;

                if (onlyHideCurrent)
                {

                    // Hides without the exit step; it is paired with ShowWithOutExit on the way
                    // back.
                    currentScreen.HideWithOutExit();
                }
                else
                {
                    currentScreen.Hide();
                }
                
                // _screenType is updated before Show, so IsCurrentScreen already reports the new
                // screen while Show runs.
                _screenType = nextType;
                nextScreen.Show(data);
            }
        }

        /// <summary>
        /// Returns at once when there is no history. With shadow on, it peeks at the top entry
        /// without removing it, asks that screen whether it needs content loaded (called without
        /// data), and runs BackScreenAction inside the transition.
        /// </summary>
        public static void BackScreen(bool shadow = true)
        {
            if (_prevScrens.Count == 0)
                return;

            if (shadow)
            {
                bool needLoad = false;
                ScreenComponent screenSomponent = null;
                Func<bool> loadCompleteFunc = null;
                if (_prevScrens.Count > 0)
                {
                    ScreenType nextType = _prevScrens[_prevScrens.Count - 1];
                    screenSomponent = GetScreen(nextType);
                    if (screenSomponent != null)
                    {
                        loadCompleteFunc = screenSomponent.IsCompleteLoadContent;
                        needLoad = screenSomponent.NeedLoadContent();
                    }
                }

                Shadow.ShowAndHide(BackScreenAction, null, needLoad, loadCompleteFunc);
            }
            else
            {
                BackScreenAction();
            }
        }

        /// <summary>
        /// Pops the newest history entry and swaps to it. When that entry equals the current type,
        /// or its screen is missing, nothing changes and the entry stays in the list. Example:
        /// after Board, then Title, then Game, the list is [Board, Title] with Game current; one
        /// back step hides Game, shows Title and leaves [Board].
        /// </summary>
        private static void BackScreenAction()
        {
            if (_prevScrens.Count == 0)
                return;

            ScreenType nextType = _prevScrens[_prevScrens.Count - 1];
            if (_screenType != nextType)
            {
                ScreenComponent currentScreen = GetScreen(_screenType);
                ScreenComponent nextScreen = GetScreen(nextType);
                if (nextScreen != null)
                {
                    _prevScrens.RemoveAt(_prevScrens.Count - 1);
                    _screenType = nextType;
                    currentScreen.Hide();
                    // OnlyHide was set when this screen was left through ShowScreenAction. It is
                    // cleared after use so a later return does a full Show.
                    if (nextScreen.OnlyHide)
                    {
                        nextScreen.ShowWithOutExit();
                    }
                    else
                    {
                        nextScreen.Show();
                    }

                    nextScreen.OnlyHide = false;
                    // OnCompleteShow is registered on the shadow here, because BackScreen passes
                    // no completion delegate.
                    Shadow.AddOnComplete(nextScreen.OnCompleteShow);
                }
            }
        }

        /// <summary>
        /// Hides the current screen but leaves _screenType and the history unchanged.
        /// </summary>
        public static void CloseCurrentScreen()
        {
            ScreenComponent currentScreen = GetScreen(_screenType);
            if (currentScreen != null)
            {
                currentScreen.Hide();
            }
        }

        /// <summary>
        /// Reference comparison against the screen mapped to _screenType.
        /// </summary>
        static public bool IsCurrentScreen(ScreenComponent screenComp)
        {
            ScreenComponent currentScreen = GetScreen(_screenType);
            return currentScreen == screenComp;
        }

        /// <summary>
        /// Maps an enum value to its static field. CutsceneMenu has no ScreenType and is never
        /// returned.
        /// </summary>
        private static ScreenComponent GetScreen(ScreenType type)
        {
            if (type == ScreenType.TitleScreen)
                return TitleScrn;
            if (type == ScreenType.GameScreen)
                return GameScrn;
            if (type == ScreenType.GamePauseScreen)
                return GamePauseScrn;
            if (type == ScreenType.SplashScreen)
                return SplashScrn;
            if (type == ScreenType.BoardSceeen)
                return BoardScrn;
            if (type == ScreenType.BlackScreen)
                return BlackScrn;
            if (type == ScreenType.WinScreen)
                return WinScrn;
            if (type == ScreenType.WorkshopMainScreen)
                return WorkshopMainScrn;
            if (type == ScreenType.ErrorWindow)
                return ErrorWindow;
            if (type == ScreenType.ConsoleScreen)
                return ConsoleScreen;
            if (type == ScreenType.WinRateWindow)
                return WinRateWindow;
            if (type == ScreenType.WinPlayNextWindow)
                return WinPlayNextWindow;
            if (type == ScreenType.ControlsSelectorPopUp)
                return ControlsSelectorPopUp;
            if (type == ScreenType.CloudSynchronizePopUp)
                return CloudSynchronizePopUp;
            return null;
        }
        #endregion

        /// <summary>
        /// Must run before any ShowScreen or BackScreen, since Shadow and every screen field are
        /// null until here. Gestures are initialised first, then the shadow, then each screen is
        /// constructed and given Init; the title screen also gets PlatformCorection after its Init.
        /// </summary>
        public static void InitMainScreens()
        {
            App.Core.InputManager.Gestures.Init();

            GestureBlock = new GestureBlock();

            Shadow = new GameShadow();
            Shadow.Init();

            TitleScrn = new TitleScreen();
            TitleScrn.Init();
            TitleScrn.PlatformCorection();

            GameScrn = new GameScreen();
            GameScrn.Init();

            GamePauseScrn = new GamePauseScreen();
            GamePauseScrn.Init();

            SplashScrn = new SplashScreen();
            SplashScrn.Init();

            BoardScrn = new BoardSceeen();
            BoardScrn.Init();

            BlackScrn = new BlackScreen();
            BlackScrn.Init();
            
            WinScrn = new WinScreen();
            WinScrn.Init();

            WorkshopMainScrn = new WorkshopMainScreen();
            WorkshopMainScrn.Init();

            ErrorWindow = new ErrorWindow();
            ErrorWindow.Init();

            WinRateWindow = new WinRateWindow();
            WinRateWindow.Init();

            WinPlayNextWindow = new WinPlayNextWindow();
            WinPlayNextWindow.Init();

            ConsoleScreen = new ConsoleScreen();
            ConsoleScreen.Init();

            ControlsSelectorPopUp = new ControlsSelectorPopUp();
            ControlsSelectorPopUp.Init();

            CloudSynchronizePopUp = new CloudSynchronizePopUp();
            CloudSynchronizePopUp.Init();
        }

        public static void HideAll()
        {

        }

        public static void UpdateCurrentInputSignAnimation()
        {

        }
    }
}
