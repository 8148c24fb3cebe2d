/*
 * Sets up, runs and tears down a single level through one shared GameController instance. Init
 * finds the scene containers under AssetRoot, resets score and timers, registers per-frame
 * callbacks for the time bonus and the pause key, and sets up the level's GUI, camera zoom and
 * optional Twitch link. Score is kept in a running total plus four per-source totals, while
 * TimeScore drains each fixed frame and is added to the saved score on a win. WinGame and
 * ShowMessage end a run and choose between a cutscene, the win screen and a restart prompt.
 * ReloadLevel, QuitLevel and Destruct then destroy the level's objects, the first two behind a
 * logo fade before loading a scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core;
using Assets.Scripts.Core.Effects;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Core.TaskManager;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game.Combo;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Controllers.Game.TriggerController;
using Assets.Scripts.Controllers.Game.AchievementController;
using Assets.Scripts.Controllers.Game.Twitch;
using Assets.Scripts.Controllers.Touch;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.TargetTween;
using Assets.Scripts.Controllers.UObjects;
using Assets.Scripts.Npc;
using Assets.Scripts.SceneObjects;
using Assets.Scripts.Weapons;
using Assets.Scripts.Cutscene;
using Holoville.HOTween;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using InInput = InControl.InputManager;

namespace Assets.Scripts.Controllers.Game
{
	/// <summary>
	/// Level controller reached through static Init and the Instance property. Most members read or
	/// write the shared _instance, so calling them on Instance or inside static methods acts on the
	/// same state.
	/// </summary>
	public class GameController
	{
		#region Singleton

		/// <summary>
		/// Created once when the type is first used and never replaced, so fields keep their values
		/// across scene loads unless Init or a reset method overwrites them.
		/// </summary>
		private static readonly GameController _instance = new GameController();
		/// <summary>
		/// Static and left alone by Init, so the chosen character survives level reloads; it is
		/// passed to analytics and recorded as a completed character on a win.
		/// </summary>
		private static NpcStatusData.PlayerTypeE currentPlayerType = NpcStatusData.PlayerTypeE.Common;

		public static GameController Instance
		{
			get { return GameController._instance; }
		}

		public static NpcStatusData.PlayerTypeE CurrentPlayerType
		{
			get { return currentPlayerType; }
			set { currentPlayerType = value; }
		}

		#endregion

		#region Initialization

		/// <summary>
		/// Must run after the level scene is loaded, because it looks up AssetRoot and its children
		/// by name. Flags that gate input and pausing are first switched off, then switched back on
		/// only near the end, once the listeners and controllers exist. LevelIsPlayable turns true
		/// only on the last line.
		/// </summary>
		public static void Init()
		{
			_instance.IgnoreCollisionMasks();

			// The seed is randomized only while it is zero. A ReloadLevel(false) therefore replays
			// the level with the same seed, while ReloadLevel(true) calls RandomizeGameSeed before
			// the next Init runs.
			if (_instance._currentGameSeed == 0)
			{
				RandomizeGameSeed();
			}

			_instance.LevelIsPlayable = false;

            _instance.AssetRoot = GameObject.Find("AssetRoot");

			_instance.LevelContainer = _instance.AssetRoot.GetChildByName("Level");
			_instance.AstarContainer = _instance.LevelContainer.GetChildByName("Astar");
			_instance.RoomNodesContainer = _instance.AstarContainer.GetChildByName("RoomNodesParent");

			_instance.ObjectsContainer = _instance.LevelContainer.GetChildByName("Objects");
			_instance.DynamicObjectsContainer = _instance.ObjectsContainer.GetChildByName("DynamicZ");
			_instance.WallsContainer = _instance.LevelContainer.GetChildByName("Walls");
			_instance.UObjectsContainer = _instance.LevelContainer.GetChildByName("UObjectsContainer");
			_instance.AudioTriggerContainers = _instance.LevelContainer.GetChildByName("AudioTriggerContainers");
			_instance.UObjectsDynamicContainer = _instance.UObjectsContainer.GetChildByName("DynamicZ");

			_instance.NpcContainer = _instance.LevelContainer.GetChildByName("NpcContainer");

			_instance.GuiContainer = _instance.AssetRoot.GetChildByName("Gui");
			_instance.LogoBg = _instance.GuiContainer.GetChildByName("LogoBg");
			_instance.MainScreenScore = _instance.GuiContainer.GetChildByName("GuiScore").GetComponent<ScoreGui>();
			_instance.ScreenFlashSprite = _instance.GuiContainer.GetChildByName("Flash").GetComponent<tk2dSprite>();
			_instance.RedFlashSprite = _instance.GuiContainer.GetChildByName("RedLight").GetComponent<tk2dSprite>();
            _instance.NewsTipWindow.Init(_instance.GuiContainer.GetChildByName("NewspaperWindow"));

			_instance.statusBarController = _instance.GuiContainer.GetChildByName("StatusBarContainer").GetComponent<StatusBarController>();
            _instance.PauseWindow = GOManager.LoadFromResources("Gui/Menu");
			_instance.PauseWindow.SetActive(false);
			_instance.ScreenFlashSprite.gameObject.SetActive(false);

            _instance.screenInventory.Init();

			// Puts the whole level at depth 100 and the objects container at 95, before the
			// per-child depth passes below adjust each child inside its container.
			_instance.AssetRoot.SetZ(100);
			_instance.ObjectsContainer.SetZ(95);

			// Picks the localized dead and busted message prefabs. For example, the language "ru"
			// gives the prefix "Ru" and loads "Gui/DeadRu", and every other language loads
			// "Gui/Dead".
			_instance._deadMessage = GOManager.Load("Gui/Dead" + GetLanguagePrefix());
			_instance._bustedMessage = GOManager.Load("Gui/Busted" + GetLanguagePrefix());

			_instance.UpdateWallsZIndex();

			_instance.MainScreenScore.Init();
			_instance.MainScreenScore.gameObject.SetActive(true);

			_instance.UpdateUObjectsZIndex();
			_instance.UpdateObjectsZIndex();

			_instance.PlayLevelMusic();

			_instance._cantTriggerPause = false;
			_instance.PlayerCanControll = false;
			_instance.Paused = false;
			_instance.GameMessageTriggered = false;

			// Clears the running score, the four per-source totals and the kill count, and
			// restarts the time bonus at 3000, so a reloaded level starts from zero except for the
			// time bonus.
			Instance._score = 0;
			Instance._killed = 0;
			Instance.TimeScore = 3000f;
			Instance.CopMaxChaseTimer = 300;
			Instance.IsWinGame = false;
			Instance.IsWinGameWithCheat = false;
			Instance._score_kills = 0;
			Instance._score_combo = 0;
			Instance._score_traps = 0;
			Instance._score_escape = 0;
			Instance.timeCounter = 0;
			Instance.FinishTime = 0;
			AchievementController.AchievementController.Instance.StartLevel();
			_instance.MainScreenScore.UpdateScore();
			// Removing the callbacks before adding them keeps DecreseTimeScore and CheckPause from
			// being registered a second time when Init runs again for a reloaded level.
			FrameCreator.RemoveFixed(DecreseTimeScore);
			FrameCreator.RemoveNormal(CheckPause);
			FrameCreator.AddFixed(DecreseTimeScore, 0);
			FrameCreator.AddNormal(CheckPause, 0);

			AudioController.Instance.StopAudio(AudioController.Instance.S_POLICERADIO);
			AudioController.Instance.StopAudio(AudioController.Instance.M_PSYCHO);
			AudioController.Instance.StopAudio(AudioController.Instance.M_MAIN_MENU);
			TargetController.NeedRescanAstar();

			TriggerController.TriggerController.Instance.CreateTriggerListenersAccordinglyToLevel();

			Instance.GetComboController();
			// Control and pausing are re-enabled only after the trigger listeners and the combo
			// controller are in place.
			_instance.PlayerCanControll = true;
			_instance._cantTriggerPause = true;

			_instance.IsLoosedGame = false;

			if (App.View.Gui.GameScrn != null)
			{
				// Defers the game screen's LevelIsInit through the task executor rather than
				// calling it inline, and only when a game screen exists.
				_instance.taskManager.AddInstantTask(new TaskAction(() => App.View.Gui.GameScrn.LevelIsInit()), false);
			}

            _instance.findItemController.Init();

			// currentLevelNum is copied from the save here. ReloadLevel later writes it back to
			// the save, so a restart replays this level even after WinGame has advanced the save.
			SaveGameData gameData = SaveGameController.Instance.GetSaveGameData();
			_instance.currentLevelNum = gameData.CurrentLevelNum;
		
			if (LevelManager.CompareToStatus(_instance.currentLevelNum, LevelManager.LevelStatusE.ShowCredits))
			{
				GameObject credits = _instance.GuiContainer.GetChildByName("Credits");

				if (credits != null)
				{
					credits.SetActive(true);
				}
			}

			_instance.autosaveLogo = GOManager.LoadFromResources("Gui/GuiContainer/AutoSaveAnimationSmall");
            GOManager.SetParent(_instance.GuiContainer, _instance.autosaveLogo);
	        GOManager.SetPosition(Instance.autosaveLogo, new Vector3(620f, 20f, 0f));

			_instance.autosaveLogo.SetActive(false);

			_instance.comboTableController = new ComboTableController();
			_instance.comboTableController.Init(_instance.GuiContainer);

			// Set dynamic camera scale factors here
			if (LevelManager.CompareToStatus(_instance.currentLevelNum, LevelManager.LevelStatusE.ZoomFactor2x))
			{
                // Both branches assign the zoom, so its value always comes from the current
                // level's status: 2 for ZoomFactor2x levels and 1 for every other level.
                tk2dCamera cam = GameObject.Find("tk2dCamera").GetComponent<tk2dCamera>();
                cam.ZoomFactor = 2f;
			}
			else
			{
                tk2dCamera cam = GameObject.Find("tk2dCamera").GetComponent<tk2dCamera>();
                cam.ZoomFactor = 1f;
			}

			// Starts twitch controller
			if (TouchController.TouchMobileMode == false)
			{
				_instance.twitchIRC = GameObject.Find("TwitchController").GetComponent<TwitchIRC>();
				_instance.twitchIRC.Init();

                TwitchInteractionController.Instance.Init();

				// Twitch is not active for current level - hide it and prevent voting
				if (LevelManager.CompareToStatus(_instance.currentLevelNum, LevelManager.LevelStatusE.TwitchIntegration) == false)
				{
                    TwitchInteractionController.Instance.Disable();
				}
			}

			_instance.guiComboController = new GuiComboController();
			_instance.guiComboController.Init();

			GameOptionsController.Instance.CheckFullscreen();
			_instance.RESTART_STR = Lang.Transl("RESTART").ToUpper();

			GameAnalyticsController.StartLevelEvent(_instance.currentLevelNum, GameController.CurrentPlayerType, ScoreGui.GetTotalNpcCount());

			if (LevelManager.CompareToStatus(_instance.currentLevelNum, LevelManager.LevelStatusE.TutorialLevel))
			{
				GameAnalyticsController.StartTutorialEvent();
				GameAnalyticsController.PlayTutorialEvent(GameAnalyticsController.TutorialProgressE.tutorial_part_01);
			}

            _instance.LevelIsPlayable = true;
 		}

		/// <summary>
		/// Casting the long tick count to int keeps only its low 32 bits, so the seed can be
		/// negative.
		/// </summary>
		public static void RandomizeGameSeed()
		{
			_instance._currentGameSeed = (int)DateTime.Now.Ticks;
		}

		public int GetCurrentGameSeed()
		{
			return _instance._currentGameSeed;
		}

		/// <summary>
		/// Adds each NPC through the single-NPC overload, so the same duplicate check applies to
		/// every entry.
		/// </summary>
		public void AddInvestigationBody(List<NpcBase> npcList)
		{
			foreach (var npc in npcList)
			{
                AddInvestigationBody(npc);
			}
		}

		/// <summary>
		/// An NPC already in the list is skipped. IsReportedToCops is set only when the NPC is
		/// added for the first time.
		/// </summary>
		public void AddInvestigationBody(NpcBase npc)
		{
			if (_bodiesToInvestigateList.Contains(npc) == false)
			{
				npc.StatusData.IsReportedToCops = true;
				_bodiesToInvestigateList.Add(npc);
			}
		}

		/// <summary>
		/// Rebuilds the list from scratch out of every NPC whose status is ReportedButNotCovered.
		/// Unlike AddInvestigationBody, it does not set IsReportedToCops.
		/// </summary>
		public void ReSearchInvestigationList()
		{
			_bodiesToInvestigateList.Clear();
			foreach (NpcBase npc in NpcController.GetNpcList())
			{
				if (NpcStatusDataController.CompareToStatus(npc, NpcStatusDataController.StatusE.ReportedButNotCovered))
				{
					_bodiesToInvestigateList.Add(npc);
				}
			}
		}

		/// <summary>
		/// When the spec list is empty, every NPC that is not carrying another NPC drops its
		/// UnderInvestigation flag. Then one doctor is requested per ReportedButNotCovered NPC, up
		/// to four, in a single Doctor vehicle.
		/// </summary>
		public void CheckAmbulance()
		{
			int spc = NpcController.GetSpecList().Count;

			if (spc <= 0)
			{
				NpcController.GetNpcList().ForEach(
					e =>
					{
						if (e.StatusData.CarryingNpc == null)
						{
							e.StatusData.UnderInvestigation = false;
						}
					});
			}

			List<NpcAiController.NpcAiTypeE> list = new List<NpcAiController.NpcAiTypeE>();
			int doctors =
				NpcController.GetNpcList().Count(e => NpcStatusDataController.CompareToStatus(e, NpcStatusDataController.StatusE.ReportedButNotCovered));

			if (doctors > 0)
			{
				// Caps the crew at four. For example, 6 reported bodies give 4 doctors and 2
				// bodies give 2 doctors.
				doctors = Mathf.Clamp(doctors, 0, 4);
				list.AddRange(Enumerable.Repeat(NpcAiController.NpcAiTypeE.Doctor, doctors));
				NpcVehicleBaseAi ambulance = NpcVehicleController.Instance.DriveInNpcVehicleSub(NpcVehicleBaseAi.VehicleAiSubTypeE.Doctor, list);
				// The vehicle request can return null, in which case no drive-out condition is
				// set.
				if (ambulance != null)
				{
					ambulance.SetDriveOutCondition(NpcVehicleBaseAi.DriveOutConditionE.OnAllSpawnedNpcNull, 0);
				}
			}
		}

		public List<NpcBase> GetInvestigationBodyList()
		{
			// Returns the live list itself, so callers that change it change the controller's
			// state.
			return _bodiesToInvestigateList;
		}

		#endregion

		#region Gui Controll

		/// <summary>
		/// Toggles the mute flag. Unmuting always sets effects to 1 and music to 0.5, whatever the
		/// volumes were before muting.
		/// </summary>
		public static void SwitchMute()
		{
			Instance.Muted = !Instance.Muted;

			if (Instance.Muted)
			{
				AudioController.Instance.SetAudioVolumeAll(AudioController.ChannelTypeE.Effects, 0.0f);
				AudioController.Instance.SetAudioVolumeAll(AudioController.ChannelTypeE.Music, 0.0f);
			}
			else
			{
				AudioController.Instance.SetAudioVolumeAll(AudioController.ChannelTypeE.Effects, 1f);
				AudioController.Instance.SetAudioVolumeAll(AudioController.ChannelTypeE.Music, 0.5f);
			}
		}

		/// <summary>
		/// Starts the logo fully transparent and fades it to opaque. LogoBg stays active
		/// afterwards, covering the screen while the callback tears the level down and loads the
		/// next scene.
		/// </summary>
		public static void FadeInLogo(Action onFadeIn)
		{
			Alpha alpha = new Alpha(_instance.LogoBg);
			alpha.SetAlpha(0);
			_instance.LogoBg.SetActive(true);
			alpha.OnFadeOut = () =>
				{
					if (onFadeIn != null)
					{
						onFadeIn();
					}

					// The callback runs before the Alpha helper is destructed, so it sees the logo
					// fully faded in.
					alpha.Destruct();
				};
			alpha.FadeOut(1, 10, 0);
		}

		/// <summary>
		/// The reverse of FadeInLogo: it starts the logo opaque, fades it to transparent, then
		/// hides LogoBg before calling the callback.
		/// </summary>
		public static void FadeOutLogo(Action onFadeOut)
		{
			Alpha alpha = new Alpha(_instance.LogoBg);
			alpha.SetAlpha(1);
			_instance.LogoBg.SetActive(true);
			alpha.OnFadeOut = () =>
				{
					_instance.LogoBg.SetActive(false);
					if (onFadeOut != null)
					{
						onFadeOut();
					}

					alpha.Destruct();
				};
			alpha.FadeOut(0, 10, 10);
		}

		/// <summary>
		/// Called every normal frame once Init has registered it. timeCounter is added to before
		/// any early return, so level time keeps adding up while paused or while pausing is
		/// blocked.
		/// </summary>
		public static void CheckPause()
		{
			_instance.timeCounter += Time.deltaTime;
			// IgnorePauseCheck is cleared whenever any of these conditions skips the check, so
			// setting it suppresses the pause key for one frame only.
			if (Instance.IgnorePauseCheck || Instance.Paused || Instance._cantTriggerPause == false || App.View.Gui.Shadow.IsShow())
			{
				Instance.IgnorePauseCheck = false;
				return;
			}

			bool ret = false;

			// Escape, the Menu and Home keys, the touch menu button and the active InControl
			// device's menu button all count as a pause request.
			ret = KillerTouchGui.MenuPressed || Input.GetKeyDown(KeyCode.Escape) || (InInput.ActiveDevice != null && InInput.ActiveDevice.MenuWasPressed || Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyDown(KeyCode.Home));

			if (ret == true)
			{
				// Uses the newer pause screen when it exists and is initialized, and otherwise
				// falls back to the PauseWindow prefab loaded in Init.
				if (App.View.Gui.GamePauseScrn != null && App.View.Gui.GamePauseScrn.IsInit())
				{
					App.View.Gui.GamePauseScrn.Show();
				}
				else
				{
					_instance.PauseWindow.SetActive(true);
				}

				_instance.Paused = true;
			}
		}

		/// <summary>
		/// Manual pause. Unlike CheckPause it always uses PauseWindow and also disables touch
		/// input.
		/// </summary>
		public void Pause()
		{
			_instance.PauseWindow.SetActive(true);
			_instance.Paused = true;
			TouchController.TouchEnabled = false;
		}

		/// <summary>
		/// Resumes play. It also clears the touch menu flag, so the press that opened the menu is
		/// not read again as a new pause request.
		/// </summary>
		public void Play()
		{
			_instance.PauseWindow.SetActive(false);
			_instance.Paused = false;
			KillerTouchGui.MenuPressed = false;
			TouchController.TouchEnabled = true;
		}

		public int GetScore()
		{
			return _instance._score;
		}

		public int GetKilled()
		{
			return _instance._killed;
		}

		/// <summary>
		/// Lowers the time bonus by 0.01 per fixed frame until the game is won. For example, 1000
		/// fixed frames take it from 3000 to about 2990. It is not clamped here and can go below
		/// zero.
		/// </summary>
		public static void DecreseTimeScore()
		{
			if (Instance.IsWinGame == false)
			{
				Instance.TimeScore = Instance.TimeScore - (0.01f);
			}
		}

		/// <summary>
		/// Credits both the running total and the kills total, refreshes the score GUI and shows
		/// the points above the player. AddComboScore, AddScoreTraps and AddScoreEscape follow the
		/// same pattern for their own totals.
		/// </summary>
		public void AddScore(int score, string text = "")
		{
			_instance._score += score;
			_instance._score_kills += score;
			_instance.MainScreenScore.UpdateScore();
			ShowPlayerScore(score, text);
		}

		public void ResetAllScore()
		{
			_instance._score = 0;
			_instance._killed = 0;
			_instance._score_kills = 0;
			_instance._score_combo = 0;
			_instance._score_traps = 0;
			_instance._score_escape = 0;
			_instance.MainScreenScore.UpdateScore();
		}
		
		/// <summary>
		/// Unlike the other Add methods, this one shows no points above the player, and the text
		/// argument is not used.
		/// </summary>
		public void AddComboScore(int score, string text = "")
		{
			_instance._score += score;
			_instance._score_combo += score;
			_instance.MainScreenScore.UpdateScore();
		}

		public void AddScoreTraps(int score, string text = "")
		{
			_instance._score += score;
			_instance._score_traps += score;
			_instance.MainScreenScore.UpdateScore();
			ShowPlayerScore(score, text);
		}

		public void AddScoreEscape(int score, string text = "")
		{
			_instance._score += score;
			_instance._score_escape += score;
			_instance.MainScreenScore.UpdateScore();
			ShowPlayerScore(score, text);
		}

		/// <summary>
		/// Does nothing when there is no player NPC.
		/// </summary>
		public void ShowPlayerScore(int score, string text)
		{
			NpcBase player = NpcController.GetPlayer();
			if (player != null)
			{
				player.ShowPoints(score, text);
			}
		}

		public void AddKilled()
		{
			_instance._killed++;
		}

		private void ShowAutoSaveLogo(bool state)
		{
			if (_instance.autosaveLogo != null)
			{
				_instance.autosaveLogo.SetActive(state);
			}
		}

		/// <summary>
		/// Kills every NPC except the player, then ends the level through WinGame. Touch is
		/// disabled first.
		/// </summary>
		public void WinTimerGame()
		{
			TouchController.TouchEnabled = false;
			NpcController.GetNpcList().ForEach(e =>
			{
				if (!e.StatusData.IsPlayer)
				{
					e.Kill();
				}
			});

			WinGame();
		}

		/// <summary>
		/// Clears NPC timers and then shows the dead message. That message sets IsLoosedGame and
		/// offers a restart.
		/// </summary>
		public void LooseGame()
		{
			NpcController.CleanTimers();
			ShowMessage(ShowMessageE.Dead);
		}

		/// <summary>
		/// Marks the win, then saves progress. Cheat wins still advance to the next level but
		/// record no completed character, time, score or achievements. The result is shown through
		/// the player's win behaviour or, when there is no player, directly through the score
		/// message.
		/// </summary>
		public void WinGame()
		{
			NpcController.CleanTimers();

			NpcBase winner = NpcController.GetPlayer();
			Debug.Log("GameController::WinGame " + currentLevelNum + " " + (winner != null ? (object)winner.StatusData.PlayerType : "null"));
			_instance.IsWinGame = true;
			TouchController.TouchEnabled = false;
			KillerTargetController.ResetPoint();
			TouchCameraController.UnzoomCamera(2);

			/* Update save game file if player finished his run */
			if (SaveGameController.Instance.GetSaveGameData() != null)
			{
				GameAnalyticsController.WinLevelEvent(SaveGameController.Instance.GetSaveGameData().PlayedLevelNum, CurrentPlayerType, (int)_instance.timeCounter, _score, ScoreGui.GetTotalNpcCount());

				if (LevelManager.CompareToStatus(_instance.currentLevelNum, LevelManager.LevelStatusE.TutorialLevel))
				{
					GameAnalyticsController.PlayTutorialEvent(GameAnalyticsController.TutorialProgressE.tutorial_part_04);
					GameAnalyticsController.CompleteTutorialEvent();
				}

				SaveGameLevelData levelData = SaveGameController.Instance.GetSaveGameData().GetCurrentLevelData();

				if (levelData != null)
				{
					if (Instance.IsWinGameWithCheat == false)
					{
						levelData.AddCompletedCharacter(CurrentPlayerType);

						_instance.FinishTime = _instance.timeCounter;
						levelData.Time = (int)_instance.FinishTime;

						// The saved score is the whole-number part of the running score plus the
						// whole-number part of the time bonus. For example, a score of 1200 with
						// TimeScore 2750.6 saves 3950.
						int score = (int)(Mathf.Floor(Instance._score) + Mathf.Floor(Instance.TimeScore));
						levelData.Score = score;

						// 180 seconds: the three minutes of the achievement.
						if (_instance.FinishTime < 180 && LevelManager.CompareToStatus(_instance.currentLevelNum, LevelManager.LevelStatusE.CanBeCompletedIn3Min))
						{
							AchievementController.AchievementController.Instance.ProcessAchievement(SteamStatsAndAchievements.EClientGameState.CompleteLevelIn3Min);
						}

						if (LevelManager.CompareToStatus(_instance.currentLevelNum, LevelManager.LevelStatusE.CanProcessFinishLevelAchievements))
						{
							AchievementController.AchievementController.Instance.ProcessAchievementFinishLevel();
						}
					}
				}

				// Moves the save to the next level whether or not the win was made with a cheat.
				SaveGameController.Instance.GetSaveGameData().NextLevel();
			}

            SaveGameController.Instance.Save(false);

			ShowAutoSaveLogo(true);

            TwitchInteractionController.Instance.Destruct();
            
			// Finishing played level 13 wraps the save back to level 1 and leaves for the board
			// screen.
			if (SaveGameController.Instance.GetSaveGameData().PlayedLevelNum == 13)
			{
				SaveGameController.Instance.GetSaveGameData().CurrentLevelNum = 1;
				SaveGameController.Instance.GetSaveGameData().PlayedLevelNum = 1;
				AppLoaderMainMenu.enterPoint.Level = SaveGameController.Instance.GetSaveGameData().GetLevel();
                SaveGameController.Instance.Save(false);
     			QuitLevel(AppLoaderMainMenu.AppLoaderAction.OpenBoardScreen);
			}

			NpcController.CanPlayerControll(false);

			NpcBase player = NpcController.GetPlayer();
			if (player != null && player.BaseAiComp != null)
			{
				// Makes the player immune to stun and kill while its win animation plays.
				player.StatusData.IsStunable = false;
				player.StatusData.IsKillable = false;

				player.BaseAiComp.PlayWinGameBeh();
                // Hides the autosave logo again after a delay, but only on this branch. When there
                // is no player the logo stays visible over the score message.
                FrameCreator.AddDelayedTask(250, "AutoSaveLogo", () => ShowAutoSaveLogo(false));
			}
			else
			{
				Debug.Log("GameController::WinGame player is null");
				ShowMessage(ShowMessageE.Score);
			}

			_instance.LevelIsPlayable = false;
		}

		public void SetNewsPaperTip(NewspaperMessage.NewsTipE messageTid)
		{
            NewsTipWindow.UpdatePaperToTip(messageTid);
		}

        /// <summary>
        /// Shows the tip only while the player can both use and control. In touch mode it resets
        /// TouchKiller first.
        /// </summary>
        public void ShowNewsPaperTip()
        {
            if (NewsTipWindow != null && PlayerCanUse && PlayerCanControll)
            {
                if (TouchController.ControllType == TouchController.TouchControllerType.Touch)
                {
                    TouchKiller.Reset();
                }
                NewsTipWindow.ShowMessage();
            }
        }

        public void HideNewsPaperTip()
        {
            if (NewsTipWindow != null)
            {
                NewsTipWindow.HideMessage();
            }
        }

		public void ActivateScreenRainbow()
		{
			_instance.ScreenFlashSprite.gameObject.SetActive(true);
		}

		/// <summary>
		/// Kills any running tween on the red sprite, shows it, and tweens it to opaque red over
		/// 0.2 seconds. When that finishes, DeactivateRedFlash fades it out.
		/// </summary>
		public void ActivateRedFlash()
		{
			HOTween.Kill(_instance.RedFlashSprite);
			_instance.RedFlashSprite.gameObject.SetActive(true);
			HOTween.To(_instance.RedFlashSprite, 0.2f, new TweenParms().Prop("color", new Color(1f, 0f, 0f, 1f)).Ease(EaseType.Linear).OnComplete(DeactivateRedFlash));
		}

		/// <summary>
		/// Fades the red overlay to transparent over one second with a bouncing ease, then hides
		/// it, so repeated flashes never leave it visible.
		/// </summary>
		public void DeactivateRedFlash()
		{
			HOTween.Kill(_instance.RedFlashSprite);
			HOTween.To(
				_instance.RedFlashSprite,
				1f,
				new TweenParms()
					.Prop("color", new Color(1f, 0f, 0f, 0f))
					.Ease(EaseType.EaseInOutBounce)
					.OnComplete(() => _instance.RedFlashSprite.gameObject.SetActive(false)));
		}

		#endregion

		#region Level Initialization

		/// <summary>
		/// Music is chosen from the save's played level number, and the ambient sound is chosen by
		/// AudioController itself.
		/// </summary>
		public void PlayLevelMusic()
		{
			int currentLevel = SaveGameController.Instance.GetSaveGameData().PlayedLevelNum;

			var aud = _instance.AudioTriggerContainers.GetChildByName("MainMusic");

			AudioController.Instance.PlayAudio(AudioController.Instance.GetMusicAcordingLevel(currentLevel), AudioController.ChannelTypeE.Music);
			AudioController.Instance.PlayAudio(AudioController.Instance.GetAmbientAcordingLevel(), AudioController.ChannelTypeE.Ambients);
		}

		/// <summary>
		/// Sets each dynamic UObject's depth to its computed z plus 0.55 and ignores its previous
		/// local z, unlike the object and wall passes below.
		/// </summary>
		public void UpdateUObjectsZIndex()
		{
			int limit = _instance.UObjectsDynamicContainer.transform.childCount;
			for (int i = 0; i < limit; i++)
			{
				Transform t = _instance.UObjectsDynamicContainer.transform.GetChild(i);
				float z = t.FixZIndex();
				t.gameObject.SetZ(z + 0.55f);
			}
		}

		/// <summary>
		/// Adds each dynamic object's computed z to its current local z, so the result depends on
		/// where the object already sits.
		/// </summary>
		public void UpdateObjectsZIndex()
		{
			int limit = _instance.DynamicObjectsContainer.transform.childCount;

			for (int i = 0; i < limit; i++)
			{
				Transform t = _instance.DynamicObjectsContainer.transform.GetChild(i);
				float z = t.FixZIndex();
				t.gameObject.SetZ(t.localPosition.z + z);
			}
		}

		/// <summary>
		/// Same as the object pass minus 0.01, which separates a wall from an object that computes
		/// the same depth.
		/// </summary>
		public void UpdateWallsZIndex()
		{
			int limit = _instance.WallsContainer.transform.childCount;

			for (int i = 0; i < limit; i++)
			{
				Transform t = _instance.WallsContainer.transform.GetChild(i);
				float z = t.FixZIndex();
				t.gameObject.SetZ(t.localPosition.z + z - 0.01f);
			}
		}

		/// <summary>
		/// Turns off physics contacts between layer 9 and itself and between layer 9 and layers 12,
		/// 8 and 14. These settings are global to the physics engine, not per level.
		/// </summary>
		public void IgnoreCollisionMasks()
		{
			Physics.IgnoreLayerCollision(9, 9);
			Physics.IgnoreLayerCollision(9, 12);
			Physics.IgnoreLayerCollision(9, 8);
			Physics.IgnoreLayerCollision(9, 14);
		}

		#endregion

		#region Valiables

		public GameObject AssetRoot;
		public GameObject LevelContainer;
		public GameObject AstarContainer;
		public GameObject RoomNodesContainer;
		public GameObject ObjectsContainer;
		public GameObject DynamicObjectsContainer;
		public GameObject UObjectsContainer;
		public GameObject UObjectsDynamicContainer;
		public GameObject GuiContainer;
		public GameObject NpcContainer;
		public GameObject WallsContainer;
		public GameObject AudioTriggerContainers;
		public GameObject LogoBg;
		public GameObject PauseWindow;
		public ScoreGui MainScreenScore;
		public tk2dSprite ScreenFlashSprite;
		public tk2dSprite RedFlashSprite;
		private WordsGuiManager _windowManager;
		public bool IsDoctorInLevel;
		public bool IsWinGame;
		public bool IsWinGameWithCheat;
		public bool IsLoosedGame;
		/// <summary>
		/// Running total. The four fields below split it by source (kills, combo, traps, escape),
		/// and ResetAllScore and Init clear all five together.
		/// </summary>
		private int _score;
		private int _score_kills;
		private int _score_combo;
		private int _score_traps;
		private int _score_escape;
		private int _killed;
		public int CopMaxChaseTimer;
		/// <summary>
		/// Zero means no seed has been drawn yet, and Init randomizes only in that case.
		/// </summary>
		private int _currentGameSeed;
		public bool IgnorePauseCheck;
		public bool IgnoreControllCheck;
		public bool Paused;
		public bool Muted;
		public bool GameMessageTriggered;
		public NpcBase PoliceArrestNpc;
		public UObjectBase invisibleItemSpawner;
		private StatusBarController statusBarController;
		private bool playCutscene;
		/// <summary>
		/// Seconds of level time, added to by CheckPause every frame. It is sent to analytics and
		/// copied into FinishTime on a win.
		/// </summary>
		public float timeCounter;
		public float FinishTime;
		public TwitchIRC twitchIRC;
		private GameObject _deadMessage;
		private GameObject _bustedMessage;
		public GameObject autosaveLogo;
		public ComboTableController comboTableController;
		public int currentLevelNum;
		public GuiComboController guiComboController;
		/// <summary>
		/// True only between the end of Init and the moment a win, loss, reload or quit starts.
		/// </summary>
		public bool LevelIsPlayable;
		public NewspaperMessage NewsTipWindow = new NewspaperMessage();
		public bool PlayerCanAttack = true;
		public bool PlayerCanUse = true;
		public bool PlayerCanControll = true;
		/// <summary>
		/// Time bonus that drains in DecreseTimeScore. It is zeroed on death or arrest and added to
		/// the saved score on a win.
		/// </summary>
		public float TimeScore = 3000f;
		/// <summary>
		/// The name reads as a negative, but true means the pause key may open the pause menu.
		/// CheckPause returns early while it is false.
		/// </summary>
		private bool _cantTriggerPause = true;
		private List<NpcBase> _bodiesToInvestigateList = new List<NpcBase>();
		private bool _searchforPause = true;
		/// <summary>
		/// The message now on screen. ShowMessage ignores a repeat of this value, and the teardown
		/// lambdas set it back to No.
		/// </summary>
		private ShowMessageE _currentMessage = ShowMessageE.No;
		private TaskExecutor taskManager = new TaskExecutor();
		/// <summary>
		/// Filled from the localized "RESTART" text in Init and shown by ReadRawInputToRestart.
		/// </summary>
		private string RESTART_STR = string.Empty;

		#endregion

		#region Restart

		/// <summary>
		/// Starts at 1. No means no end-of-level message is showing.
		/// </summary>
		public enum ShowMessageE
		{
			No = 1,
			Score,
			Dead,
			Busted
		}

		#endregion

		#region ShowMessage

		/// <summary>
		/// Ends play with a dead, busted or score outcome. The same outcome twice in a row is
		/// ignored after timers are cleared. It hides the score, combo, pause and tip GUI, blocks
		/// pausing, and for a loss builds a restart window whose confirm reloads the level with a
		/// new seed.
		/// </summary>
		public void ShowMessage(ShowMessageE message)
		{
			NpcController.CleanTimers();

			if (TouchController.TouchMobileMode == true)
			{
				TouchController.TouchEnabled = false;
				TouchGuiController.Instance.HideMenu();
			}

			Debug.Log("ShowMessage " + message + " " + _windowManager);

			if (_currentMessage == message)
			{
				return;
			}

			_currentMessage = message;

			HideNewsPaperTip();

			if (_windowManager != null)
			{
				_windowManager.Destruct();
			}

			_instance._cantTriggerPause = false;
			_instance.MainScreenScore.gameObject.SetActive(false);
			_instance.guiComboController.Clip.SetActive(false);
			_instance.PauseWindow.SetActive(false);
			_instance.Paused = false;
			_instance.LevelIsPlayable = false;
			KillerTouchGui.MenuPressed = false;
			// This local shadows the RESTART_STR field; the windows built below get this "tap on
			// screen to restart" text instead.
			string RESTART_STR = Lang.Transl("tap on screen to restart").ToUpper();
			int totalNpcCount = ScoreGui.GetTotalNpcCount();
            
			if (message == ShowMessageE.Dead)
			{
				GameAnalyticsController.GameOverEvent(SaveGameController.Instance.GetSaveGameData().PlayedLevelNum, GameController.CurrentPlayerType, (int)_instance.timeCounter, _score, "death", GetKilled(), totalNpcCount);

				_instance.GameMessageTriggered = true;
				Instance.TimeScore = 0;
				_instance.PlayerCanControll = false;
				_instance.IsLoosedGame = true;

				_windowManager = GOManager.Instantiate(_instance._deadMessage).GetComponent<WordsGuiManager>();
				_windowManager.PlayString(GetDeadLangText());
				_windowManager.SetContinueMessage(RESTART_STR);
				_windowManager.OncompleteAndPressButton = () => ReloadLevel(true);
				_windowManager.Oncomplete = () =>
				{
					_windowManager.gameObject.GetChildByName("ContinueText").SetActive(true);
					_windowManager.RestoreDefaultCameraPosition();
				};

				// The lose-with-one-alive achievement is awarded when exactly one live killable
				// NPC remains.
				if (NpcController.GetLiveKillableNpcCount() == 1)
				{
					AchievementController.AchievementController.Instance.ProcessAchievement(SteamStatsAndAchievements.EClientGameState.LoseLevelWith1Alive);
				}
			}
			else if (message == ShowMessageE.Busted)
			{
				GameAnalyticsController.GameOverEvent(SaveGameController.Instance.GetSaveGameData().PlayedLevelNum, GameController.CurrentPlayerType, (int)_instance.timeCounter, _score, "arest", GetKilled(), totalNpcCount);

				_instance.GameMessageTriggered = true;
				Instance.TimeScore = 0;
				_instance.PlayerCanControll = false;
				_instance.IsLoosedGame = true;

				_windowManager = GOManager.Instantiate(_instance._bustedMessage).GetComponent<WordsGuiManager>();
				_windowManager.PlayString(GetBustedLangText());
				_windowManager.SetContinueMessage(RESTART_STR);
				_windowManager.OncompleteAndPressButton = () => ReloadLevel(true);
				_windowManager.Oncomplete = () =>
				{
					_windowManager.gameObject.GetChildByName("ContinueText").SetActive(true);
					_windowManager.RestoreDefaultCameraPosition();
				};

				if (NpcController.GetLiveKillableNpcCount() == 1)
				{
					AchievementController.AchievementController.Instance.ProcessAchievement(SteamStatsAndAchievements.EClientGameState.LoseLevelWith1Alive);
				}
			}
			else if (message == ShowMessageE.Score)
			{
				_instance.GameMessageTriggered = true;

				// Floors the time bonus at zero before the score screen reads it.
				if (Instance.TimeScore < 0)
				{
					Instance.TimeScore = 0;
				}

				ScoreGui.ResetCounter();

				// Sets playCutscene and the cutscene to play from the played level number. The
				// branches then pick the next scene.
				GetCutSceneFromLevel();
				if (playCutscene == true)
				{
					// After the first level, the save moves to level 1 and the cutscene scene
					// loads straight away, skipping the win screen.
					if (SaveGameController.Instance.GetSaveGameData().PlayedLevelNum == 0)
					{
						SaveGameController.Instance.GetSaveGameData().CurrentLevelNum = 1;
						SaveGameController.Instance.GetSaveGameData().PlayedLevelNum = 1;
                        SaveGameController.Instance.Save(false);

						QuitLevel(AppLoaderMainMenu.AppLoaderAction.OpenGame, "cutscene");
					}
					else if (SaveGameController.Instance.GetSaveGameData().PlayedLevelNum == 12)
					{
						AchievementController.AchievementController.Instance.ProcessAchievement(SteamStatsAndAchievements.EClientGameState.CompleteGame);

						SaveGameController.Instance.GetSaveGameData().CurrentLevelNum = 13;
						SaveGameController.Instance.GetSaveGameData().PlayedLevelNum = 13;
						SaveGameController.Instance.Save(false);
						AppLoaderMainMenu.enterPoint.Level = SaveGameController.Instance.GetSaveGameData().GetLevel();

						QuitLevel(AppLoaderMainMenu.AppLoaderAction.OpenGame, "cutscene");
					}
					else
					{
						// For the other levels with a cutscene, the win screen is shown and its
						// continue button goes through the cutscene scene back to the board
						// screen.
						App.View.Gui.ShowScreen(App.View.Gui.ScreenType.WinScreen);
						App.View.Gui.WinScrn.OnContinue = () => QuitLevel(AppLoaderMainMenu.AppLoaderAction.OpenBoardScreen, "cutscene");
					}
				}
				else
				{
					App.View.Gui.ShowScreen(App.View.Gui.ScreenType.WinScreen);
					App.View.Gui.WinScrn.OnContinue = () => QuitLevel(AppLoaderMainMenu.AppLoaderAction.OpenBoardScreen);
				}
			}

			// Only the dead and busted branches create a window. The score branch leaves
			// _windowManager as it was.
			if (_windowManager != null && _windowManager.gameObject != null)
			{
				_windowManager.transform.localScale = Vector3.one;
				_instance.GuiContainer.SetParent(_windowManager.gameObject);
				_windowManager.gameObject.SetZ(0, true);
			}

			_instance.LevelIsPlayable = false;
		}

		/// <summary>
		/// Restarts the level the controller was initialized with. The save is pointed back at
		/// currentLevelNum before being written, and the teardown runs inside the logo fade so it
		/// happens while the screen is covered.
		/// </summary>
		public void ReloadLevel(bool randomizeSeed)
		{
			NpcController.CleanTimers();

			_instance.PauseWindow.SetActive(false);
			_instance.Paused = false;
			_instance.LevelIsPlayable = false;
			KillerTouchGui.MenuPressed = false;
			_instance._cantTriggerPause = false;

			_instance.GameMessageTriggered = true;

			SaveGameController.Instance.GetSaveGameData().CurrentLevelNum = _instance.currentLevelNum;
			SaveGameController.Instance.GetSaveGameData().PlayedLevelNum = _instance.currentLevelNum;
			AppLoaderMainMenu.enterPoint.Level = SaveGameController.Instance.GetSaveGameData().GetLevel();
            SaveGameController.Instance.Save(false);

			ScoreGui.ResetCounter();
			TriggerController.TriggerController.Clear();
            TwitchInteractionController.Instance.Destruct();
			FrameCreator.RemoveNormal(ReadRawInputToRestart);

			FadeInLogo(() =>
			{
				// Death and arrest restarts pass true and get a new layout. A raw-input restart
				// passes false and keeps the current seed.
				if (randomizeSeed == true)
				{
					RandomizeGameSeed();
				}

				_instance.PlayerCanAttack = true;
				_instance.PlayerCanUse = true;
				_instance.PlayerCanControll = true;
				_instance.PoliceArrestNpc = null;

				// The player's inventory is cleared before DestroyAllNpc, because the player NPC
				// is fetched through NpcController.
				NpcController.GetPlayer().GetInventory().Clear();
				NpcController.DestroyAllNpc();
				DamageController.DestroyAllWeaponInst();
				TargetController.DestroyAllTarget();
				UObjectsController.DestroyAllUObject();
				NpcVehicleController.Instance.DestroyAllUObject();
				TargetTweenController.Instance.ResetTargetTweenController();
				screenInventory.Destruct();
				comboController.Destruct();
				NewsTipWindow.Destruct();

				_bodiesToInvestigateList.Clear();

				NewsTipWindow.Reset();
				AudioController.Instance.ResetController();
				AreaManager.Destruct();
				SpawnerController.Destruct();
				_instance.guiComboController.Destruct();

				Resources.UnloadUnusedAssets();
				_instance._currentMessage = ShowMessageE.No;

				// When the pause screen is in use, the game reloads through MainMenu with the
				// OpenGame action. Otherwise it loads the "test2" scene directly.
				if (App.View.Gui.GamePauseScrn != null && App.View.Gui.GamePauseScrn.IsInit())
				{
					AppLoaderMainMenu.appLoaderAction = AppLoaderMainMenu.AppLoaderAction.OpenGame;
					_instance.LevelIsPlayable = false;
					Application.LoadLevel("MainMenu");
				}
				else
				{
					Application.LoadLevel("test2");
				} 
			});
		}

		/// <summary>
		/// Leaves the level for another scene, by default MainMenu on the board screen. It uses the
		/// same teardown as ReloadLevel but does not rewrite the save's level, except in the case
		/// below.
		/// </summary>
		public void QuitLevel(AppLoaderMainMenu.AppLoaderAction destination = AppLoaderMainMenu.AppLoaderAction.OpenBoardScreen, string sceneName = "MainMenu")
		{
			NpcController.CleanTimers();

			_instance.PauseWindow.SetActive(false);
			_instance.Paused = false;
			_instance.LevelIsPlayable = false;
			KillerTouchGui.MenuPressed = false;
			_instance._cantTriggerPause = false;

			_instance.GameMessageTriggered = true;

			ScoreGui.ResetCounter();
			TriggerController.TriggerController.Clear();
            TwitchInteractionController.Instance.Destruct();
			FrameCreator.RemoveNormal(ReadRawInputToRestart);
			// Going to the title menu after level 13 resets the save to level 1.
			if (destination.Equals(AppLoaderMainMenu.AppLoaderAction.OpenTitleMenu) && SaveGameController.Instance.GetSaveGameData().PlayedLevelNum == 13)
			{
				SaveGameController.Instance.GetSaveGameData().CurrentLevelNum = 1;
				SaveGameController.Instance.GetSaveGameData().PlayedLevelNum = 1;
                SaveGameController.Instance.Save(false);
			}

            FadeInLogo(() =>
            {
				_instance.PlayerCanAttack = true;
				_instance.PlayerCanUse = true;
				_instance.PlayerCanControll = true;
				_instance.PoliceArrestNpc = null;

				NpcController.GetPlayer().GetInventory().Clear();
				NpcController.DestroyAllNpc();
				DamageController.DestroyAllWeaponInst();
				TargetController.DestroyAllTarget();
				UObjectsController.DestroyAllUObject();
				NpcVehicleController.Instance.DestroyAllUObject();
				TargetTweenController.Instance.ResetTargetTweenController();
				NewsTipWindow.Reset();
				AudioController.Instance.ResetController();
				screenInventory.Destruct();
				comboController.Destruct();

				AreaManager.Destruct();
				_instance.guiComboController.Destruct();

				SpawnerController.Destruct();
				_instance._currentMessage = ShowMessageE.No;

                // The loader reads this action after the new scene loads, so it must be set before
                // LoadLevel.
                AppLoaderMainMenu.appLoaderAction = destination;
				Application.LoadLevel(sceneName);
			});
		}

		/// <summary>
		/// Opens the cutscene scene from the menu with the CutsceneMenu action, after clearing the
		/// menu input context and resetting audio.
		/// </summary>
		public void CutsceneFromMenu()
		{
			MenuInputManager.Instance.SetMenuContext( null );
			AudioController.Instance.ResetController();
			AppLoaderMainMenu.appLoaderAction = AppLoaderMainMenu.AppLoaderAction.CutsceneMenu;
			Application.LoadLevel("cutscene");
		}

		#endregion

		#region Police

		/// <summary>
		/// Does nothing without an arresting NPC. Otherwise each NPC found by the nearby search
		/// with the CanPointToKiller status points toward the arresting NPC.
		/// </summary>
		public void PointEveryoneToKiller()
		{
			if (PoliceArrestNpc == null)
			{
				return;
			}

			List<NpcBase> npcList = NpcController.GetNearbyNpcList(PoliceArrestNpc, 200, NpcStatusDataController.StatusE.CanPointToKiller, true, false, 512);

			foreach (NpcBase npc in npcList)
			{
				NpcController.PointFingerToKiller(npc, PoliceArrestNpc);
			}
		}

		/// <summary>
		/// Clears the handcuffs flag on every NPC and then forgets the arresting NPC.
		/// </summary>
		public void NullPoliceArrestNpc()
		{
			NpcController.GetNpcList().ForEach(e => e.StatusData.IsHandcuffs = false);
			Instance.PoliceArrestNpc = null;
		}

		#endregion

		#region Destruct

		/// <summary>
		/// Immediate teardown of the level's objects, with no fade, no scene load and no changes to
		/// the save.
		/// </summary>
		public void Destruct()
		{
			NpcController.CleanTimers();
			ScoreGui.ResetCounter();
			TriggerController.TriggerController.Clear();
			 TwitchInteractionController.Instance.Destruct();
			NpcController.DestroyAllNpc();
			DamageController.DestroyAllWeaponInst();
			TargetController.DestroyAllTarget();
			UObjectsController.DestroyAllUObject();
			NpcVehicleController.Instance.DestroyAllUObject();
			TargetTweenController.Instance.ResetTargetTweenController();
			NewsTipWindow.Reset();
			AudioController.Instance.ResetController();
			screenInventory.Destruct();
			comboController.Destruct();
			 AreaManager.Destruct();
			_instance.guiComboController.Destruct();
		}
		#endregion

		#region ScreenInventory

		private readonly ScreenInventory screenInventory = new ScreenInventory();

		public ScreenInventory GetScreenInventory()
		{
			return screenInventory;
		}

		#endregion

		#region ComboControll

		private readonly ComboController comboController = new ComboController();

		public ComboController GetComboController()
		{
			return comboController;
		}
		#endregion

		#region GetSetter

		public void SetPoliceArrestNpc(NpcBase npc)
		{
			Instance.PoliceArrestNpc = npc;
		}

		public FindItemController findItemController = new FindItemController();

		public StatusBarController GetStatusBarConroller()
		{
			return _instance.statusBarController;
		}

		public ComboTableController ComboTableController
		{
			get { return comboTableController; }
		}

		/// <summary>
		/// Maps played levels 0 to 12 to a cutscene and sets playCutscene. Any other level leaves
		/// playCutscene false and EnterPointCutscene.Cutscene unchanged.
		/// </summary>
		public void GetCutSceneFromLevel()
		{
			playCutscene = false;
			Debug.Log("GetCutSceneFromLevel=" + SaveGameController.Instance.GetSaveGameData().PlayedLevelNum);
			switch (SaveGameController.Instance.GetSaveGameData().PlayedLevelNum)
			{

			case 0:
				EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.FirstMurder;
				playCutscene = true;
				break;
			case 1:
				EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.BikersRide;
				playCutscene = true;
				break;
			case 2:
				EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.BusToVegas;
				playCutscene = true;
				break;
			case 3:
				EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.PavementWalk;
				playCutscene = true;
				break;
			case 4:
				EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.RoadAccident;
				playCutscene = true;
				break;
			case 5:
				EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.SinkingYacht;
				playCutscene = true;
				break;
			case 6:
				EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.PartyBus;
				playCutscene = true;
				break;
			case 7:
				EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.ForestCrash;
				playCutscene = true;
				break;
			case 8:
				EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.AmbulanceTrip;
				playCutscene = true;
				break;
			case 9:
				EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.Halloween;
				playCutscene = true;
				break;
			case 10:
				EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.Drugged;
				playCutscene = true;
				break;
			case 11:
				EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.Campus;
				playCutscene = true;
				break;
			case 12:
				EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.Underground;
				playCutscene = true;
				break;
			}

			Debug.Log("EnterPointCutscene.Cutscene=" + EnterPointCutscene.Cutscene + " playCutscene=" + playCutscene);
		}
		#endregion

		#region GetScore

		public int ScoreKills { get { return _score_kills; } }

		public int ScoreCombo { get { return _score_combo;  } }

		public int ScoreTraps { get { return _score_traps; }  }

		public int ScoreEscape { get { return _score_escape;  }  }

		/// <summary>
		/// Truncates the time bonus toward zero. For example, 2990.7 reads as 2990.
		/// </summary>
		public int ScoreTimeBonus { get { return (int)TimeScore; }  }


		#endregion
		#region Localization

		/// <summary>
		/// Only "en" and "ru" are checked, and every other language gets the empty prefix, so it
		/// uses the default prefabs.
		/// </summary>
		private static string GetLanguagePrefix()
		{
			if (GameOptionsController.Instance.Language.Equals("en"))
			{
				return string.Empty;
			}
			if (GameOptionsController.Instance.Language.Equals("ru"))
			{
				return "Ru";
			}

			return string.Empty;
		}

		/// <summary>
		/// Picks the text played in the busted window from the same prefix: the Ru prefix gets its
		/// own string and every other prefix gets "BUSTED".
		/// </summary>
		private string GetBustedLangText()
		{
			if (GetLanguagePrefix().Equals(string.Empty))
			{
				return "BUSTED";
			}

			if (GetLanguagePrefix().Equals("Ru"))
			{
				return "AREST";
			}

			return "BUSTED";
		}

		/// <summary>
		/// Picks the text played in the dead window in the same way: the empty prefix gives "DEAD"
		/// and the Ru prefix gets its own string.
		/// </summary>
		private string GetDeadLangText()
		{
			if (GetLanguagePrefix().Equals(string.Empty))
			{
				return "DEAD";
			}

			if (GetLanguagePrefix().Equals("Ru"))
			{
				return "YBILI";
			}

			return "BUSTED";
		}
		#endregion

		#region game restart

		/// <summary>
		/// Per-frame restart check. It does nothing while the pause screen is shown and otherwise
		/// shows the reload sign on every call. R, Return or the active device's Action1 logs a
		/// game-over event and restarts the level with the same seed.
		/// </summary>
		public void ReadRawInputToRestart()
		{
			if (App.View.Gui.GamePauseScrn.IsShow())
			{
				return;
			}

			Instance.GetStatusBarConroller().ShowReloadLevelSign(_instance.RESTART_STR);
			if (Input.GetKeyDown(KeyCode.R) || Input.GetKeyDown(KeyCode.Return) || (InInput.ActiveDevice != null && InInput.ActiveDevice.Action1.WasPressed))
			{
				int totalNpcCount = ScoreGui.GetTotalNpcCount();
				GameAnalyticsController.GameOverEvent(SaveGameController.Instance.GetSaveGameData().PlayedLevelNum, GameController.CurrentPlayerType, (int)_instance.timeCounter, _score, "arest", GetKilled(), totalNpcCount);
				_instance.ReloadLevel(false);
			}
		}

		#endregion
	}
}
