/*
 * Tests game flows that span several controllers: a save written and read back, tutorial trigger
 * listeners, the cutscene scene handing over to the main menu, and an achievement opening a
 * character. There is no shared setup. Each test calls EngineLoop.Reset first and then sets the
 * singletons and statics it relies on: save data, Application.SceneLoader, the loader action, the
 * cutscene and the achievement controller. Console output, trigger listeners, unlocked
 * achievements and PlayerPrefs keys outlive a test, so the tests restore or clear them themselves.
 */
using System;
using System.IO;
using Assets.Scripts;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.AchievementController;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Controllers.Game.TriggerController;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Npc;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class FlowTests
	{
		[Fact]
		public void SaveGameControllerReadsBackWhatItSaved()
		{
			EngineLoop.Reset();
			var controller = SaveGameController.Instance;
			// Level 3 is made both current and played, given a score and a completed Ninja, then
			// passed to NextLevel. The asserts show that this moves CurrentLevelNum to 4 and opens
			// level 4, while PlayedLevelNum stays 3.
			controller.CreateNewSaveGameData();
			var data = controller.GetSaveGameData();
			data.CurrentLevelNum = data.PlayedLevelNum = 3;
			data.GetCurrentLevelData().Score = 4321;
			data.GetCurrentLevelData().AddCompletedCharacter(NpcStatusData.PlayerTypeE.Ninja);
			data.NextLevel();
			controller.Save(false, false);

			// An empty SaveGameData is applied over the live one, so whatever Load returns comes
			// from the saved data and not from the object still in memory; NotSame below checks
			// this.
			controller.SetTempSaveGameData(new SaveGameData());
			controller.ApplyTempGameData();
			controller.Load();

			var loaded = controller.GetSaveGameData();
			Assert.NotSame(data, loaded);
			Assert.Equal(4, loaded.CurrentLevelNum);
			Assert.Equal(3, loaded.PlayedLevelNum);
			Assert.True(loaded.IsLevelOpen(4));
			Assert.Equal(4321, loaded.FindLevelData(3).Score);
			Assert.Equal(new[] { NpcStatusData.PlayerTypeE.Ninja }, loaded.FindLevelData(3).GetUniqueCompletedWithCharacterList());
		}

		[Fact]
		public void TutorialTriggerListenersFireOnce()
		{
			EngineLoop.Reset();
			// Level 0 selects the tutorial's trigger listeners.
			SaveGameController.Instance.GetSaveGameData().CurrentLevelNum = 0;
			TriggerController.Instance.CreateTriggerListenersAccordinglyToLevel();
			var log = new StringWriter();
			TextWriter stdout = Console.Out;
			// Listener output is read from the console. The finally block restores the console and
			// clears the listeners even when a call throws, so later tests see neither.
			Console.SetOut(log);
			try
			{
				TriggerController.Instance.ProcessTriggerListener("kill");
				TriggerController.Instance.ProcessTriggerListener("kill");
				TriggerController.Instance.ProcessTriggerListener("bomb", string.Empty, 1);
			}
			finally
			{
				Console.SetOut(stdout);
				TriggerController.Clear();
			}
			string text = log.ToString();
			// IndexOf equals LastIndexOf when the text occurs once, but also when it is absent
			// (both are -1). That is why Contains follows: together they mean exactly once,
			// despite the two kill triggers.
			Assert.Equal(text.IndexOf("tutorial_part_02", StringComparison.Ordinal), text.LastIndexOf("tutorial_part_02", StringComparison.Ordinal));
			Assert.Contains("tutorial_part_02", text);
			// The bomb trigger with 1, sent after the two kills, does not reach part 03.
			Assert.DoesNotContain("tutorial_part_03", text);
		}

		[Fact]
		public void CutsceneSceneShowsTheCutsceneThenFollowsTheLoaderAction()
		{
			EngineLoop.Reset();
			string loaded = null;
			// The loader records every scene name but builds only the cutscene, so the later
			// MainMenu load shows up in loaded without the menu being built.
			Application.SceneLoader = name =>
			{
				loaded = name;
				if (name == "cutscene")
				{
					Player.Scenes.Build(name);
				}
			};
			AppLoaderMainMenu.appLoaderAction = AppLoaderMainMenu.AppLoaderAction.CutsceneMenu;
			EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.PavementWalk;
			Application.LoadLevel("cutscene");
			// Two frames start the cutscene. The 120 that follow let it finish, after which the
			// CutsceneMenu loader action loads MainMenu.
			EngineLoop.RunFrames(2);
			Assert.Equal("cutscene", loaded);
			Assert.True(CutsceneController.IsCutscenePlaying);
			EngineLoop.RunFrames(120);
			Assert.False(CutsceneController.IsCutscenePlaying);
			Assert.Equal("MainMenu", loaded);
		}

		[Fact]
		public void UnlockingKill15PeopleInRowOpensTheWoodman()
		{
			EngineLoop.Reset();
			EnterPointMainMenu.DeviceAchievementController = new DeviceAchievements();
			// Achievements and opened characters outlast a test: an earlier one may have unlocked it already.
			((System.Collections.IList)typeof(AchievementController).GetField("_unlocked", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(AchievementController.Instance)).Clear();
			PlayerPrefs.DeleteKey("Woodman");
			Assert.False(EnterPointMainMenu.DeviceAchievementController.IsOpenCharacter(NpcStatusData.PlayerTypeE.Woodman));
			AchievementController.Instance.ProcessAchievement(SteamStatsAndAchievements.EClientGameState.Kill15PeopleInRow);
			Assert.True(EnterPointMainMenu.DeviceAchievementController.IsOpenCharacter(NpcStatusData.PlayerTypeE.Woodman));
			// Only the Woodman opens; the Girl stays closed.
			Assert.False(EnterPointMainMenu.DeviceAchievementController.IsOpenCharacter(NpcStatusData.PlayerTypeE.Girl));
		}
	}
}
