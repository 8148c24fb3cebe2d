/*
 * Drives the game's menus end to end from a cold start. Menus.Start clears the engine loop,
 * deletes the save (and the prefs unless kept), forces the in-memory save and options to be read
 * again, then loads scene "MainMenu" and runs frames until the title menu takes input. Tests then
 * send keys or taps through Menus.Key and Menus.Tap, each of which advances a fixed number of
 * frames, and check which menus show, which labels are white, and what the save, options and
 * loader entry point hold. Singletons and files under persistentDataPath outlive a test, so tests
 * that change language, prefs or the DRM flag undo it at their end.
 */
using System.IO;
using System.Reflection;
using App.View;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.Touch;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Npc;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The menus as the Player runs them: scene "MainMenu" from Player.Scenes.Build, keys through Input and
	// MenuInputManager, taps through Gestures, on the shipped prefabs.
	internal static class Menus
	{
		/// <summary>
		/// Path prefix of the title menu's buttons; a button name is appended, e.g. Title +
		/// "Button0" is Continue.
		/// </summary>
		internal const string Title = "ScreenContainer(Clone)/TitleScreenMenu(Clone)/Menu/Buttons/";

		/// <summary>
		/// The save file and the PlayerPrefs text file both sit in persistentDataPath, so deleting
		/// them here removes what a run before wrote.
		/// </summary>
		internal static string Data(string file)
		{
			return Path.Combine(Application.persistentDataPath, file);
		}

		// A fresh start (no save, default options unless keepPrefs) up to the title screen with its input.
		internal static void Start(bool phone = false, bool levelOneOpen = false, bool keepPrefs = false)
		{
			if (keepPrefs)
			{
				// The run before ends as the Player ends it, writing PlayerPrefs.
				EngineLoop.Shutdown();
			}
			// Reset comes after Shutdown, so the earlier run's prefs are already written when its
			// engine state is dropped.
			EngineLoop.Reset();
			TestSetup.ClearFrameCreator();
			// Without this file the title offers no Continue, unless levelOneOpen writes a new
			// save below.
			File.Delete(Data("savedGames.gd"));
			// The save and the options live in memory for the whole run, as in the game: a new run reads them again.
			typeof(SaveGameController).GetField("saveGame", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(SaveGameController.Instance, null);
			// Both fields are private and found by name, so if one is renamed GetField returns
			// null and SetValue throws.
			typeof(GameOptionsController).GetField("isLoaded", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(GameOptionsController.Instance, false);
			if (!keepPrefs)
			{
				File.Delete(Data("PlayerPrefs.txt"));
			}
			// One NextLevel on a fresh save, written to disk, gives a save with Lvl01 open and a
			// usable Continue, which later tests start from.
			if (levelOneOpen)
			{
				SaveGameController.Instance.CreateNewSaveGameData();
				SaveGameController.Instance.GetSaveGameData().NextLevel();
				SaveGameController.Instance.Save(false, false);
			}
			if (phone)
			{
				// The Android platform brings up the mobile title menu and touch mode, as
				// PhoneMenusWorkByTap checks.
				Application.platform = RuntimePlatform.Android;
			}
			Application.SceneLoader = Player.Scenes.Build;
			AppLoaderMainMenu.appLoaderAction = AppLoaderMainMenu.AppLoaderAction.OpenTitleMenu;
			Application.LoadLevel("MainMenu");
			// Two frames let the splash appear before it is checked.
			EngineLoop.RunFrames(2);
			// On desktop Return skips a shown splash; on phone it runs out by itself, so the phone
			// run waits 220 frames instead of 40.
			if (Gui.SplashScrn.IsShow() && !phone)
			{
				Key(KeyCode.Return);
			}
			EngineLoop.RunFrames(phone ? 220 : 40);
		}

		/// <summary>
		/// Each press is followed by three frames so the menu handles it and starts any transition
		/// before the next press; times 3 moves three rows.
		/// </summary>
		internal static void Key(KeyCode key, int times = 1)
		{
			for (int i = 0; i < times; i++)
			{
				Input.PressKey(key);
				EngineLoop.RunFrames(3);
			}
		}

		// The screen point of a menu object, seen through the camera of its root (the menus' own camera).
		internal static Vector2 Point(string path)
		{
			// GameObject.Find returns null for a path not in the scene, so .transform then throws.
			Transform t = GameObject.Find(path).transform;
			// The root's own camera is used instead of Camera.main, because a level's camera can
			// move away from the menus' origin.
			return t.root.GetComponentInChildren<Camera>().WorldToScreenPoint(t.position);
		}

		internal static void Tap(string path)
		{
			Vector2 point = Point(path);
			// A Began touch, one frame, then an Ended touch at the same point make one tap; the 15
			// frames after it let the menu react.
			Input.SetTouches(new Touch { position = point, phase = TouchPhase.Began });
			EngineLoop.RunFrames(1);
			Input.SetTouches(new Touch { position = point, phase = TouchPhase.Ended });
			EngineLoop.RunFrames(15);
		}

		internal static string Text(string path)
		{
			return GameObject.Find(path + "/Label").GetComponent<tk2dTextMesh>().text;
		}

		internal static bool Selected(string path)
		{
			// The menus colour the selected row's label white; a greyed row uses Gui.GuiTextNA, so
			// it never reads as selected.
			return GameObject.Find(path + "/Label").GetComponent<tk2dTextMesh>().color == Color.white;
		}
	}

	public class MenuTests
	{
		private const string Options = "ScreenContainer(Clone)/OptionsMenu(Clone)/Menu/Buttons/";

		[Fact]
		public void StartShowsTheTitleWithContinueGreyedWithoutASave()
		{
			Menus.Start();
			Assert.True(Gui.TitleScrn.titleScreenMenu.IsShow());
			Assert.Equal("CONTINUE", Menus.Text(Menus.Title + "Button0"));
			// Without a save, Continue is drawn in the not-available colour.
			Assert.Equal((Color)Gui.GuiTextNA, GameObject.Find(Menus.Title + "Button0/Label").GetComponent<tk2dTextMesh>().color);
			// Selection starts on New game (Button1) when Continue is greyed.
			Assert.True(Menus.Selected(Menus.Title + "Button1"));
			// Up from New game skips the greyed Continue and wraps to Quit.
			Menus.Key(KeyCode.UpArrow);
			Assert.True(Menus.Selected(Menus.Title + "Button3"));
			Assert.False(Menus.Selected(Menus.Title + "Button0"));
		}

		[Fact]
		public void NewGameWithoutASaveSavesAndPlaysTheIntroThenTheTutorial()
		{
			Menus.Start();
			// Return on New game: with no save there is no rewrite popup, and the cutscene scene
			// loads at once with a save already written.
			Menus.Key(KeyCode.Return);
			Assert.Equal("cutscene", Application.loadedLevelName);
			Assert.True(SaveGameController.Instance.SaveGameDataExists());
			Assert.Equal(CutsceneController.CutscenesEn.Intro, EnterPointCutscene.Cutscene);
			// 150 frames let the intro end and return to MainMenu, and 30 more reach the game
			// screen on the tutorial level.
			EngineLoop.RunFrames(150);
			Assert.Equal("MainMenu", Application.loadedLevelName);
			EngineLoop.RunFrames(30);
			Assert.True(Gui.IsCurrentScreen(Gui.GameScrn));
			Assert.Equal(LevelManager.Levels.DevLv08Tutorial, AppLoaderMainMenu.enterPoint.Level);
		}

		[Fact]
		public void NewGameOverASaveAsksFirstAndKeepsABackup()
		{
			Menus.Start(levelOneOpen: true);
			// With a save, selection starts on Continue (Button0), so one Down reaches New game.
			Menus.Key(KeyCode.DownArrow);
			Menus.Key(KeyCode.Return);
			Assert.True(Gui.TitleScrn.rewriteSaveGamePopUp.IsShow());
			// Escape closes the popup and hands input back to the title menu, checked through the
			// menu context.
			Menus.Key(KeyCode.Escape);
			Assert.False(Gui.TitleScrn.rewriteSaveGamePopUp.IsShow());
			Assert.Same(Gui.TitleScrn.titleScreenMenu, MenuInputManager.Instance.GetMenuContext());

			Menus.Key(KeyCode.Return);
			Assert.True(Gui.TitleScrn.rewriteSaveGamePopUp.IsShow());
			Menus.Key(KeyCode.Return);
			Assert.Equal("cutscene", Application.loadedLevelName);
			// The old save is kept as savedGames.gd.tmp.* backups; they are deleted at the end so
			// a later run of this check is not met by leftovers.
			Assert.NotEmpty(Directory.GetFiles(Application.persistentDataPath, "savedGames.gd.tmp.*"));
			// The new save starts with Lvl01 closed, unlike the one levelOneOpen wrote.
			Assert.False(SaveGameController.Instance.GetSaveGameData().IsLevelOpen(LevelManager.Levels.Lvl01));
			foreach (string backup in Directory.GetFiles(Application.persistentDataPath, "savedGames.gd.tmp.*"))
			{
				File.Delete(backup);
			}
		}

		[Fact]
		public void ContinueOpensTheBoardOnTheSavedLevel()
		{
			Menus.Start(levelOneOpen: true);
			SaveGameData save = SaveGameController.Instance.GetSaveGameData();
			// The loop calls NextLevel for PlayedLevelNum 1 and 2; with the call in Start that is
			// three in all, set on the in-memory save without writing it.
			for (save.PlayedLevelNum = 1; save.PlayedLevelNum <= 2; save.PlayedLevelNum++)
			{
				save.NextLevel();
			}
			save.CurrentLevelNum = 2;
			Assert.True(Menus.Selected(Menus.Title + "Button0"));
			Menus.Key(KeyCode.Return);
			// 40 frames let the board screen replace the title.
			EngineLoop.RunFrames(40);
			Assert.True(Gui.IsCurrentScreen(Gui.BoardScrn));
			Assert.True(Gui.BoardScrn.boardLevelsMenu.IsShow());
			// The saved level stays selected, not the last open one.
			Menus.Key(KeyCode.Return);
			Assert.Equal(LevelManager.Levels.Lvl03Rancho, AppLoaderMainMenu.enterPoint.Level);
			Assert.Equal(2, save.CurrentLevelNum);
		}

		[Fact]
		public void VideoAndAudioOptionsChangeAndAreKeptForTheNextStart()
		{
			Menus.Start();
			// Down to Options, Return opens it, Return again opens its first row, video and audio.
			Menus.Key(KeyCode.DownArrow);
			Menus.Key(KeyCode.Return);
			Menus.Key(KeyCode.Return);
			Assert.True(Gui.TitleScrn.videoAudioOptionsMenu.IsShow());
			// Right changes the resolution and, after Down, the fullscreen row.
			Menus.Key(KeyCode.RightArrow);
			Menus.Key(KeyCode.DownArrow);
			Menus.Key(KeyCode.RightArrow);
			Menus.Key(KeyCode.DownArrow);
			// Each Left lowers a volume by ten from 100: two, three and four presses give music
			// 80, sound 70 and voiceover 60, as checked after the restart.
			Menus.Key(KeyCode.LeftArrow, 2);
			Menus.Key(KeyCode.DownArrow);
			Menus.Key(KeyCode.LeftArrow, 3);
			Menus.Key(KeyCode.DownArrow);
			Menus.Key(KeyCode.LeftArrow, 4);
			// The main menu music source plays at 80/100, i.e. 0.8.
			Assert.Equal(0.8f, AudioListenerVolume("main_menu"), 3);

			// keepPrefs ends the run as the Player does, so the prefs just set are written and
			// then read by the new start.
			Menus.Start(keepPrefs: true);
			GameOptionsController options = GameOptionsController.Instance;
			Assert.Equal("1280x720", options.Resolution);
			Assert.Equal("on", options.Fullscreen);
			Assert.Equal(80f, options.GetMusicVolume());
			Assert.Equal(70f, options.GetSoundVolume());
			Assert.Equal(60f, options.GetVoiceoverVolume());
			Menus.Key(KeyCode.DownArrow);
			Menus.Key(KeyCode.Return);
			Menus.Key(KeyCode.Return);
			string rows = "ScreenContainer(Clone)/VideoAudioOptions(Clone)/Menu/Buttons/";
			// The submenu shows the kept resolution in upper case.
			Assert.Equal("1280X720", Menus.Text(rows + "Button0/Submenu"));
			Assert.Equal("70", Menus.Text(rows + "Button3/Submenu"));
			Assert.Equal("60", Menus.Text(rows + "Button4/Submenu"));
			// Deleted so later tests start with default options.
			File.Delete(Menus.Data("PlayerPrefs.txt"));
		}

		private static float AudioListenerVolume(string clip)
		{
			// The volume is read from the AudioSource on the child of AudioController named after
			// the clip.
			return GameObject.Find("AudioController").transform.Find(clip).GetComponent<AudioSource>().volume;
		}

		[Fact]
		public void OptionsOpenControlsCreditsAndBack()
		{
			Menus.Start();
			Menus.Key(KeyCode.DownArrow);
			Menus.Key(KeyCode.Return);
			// The second options row opens the controls, whose Physical panel is active when not
			// in touch mode.
			Menus.Key(KeyCode.DownArrow);
			Menus.Key(KeyCode.Return);
			Assert.True(Gui.TitleScrn.controlsMenu.IsShow());
			Assert.True(GameObject.Find("ScreenContainer(Clone)/ControlsMenu(Clone)/Physical").activeSelf);
			Assert.Equal("USE ITEM", GameObject.Find("ScreenContainer(Clone)/ControlsMenu(Clone)/Physical/TitleF").GetComponent<tk2dTextMesh>().text);
			Menus.Key(KeyCode.Escape);
			Assert.True(Gui.TitleScrn.optionsMenu.IsShow());
			// Down from controls reaches credits; each Escape goes back one menu, the last to the
			// title.
			Menus.Key(KeyCode.DownArrow);
			Menus.Key(KeyCode.Return);
			Assert.True(Gui.TitleScrn.creditsMenu.IsShow());
			Menus.Key(KeyCode.Escape);
			Assert.True(Gui.TitleScrn.optionsMenu.IsShow());
			Menus.Key(KeyCode.Escape);
			Assert.False(Gui.TitleScrn.optionsMenu.IsShow());
			Assert.Same(Gui.TitleScrn.titleScreenMenu, MenuInputManager.Instance.GetMenuContext());
		}

		[Fact]
		public void CutsceneGalleryFollowsTheSaveAndPlaysAnOpenCutscene()
		{
			Menus.Start(levelOneOpen: true);
			// Two Downs from Continue reach Options; four more reach the cutscene gallery.
			Menus.Key(KeyCode.DownArrow, 2);
			Menus.Key(KeyCode.Return);
			Menus.Key(KeyCode.DownArrow, 4);
			Menus.Key(KeyCode.Return);
			Assert.True(Gui.TitleScrn.cutsceneMenu.IsShow());
			string gallery = "ScreenContainer(Clone)/CutscenesMenu(Clone)/Menu/Buttons/";
			Assert.True(Menus.Selected(gallery + "Button0"));
			Menus.Key(KeyCode.DownArrow);
			Assert.True(Menus.Selected(gallery + "Button1"));
			Menus.Key(KeyCode.DownArrow);
			// Down from Button1 goes straight to Button14, passing over the rows between as the
			// title passes over a greyed Continue.
			Assert.True(Menus.Selected(gallery + "Button14"));
			Menus.Key(KeyCode.UpArrow);
			Menus.Key(KeyCode.Return);
			Assert.Equal("cutscene", Application.loadedLevelName);
			Assert.Equal(CutsceneController.CutscenesEn.FirstMurder, EnterPointCutscene.Cutscene);
			// After the cutscene the main menu comes back on the gallery, not the title.
			EngineLoop.RunFrames(200);
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.True(Gui.TitleScrn.cutsceneMenu.IsShow());
		}

		[Fact]
		public void ChosenLanguageIsConfirmedSavedAndTheMenuComesBack()
		{
			Menus.Start();
			Menus.Key(KeyCode.DownArrow);
			Menus.Key(KeyCode.Return);
			// Three Downs in options reach the languages menu.
			Menus.Key(KeyCode.DownArrow, 3);
			Menus.Key(KeyCode.Return);
			Assert.True(Gui.TitleScrn.languagesMenu.IsShow());
			Menus.Key(KeyCode.DownArrow, 2);
			Menus.Key(KeyCode.Return);
			Assert.True(Gui.TitleScrn.changeLanguagePopUp.IsShow());
			// Escape in the confirm popup goes back to the list without changing the language.
			Menus.Key(KeyCode.Escape);
			Assert.True(Gui.TitleScrn.languagesMenu.IsShow());
			// Two more Downs move the selection four rows from the start; Return picks it, Return
			// confirms it.
			Menus.Key(KeyCode.DownArrow, 2);
			Menus.Key(KeyCode.Return);
			Menus.Key(KeyCode.Return);
			EngineLoop.RunFrames(40);
			// The choice is written to PlayerPrefs and held by the options, and the board screen
			// follows.
			Assert.Equal("de", PlayerPrefs.GetString("language"));
			Assert.Equal("de", GameOptionsController.Instance.Language);
			Assert.True(Gui.IsCurrentScreen(Gui.BoardScrn));
			// English is put back and the prefs file deleted so later tests read English labels.
			GameOptionsController.Instance.Language = "en";
			File.Delete(Menus.Data("PlayerPrefs.txt"));
		}

		[Fact]
		public void QuitAsksFirstThenEndsTheProgram()
		{
			Menus.Start();
			// Escape on the title opens the quit popup, and Escape again closes it without
			// quitting.
			Menus.Key(KeyCode.Escape);
			Assert.True(Gui.TitleScrn.quitPopUp.IsShow());
			Menus.Key(KeyCode.Escape);
			Assert.False(Gui.TitleScrn.quitPopUp.IsShow());
			Assert.False(Application.QuitRequested);
			// Up from New game wraps past the greyed Continue to Quit.
			Menus.Key(KeyCode.UpArrow);
			Menus.Key(KeyCode.Return);
			Assert.True(Gui.TitleScrn.quitPopUp.IsShow());
			Menus.Key(KeyCode.Return);
			Assert.True(Application.QuitRequested);
		}

		[Fact]
		public void BoardShowsTheLevelScoreAndPlaysTheChosenLevelAndCharacter()
		{
			Menus.Start(levelOneOpen: true);
			// No level is playable on the menus (the menus' GUI callbacks run only then), whatever a test before left.
			GameController.Instance.LevelIsPlayable = false;
			// Setting this pref unlocks the Ninja for the character pick.
			PlayerPrefs.SetInt("Ninja", 1);
			// Level data 1 holds the score the board shows for the first level.
			SaveGameController.Instance.GetSaveGameData().FindLevelData(1).Score = 1234;
			Menus.Key(KeyCode.Return);
			EngineLoop.RunFrames(40);
			Assert.Equal("1234", GameObject.Find("ScreenContainer(Clone)/BoardScreen(Clone)/ScoreContainer/ScoreTextContainer/Value").GetComponent<tk2dTextMesh>().text);
			// The next levels are locked: the selection stays on the first.
			Menus.Key(KeyCode.DownArrow);
			// Down and Right move nothing while the next levels are locked, so Return opens the
			// item menu for level 1.
			Menus.Key(KeyCode.RightArrow);
			Menus.Key(KeyCode.Return);
			Assert.True(Gui.BoardScrn.boardItemsMenu.IsShow());
			Assert.Equal(1, SaveGameController.Instance.GetSaveGameData().CurrentLevelNum);
			// The unlocked Ninja is clicked and Return confirms Play, which the pick highlighted: the Ninja plays.
			Menus.Tap("ScreenContainer(Clone)/BoardItemsMenu(Clone)/Menu/Buttons/Button2");
			Menus.Key(KeyCode.Return);
			// 60 frames let the game screen load the chosen level with the chosen character.
			EngineLoop.RunFrames(60);
			Assert.True(Gui.IsCurrentScreen(Gui.GameScrn));
			Assert.Equal(LevelManager.Levels.Lvl01, AppLoaderMainMenu.enterPoint.Level);
			Assert.Equal(NpcStatusData.PlayerTypeE.Ninja, NpcController.GetPlayer().StatusData.PlayerType);
		}

		[Fact]
		public void PhoneMenusWorkByTap()
		{
			Menus.Start(phone: true, levelOneOpen: true);
			Assert.True(TouchController.TouchMobileMode);
			// On phone the title's second button is Options.
			Assert.Equal("OPTIONS", Menus.Text("ScreenContainer(Clone)/TitleScreenMobileMenu(Clone)/Menu/Buttons/Button1"));
			Menus.Tap("ScreenContainer(Clone)/TitleScreenMobileMenu(Clone)/Menu/Buttons/Button1");
			Assert.True(Gui.TitleScrn.optionsMenuMobile.IsShow());
			string options = "ScreenContainer(Clone)/OptionsMenuMobile(Clone)/Menu/Buttons/";
			string scheme = TouchControlsValue.ControlsValue;
			Menus.Tap(options + "Button1");
			// A tap on the controls row switches the touch scheme, and its label shows the new one
			// in upper case.
			Assert.NotEqual(scheme, TouchControlsValue.ControlsValue);
			Assert.Equal(TouchControlsValue.ControlsValue.ToUpper(), Menus.Text(options + "Button1/Submenu"));

			Menus.Tap(options + "Button2");
			Assert.True(Gui.TitleScrn.languagesMobileMenu.IsShow());
			// Picking a language by tap goes straight back to the options, with no confirm popup.
			Menus.Tap("ScreenContainer(Clone)/LanguagesMobileMenu(Clone)/Menu/Buttons/Button10");
			Assert.True(Gui.TitleScrn.optionsMenuMobile.IsShow());

			Menus.Tap(options + "Button4");
			Assert.True(Gui.TitleScrn.googlePlayMenu.IsShow());
			Assert.Equal("LOG IN", Menus.Text("ScreenContainer(Clone)/GooglePlayMenu(Clone)/Menu/Buttons/Button0"));
			// The login menu shows only Log in; Button1 is not in the scene, and Button2 leads
			// back to the options.
			Assert.Null(GameObject.Find("ScreenContainer(Clone)/GooglePlayMenu(Clone)/Menu/Buttons/Button1"));
			Menus.Tap("ScreenContainer(Clone)/GooglePlayMenu(Clone)/Menu/Buttons/Button2");

			Menus.Tap(options + "Button0");
			Assert.True(Gui.TitleScrn.videoAudioOptionsMenuMobile.IsShow());
			string rows = "ScreenContainer(Clone)/VideoAudioOptionsMobile(Clone)/Menu/Buttons/";
			// Tapping the first choice of row 3 sets low graphics, the second of row 4 turns
			// DRM-free on, and Button5 leaves the menu.
			Menus.Tap(rows + "Button3/Submenu/Buttons/Button0");
			Assert.True(Assets.Scripts.EnterPointMainMenu.DeviceShaderManager.GetGraphicsLow());
			Menus.Tap(rows + "Button4/Submenu/Buttons/Button1");
			Assert.True(Assets.Scripts.Controllers.Audio.AudioController.Instance.GetDrmFree());
			Menus.Tap(rows + "Button5");

			Menus.Tap(options + "Button3");
			// Button3 is New game over the existing save, so the rewrite popup opens.
			Assert.True(Gui.TitleScrn.rewriteSaveGamePopUp.IsShow());
			// The DRM-free flag lives in a singleton, so it is turned off for later tests.
			Assets.Scripts.Controllers.Audio.AudioController.Instance.SetDrmFree(false);
		}

		[Fact]
		public void PhoneTutorialShowsTheControlSchemePickerAtItsScreenPoint()
		{
			Menus.Start(phone: true);
			Menus.Tap("ScreenContainer(Clone)/TitleScreenMobileMenu(Clone)/Menu/Buttons/Button0");
			// Frames run one at a time, at most 600, until the picker shows and the tutorial level
			// is playable.
			for (int i = 0; i < 600 && !(Gui.ControlsSelectorPopUp.IsShow() && GameController.Instance.LevelIsPlayable); i++)
			{
				EngineLoop.RunFrames(1);
			}
			Assert.True(Gui.ControlsSelectorPopUp.IsShow());
			// The level's camera has moved off the menus' origin; the picker is seen through the menus' own camera.
			EngineLoop.RunFrames(120);
			Assert.NotEqual(Vector3.zero, Camera.main.transform.position);
			string touch = "ScreenContainer(Clone)/ControlsSelectorPopUp(Clone)/Menu/Buttons/Button1";
			Vector2 point = Menus.Point(touch);
			// The point falls inside the screen only because Point uses the menus' camera, not the
			// moved Camera.main.
			Assert.InRange(point.x, 0, Screen.width);
			Assert.InRange(point.y, 0, Screen.height);
			Menus.Tap(touch);
			Assert.False(Gui.ControlsSelectorPopUp.IsShow());
			// The picker's second button chooses touch control.
			Assert.Equal(TouchController.TouchControllerType.Touch, TouchController.ControllType);
		}

		[Fact]
		public void EscapeResumesFromThePauseScreenWithoutPausingAgain()
		{
			// New game plays the intro, then the tutorial, where Escape pauses.
			Menus.Start();
			Menus.Key(KeyCode.Return);
			// 400 frames cover the intro and loading the tutorial, where Escape pauses.
			EngineLoop.RunFrames(400);
			Menus.Key(KeyCode.Escape);
			Assert.True(Gui.GamePauseScrn.IsShow());
			// Pausing stops time with timeScale 0; the second Escape resumes and puts it back to
			// 1.
			Assert.Equal(0f, Time.timeScale);
			Menus.Key(KeyCode.Escape);
			Assert.False(Gui.GamePauseScrn.IsShow());
			Assert.False(GameController.Instance.Paused);
			Assert.Equal(1f, Time.timeScale);
		}
	}
}
