/*
 * Plays real levels frame by frame and checks what the player sees and scores. Play stores the
 * chosen level in the save slot, loads the game scene and waits until that level is playable.
 * Tests then move the player with keys or set positions, kill guests directly through
 * NpcController or the combo controller, and assert on NPC status, score fields, GUI text found by
 * path and saved data. Frames advances one frame at a time until a condition holds or a frame
 * limit is reached, and leaves the verdict to the asserts that follow it. The constructor and
 * Dispose both call Teardown, so state left behind by any earlier test is cleared on both sides.
 */
using System;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.AchievementController;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.Touch;
using Assets.Scripts.Controllers.UObjects;
using Assets.Scripts.Npc;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// A level played as the Player plays it: scene "test2" opens the saved board slot through the game
	// screen (LevelManager, GameController, spawners), and the keys go through CharController.
	// Board level 1 puts the player at (320,180), a guest at (334,180) in knife reach, a bookshelf
	// trap at (460,250) over a guest, a campfire and four guests at random places.
	public class LevelTests : IDisposable
	{
		private static GameController Game => GameController.Instance;

		/// <summary>
		/// Teardown runs here as well as in Dispose, so a test starts clean whatever state earlier
		/// tests in the process left behind.
		/// </summary>
		public LevelTests()
		{
			Teardown();
			// A windowed player: GameController.Init would otherwise record fullscreen in the saved options.
			Screen.fullScreen = false;
			TestSetup.ClearFrameCreator();
			// LoadLevel builds scenes through the Player's builder unless a test sets its own
			// loader.
			Application.SceneLoader = Player.Scenes.Build;
		}

		public void Dispose()
		{
			// Puts back fullscreen, the value Screen.Reset also sets, for whatever runs next.
			Screen.fullScreen = true;
			Teardown();
		}

		/// <summary>
		/// Clears the combo controller, the pending end message and every UObject and NPC, and then
		/// resets the engine loop. Each of these is singleton or static state that survives from
		/// one test to the next.
		/// </summary>
		private static void Teardown()
		{
			Game.GetComboController().Destruct();
			// A level ends through ReloadLevel or QuitLevel, which forget the end message; a test may stop before.
			typeof(GameController).GetField("_currentMessage", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
				.SetValue(Game, GameController.ShowMessageE.No);
			UObjectsController.DestroyAllUObject();
			NpcController.DestroyAllNpc();
			EngineLoop.Reset();
		}

		// Board slot `level` with `player`, saved as the board saves it before the game screen opens.
		internal static NpcBase Play(int level, NpcStatusData.PlayerTypeE player = NpcStatusData.PlayerTypeE.Common)
		{
			var data = SaveGameController.Instance.GetSaveGameData();
			data.CurrentLevelNum = data.PlayedLevelNum = level;
			SaveGameController.Instance.Save(false, false);
			GameController.CurrentPlayerType = player;
			// Cleared before loading, so the wait below cannot end on a true left over from the
			// previous level. It ends only when the new level is playable and the Shadow overlay
			// is hidden, or after 400 frames.
			Game.LevelIsPlayable = false;
			Application.LoadLevel("test2");
			Frames(400, () => Game.LevelIsPlayable && !App.View.Gui.Shadow.IsShow());
			EngineLoop.RunFrames(2);
			return NpcController.GetPlayer();
		}

		/// <summary>
		/// The condition is checked before each frame, so no frame runs if it already holds, and at
		/// most max frames run otherwise. Reaching max is not a failure here, so every call is
		/// followed by the assert that judges it. For example, Frames(60, () =&gt;
		/// guest.StatusData.IsDead) stops on the first frame after which the guest is dead.
		/// </summary>
		internal static void Frames(int max, Func<bool> until)
		{
			for (var i = 0; i < max && !until(); i++)
			{
				EngineLoop.RunFrames(1);
			}
		}

		/// <summary>
		/// Reads the text of the tk2dTextMesh at a full scene path; a missing object ends the test
		/// with an exception instead of an assertion.
		/// </summary>
		private static string Text(string path)
		{
			return GameObject.Find(path).GetComponent<tk2dTextMesh>().text;
		}

		/// <summary>
		/// Finds a guest by the name of the object it was spawned from, such as "Guest" or
		/// "BookshelfGuest"; First throws when no such guest exists.
		/// </summary>
		private static NpcBase Guest(string name)
		{
			return NpcController.GetNpcList().First(n => n.SpawnedSource != null && n.SpawnedSource.name == name);
		}

		/// <summary>
		/// The world position of the NPC's clip, which every movement check uses.
		/// </summary>
		private static Vector3 Position(NpcBase npc)
		{
			return npc.GetNpcCompsData().Clip.transform.position;
		}

		[Fact]
		public void LevelStartsWithMusicHudAndGuests()
		{
			var player = Play(1);

			Assert.Equal(NpcStatusData.PlayerTypeE.Common, player.StatusData.PlayerType);
			// Six NPCs, the same count a restarted level must reach again in
			// PlayerKilledShowsDeadAndAKeyRestartsTheLevel.
			Assert.Equal(6, NpcController.GetNpcCount());
			Assert.Equal("0", Text("AssetRoot/Gui/GuiScore/ScoreText"));
			// The level's music and ambience were played (their blank clips end at once).
			Assert.NotNull(GameObject.Find("AudioController").transform.Find("level_1").GetComponent<AudioSource>());
			Assert.NotNull(GameObject.Find("AudioController").transform.Find("Lvl01").GetComponent<AudioSource>());
		}

		[Fact]
		public void AttackKillsTheGuestInReachWithTheCharactersWeapon()
		{
			var player = Play(1);
			var guest = Guest("Guest");

			Input.PressKey(KeyCode.E);
			Frames(60, () => guest.StatusData.IsDead);

			Assert.True(guest.StatusData.IsDead);
			// A quick stab scores 40 kill points, shown both in the HUD and in the points sign
			// over the player.
			Assert.Equal(40, Game.ScoreKills);
			Assert.Equal("40", Text("AssetRoot/Gui/GuiScore/ScoreText"));
			// FindObjectsOfType returns only objects in active hierarchies, so the popup must
			// still be shown; it is picked out by its name and its PlayerPointsSign parent.
			var popup = UnityEngine.Object.FindObjectsOfType<tk2dTextMesh>().First(t => t.name == "Message" && t.transform.parent.name.StartsWith("PlayerPointsSign"));
			Assert.Equal("+40 \nQUICK STAB", popup.text);
			Assert.False(player.StatusData.IsDead);
		}

		[Fact]
		public void GirlsKickStunsTheGuestInReach()
		{
			Play(1, NpcStatusData.PlayerTypeE.Girl);
			var guest = Guest("Guest");

			Input.PressKey(KeyCode.E);
			Frames(60, () => guest.StatusData.IsStuned);

			// The Girl's attack on the same key stuns the guest instead of killing it.
			Assert.True(guest.StatusData.IsStuned);
			Assert.False(guest.StatusData.IsDead);
		}

		[Fact]
		public void ArrowsWalkAndRPicksUpABodyAndDropsIt()
		{
			var player = Play(1);
			var start = Position(player);
			Input.SetKey(KeyCode.LeftArrow, true);
			EngineLoop.RunFrames(20);
			Input.SetKey(KeyCode.LeftArrow, false);
			// Twenty frames of LeftArrow must move the clip more than 5 units to the left.
			Assert.True(Position(player).x < start.x - 5);

			Input.SetKey(KeyCode.RightArrow, true);
			// Walks back right until the player is at least at the starting x, which brings the
			// guest back into reach for the kill.
			Frames(60, () => Position(player).x >= start.x);
			Input.SetKey(KeyCode.RightArrow, false);
			var guest = Guest("Guest");
			Input.PressKey(KeyCode.E);
			Frames(60, () => guest.StatusData.IsDead);
			EngineLoop.RunFrames(30);

			Input.PressKey(KeyCode.R);
			// R picks up the dead guest, which becomes CarriedBody; a second R, 60 frames later,
			// drops it and leaves CarriedBody null.
			Frames(120, () => player.StatusData.CarriedBody != null);
			Assert.Same(guest, player.StatusData.CarriedBody);
			EngineLoop.RunFrames(60);
			Input.PressKey(KeyCode.R);
			Frames(120, () => player.StatusData.CarriedBody == null);
			Assert.Null(player.StatusData.CarriedBody);
		}

		[Fact]
		public void QDancesCtrlMarksTheTargetAndShiftSprints()
		{
			var player = Play(1);
			var face = player.Face.GetComponent<tk2dSpriteAnimator>();
			Input.SetKey(KeyCode.Q, true);
			EngineLoop.RunFrames(10);
			// Holding Q for 10 frames switches the face animator to the Dance clip.
			Assert.Equal("Dance", face.CurrentClip.name);
			Input.SetKey(KeyCode.Q, false);

			Input.SetKey(KeyCode.LeftControl, true);
			EngineLoop.RunFrames(20);
			// Holding LeftControl for 20 frames marks the guest in reach as the target.
			Assert.True(Guest("Guest").StatusData.IsTarget);
			Input.SetKey(KeyCode.LeftControl, false);

			var start = Position(player).y;
			Input.SetKey(KeyCode.UpArrow, true);
			EngineLoop.RunFrames(20);
			var walked = Position(player).y - start;
			Input.SetKey(KeyCode.LeftShift, true);
			EngineLoop.RunFrames(20);
			Assert.True(player.StatusData.IsSprinting);
			// walked is the y gain of 20 walking frames. After 20 more frames of sprinting the
			// total gain must exceed 2.2 times it, so the sprint frames alone covered more than
			// 1.2 times the walk. For example, walked = 10 needs a total above 22, that is more
			// than 12 while sprinting.
			Assert.True(Position(player).y - start > walked * 2.2f);
			Input.SetKey(KeyCode.LeftShift, false);
			Input.SetKey(KeyCode.UpArrow, false);
		}

		[Fact]
		public void FUsesThePolicemansHandcuffsToStunTheGuestInReach()
		{
			Play(1, NpcStatusData.PlayerTypeE.Policeman);
			var guest = Guest("Guest");

			Input.PressKey(KeyCode.F);
			Frames(60, () => guest.StatusData.IsStuned);

			Assert.True(guest.StatusData.IsStuned);
		}

		[Fact]
		public void ACarriedBodyBurntInTheCampfireCannotBePickedUpAgain()
		{
			var player = Play(1);
			var guest = Guest("Guest");
			Input.PressKey(KeyCode.E);
			Frames(60, () => guest.StatusData.IsDead);
			EngineLoop.RunFrames(30);
			Input.PressKey(KeyCode.R);
			Frames(120, () => player.StatusData.CarriedBody != null);
			EngineLoop.RunFrames(60);
			// The carrier is moved to (210,105), keeping its z, and spends 20 frames there before
			// R drops the body.
			player.SetPostion(new Vector3(210, 105, Position(player).z));
			EngineLoop.RunFrames(20);

			Input.PressKey(KeyCode.R);
			// Burning shows as the guest's Face object becoming inactive, within 300 frames.
			Frames(300, () => !guest.Face.gameObject.activeSelf);

			Assert.False(guest.Face.gameObject.activeSelf);
			Assert.Null(player.StatusData.CarriedBody);
			// The burnt body is no body to pick up again.
			EngineLoop.RunFrames(20);
			// No body is offered for pick-up, and a further R over 60 frames leaves the player
			// carrying nothing.
			Assert.Null(NpcController.GetBodytoPick());
			Input.PressKey(KeyCode.R);
			EngineLoop.RunFrames(60);
			Assert.Null(player.StatusData.CarriedBody);
		}

		[Fact]
		public void SpaceUsesTheTrapInReach()
		{
			var player = Play(1);
			var victim = Guest("BookshelfGuest");
			// (440,250) is 20 units left of the bookshelf trap at (460,250), close enough for
			// Space to use it.
			player.SetPostion(new Vector3(440, 250, Position(player).z));
			EngineLoop.RunFrames(20);

			Input.PressKey(KeyCode.Space);
			Frames(300, () => victim.StatusData.IsDead);

			Assert.True(victim.StatusData.IsDead);
			// The bookshelf kill scores 23 trap points, and the player survives it.
			Assert.Equal(23, Game.ScoreTraps);
			Assert.False(player.StatusData.IsDead);
		}

		[Fact]
		public void KillStreakShowsTheMultiplierThenScoresTheCombo()
		{
			Play(1);
			var guests = NpcController.GetNpcList().Where(n => !n.StatusData.IsPlayer).Take(3).ToList();

			// Three guests are killed in the same frame.
			guests.ForEach(NpcController.KillNpc);
			EngineLoop.RunFrames(2);
			// Two frames later the HUD shows the 3X multiplier while ScoreCombo is still 0,
			// because the combo is scored only when the streak window closes.
			Assert.Equal("3X", Text("AssetRoot/Gui/ComboMult/Score/ScoreText"));
			Assert.Equal(0, Game.ScoreCombo);

			// The streak window is 100 fixed steps (2 s) after the last kill.
			EngineLoop.RunFrames(130);
			// After 130 frames the window has closed and the three kills have scored 36 combo
			// points; the total score is the sum of its four parts.
			Assert.Equal(36, Game.ScoreCombo);
			Assert.Equal(Game.ScoreKills + Game.ScoreCombo + Game.ScoreTraps + Game.ScoreEscape, Game.GetScore());
		}

		// A mass-kill streak stays open 2000 fixed steps, also after an earlier streak was scored.
		[Fact]
		public void MassKillWindowOutlastsTheSingleKillWindow()
		{
			Play(1);
			var combos = Game.GetComboController();
			for (var streak = 1; streak <= 2; streak++)
			{
				// Two MultipleKill updates open a streak. 200 frames fall well inside its window,
				// so nothing new is scored until CompleteComboPrematurely closes it and adds 100.
				// Streak 1 therefore reads 0, then 100; streak 2 reads 100, then 200.
				combos.UpdateCombo(Assets.Scripts.Controllers.Game.Combo.ComboBase.ComboTypeE.MultipleKill);
				combos.UpdateCombo(Assets.Scripts.Controllers.Game.Combo.ComboBase.ComboTypeE.MultipleKill);
				EngineLoop.RunFrames(200);
				Assert.Equal((streak - 1) * 100, Game.ScoreCombo);
				combos.CompleteComboPrematurely(Assets.Scripts.Controllers.Game.Combo.ComboBase.ComboTypeE.MultipleKill);
				Assert.Equal(streak * 100, Game.ScoreCombo);
			}
		}

		[Fact]
		public void TimeBonusRunsDownUntilTheWin()
		{
			Play(1);
			var bonus = Game.TimeScore;
			EngineLoop.RunFrames(100);
			// As an example, 100 frames of 1/60 s with a fixed step of 0.02 s make about 83.3
			// fixed steps, so the bonus drops by about 0.83; the check compares to one decimal
			// place.
			Assert.True(Game.TimeScore < bonus);
			// 0.01 a fixed step (0.02 s).
			Assert.Equal(bonus - 0.01f * 100 * Time.deltaTime / Time.fixedDeltaTime, Game.TimeScore, 1);

			Game.AddScoreEscape(200, "Escape");
			Assert.Equal(200, Game.ScoreEscape);
			// GetScore is 200 after the escape alone, so the time bonus is not part of it and
			// nothing else had been scored.
			Assert.Equal(200, Game.GetScore());
		}

		[Fact]
		public void EscapeOpensThePauseScreen()
		{
			Play(1);
			EngineLoop.RunFrames(10);
			Input.PressKey(KeyCode.Escape);
			Frames(120, () => Game.Paused && App.View.Gui.GamePauseScrn.IsShow() && !App.View.Gui.Shadow.IsShow());
			Assert.True(Game.Paused);
			// The pause menu is instantiated, so its path carries the "(Clone)" suffix of each
			// copied root.
			Assert.Equal("RESUME", GameObject.Find("ScreenContainer(Clone)/GamePauseScreenMenu(Clone)/Menu/Buttons/Button0/Label").GetComponent<tk2dTextMesh>().text);
		}

		[Fact]
		public void KillingEveryGuestWinsSavesTheLevelAndOpensTheNext()
		{
			Play(1, NpcStatusData.PlayerTypeE.Ninja);
			// Every non-player NPC is killed directly, and at most 10 frames are allowed for the
			// win.
			NpcController.GetNpcList().Where(n => !n.StatusData.IsPlayer).ToList().ForEach(NpcController.KillNpc);
			Frames(10, () => Game.IsWinGame);

			Assert.True(Game.IsWinGame);
			// Load rereads the saved data, so the checks test what the win wrote and not the live
			// object.
			SaveGameController.Instance.Load();
			var data = SaveGameController.Instance.GetSaveGameData();
			var level = data.FindLevelData(1);
			// The saved score adds the time bonus truncated to an int: a score of 120 with a
			// TimeScore of 57.8 is saved as 177.
			Assert.Equal(Game.GetScore() + (int)Game.TimeScore, level.Score);
			Assert.Contains(NpcStatusData.PlayerTypeE.Ninja, level.GetUniqueCompletedWithCharacterList());
			Assert.True(data.IsLevelOpen(2));
			Assert.Equal(2, data.CurrentLevelNum);

		}

		// The tutorial's hint arrows word their hints for the control scheme in use and go once the level is won.
		[Fact]
		public void TutorialArrowsHintForTheSchemeAndGoAtTheWin()
		{
			// The current scheme is kept so that it can be restored after the Virtual check.
			var scheme = TouchControlsValue.ControlsValue;
			Play(0);
			const string arrows = "AssetRoot/Level/Objects/TutorialArrow";
			Assert.Equal("KILL OTHERS \nITEM WILL HELP YOU", Text(arrows + "4/Active/TextMesh"));
			TouchControlsValue.ControlsValue = "Virtual";
			// One frame after the scheme changes to Virtual, the arrows' hint texts are reworded.
			EngineLoop.RunFrames(1);
			Assert.Equal("USE             TO MOVE", Text(arrows + "1/Active/TextMesh"));
			Assert.Equal("USE         TO ACTIVATE TRAP", Text(arrows + "3/Active/TextMesh2"));
			TouchControlsValue.ControlsValue = scheme;
			PlayerPrefs.DeleteKey("TouchControlsValue");

			// The arrows are looked up while they are shown, before the win, so the asserts below
			// can read their activeSelf afterwards.
			var shown = new[] { "1", "3", "4" }.Select(n => GameObject.Find(arrows + n)).ToList();
			NpcController.GetNpcList().Where(n => !n.StatusData.IsPlayer).ToList().ForEach(NpcController.KillNpc);
			Frames(10, () => Game.IsWinGame);
			EngineLoop.RunFrames(1);
			// One frame after the win, all three arrows are inactive.
			Assert.All(shown, arrow => Assert.False(arrow.activeSelf));
		}

		// The player's win dance tree ends in the score message; scenes are followed through the Player's loader.
		[Fact]
		public void WinDanceShowsTheWinScreenThenACutsceneThenTheBoard()
		{
			string scene = null;
			// Records every scene the game loads while still building it through the Player.
			Application.SceneLoader = name => Player.Scenes.Build(scene = name);
			var player = Play(3);
			NpcController.GetNpcList().Where(n => !n.StatusData.IsPlayer).ToList().ForEach(NpcController.KillNpc);
			Frames(10, () => Game.IsWinGame);
			EngineLoop.RunFrames(2);

			// Right after the win, the player runs the PlayerWinDanceBeh behaviour tree.
			Assert.Equal("PlayerWinDanceBeh", player.BaseAiComp.BehaviourTree.ExternalBehavior.name);
			// The WinScreen title, or null while no such text mesh is active.
			Func<string> title = () => UnityEngine.Object.FindObjectsOfType<tk2dTextMesh>().FirstOrDefault(t => t.name == "Title" && t.transform.parent.name.StartsWith("WinScreen"))?.text;
			Frames(400, () => title() == "LEVEL COMPLETE" && !App.View.Gui.Shadow.IsShow());
			Assert.Equal("LEVEL COMPLETE", title());
			// Return leaves the win screen. Level 3 leads to the PavementWalk cutscene, and that
			// in turn to MainMenu with the board screen shown.
			Input.PressKey(KeyCode.Return);
			Frames(200, () => scene == "cutscene");
			Assert.Equal(Assets.Scripts.Cutscene.CutsceneController.CutscenesEn.PavementWalk, Assets.Scripts.Cutscene.EnterPointCutscene.Cutscene);
			Frames(600, () => scene == "MainMenu" && App.View.Gui.BoardScrn != null && App.View.Gui.BoardScrn.IsShow());
			Assert.True(App.View.Gui.BoardScrn.IsShow());
		}

		[Fact]
		public void BoardLevel12LeadsThroughItsCutsceneToTheCreditsLevel()
		{
			Play(12);
			NpcController.GetNpcList().Where(n => !n.StatusData.IsPlayer).ToList().ForEach(NpcController.KillNpc);
			Frames(10, () => Game.IsWinGame);
			// Cleared after the win, so the wait below ends only when the next level has become
			// playable, within up to 1000 frames.
			Game.LevelIsPlayable = false;
			Frames(1000, () => Game.LevelIsPlayable && !App.View.Gui.Shadow.IsShow());

			// Winning board level 12 leads, after its cutscene, to played level 13: the
			// DevLvl01Dirt level with its Credits shown.
			Assert.Equal(13, SaveGameController.Instance.GetSaveGameData().PlayedLevelNum);
			Assert.Equal(LevelManager.Levels.DevLvl01Dirt, LevelManager.Level);
			Assert.True(GameObject.Find("AssetRoot/Gui/Credits").activeSelf);
		}

		[Fact]
		public void TheThreeMinuteLevelIsLostWhenItsTimerRunsOut()
		{
			Play(18);
			Assert.Equal("kill them all in 3 minutes", LevelManager.LevelMessage);
			// timeScale is raised to 60 so the level's three minutes pass in far fewer than 400
			// frames. The finally block sets it back to 1, because Time is shared by every later
			// test.
			Time.timeScale = 60;
			try
			{
				Frames(400, () => Game.IsLoosedGame);
			}
			finally
			{
				Time.timeScale = 1;
			}
			Assert.True(Game.IsLoosedGame);
			// The loss comes with timeCounter at 180 or more, the three minutes named in the level
			// message.
			Assert.True(Game.timeCounter >= 180);
		}

		[Fact]
		public void PlayerKilledShowsDeadAndAKeyRestartsTheLevel()
		{
			var player = Play(1);
			player.Kill();
			Frames(200, () => GameObject.Find("Dead(Clone)") != null);
			Assert.True(Game.IsLoosedGame);
			// A lost level keeps no time bonus.
			Assert.Equal(0, Game.TimeScore);

			EngineLoop.RunFrames(60);
			// The continue text appears within 60 more frames, and Space then restarts the level.
			Assert.True(GameObject.Find("Dead(Clone)/ContinueText") != null, "continue text");
			Input.PressKey(KeyCode.Space);
			// The restart is complete once the level is playable, the Shadow overlay is hidden and
			// a living player is present again.
			Frames(400, () => Game.LevelIsPlayable && !App.View.Gui.Shadow.IsShow() && NpcController.GetPlayer() != null && !NpcController.GetPlayer().StatusData.IsDead);
			Assert.False(Game.IsLoosedGame);
			// The restarted level has its six NPCs back.
			Assert.Equal(6, NpcController.GetNpcCount());
		}

		// A lone kill whose streak ran out leaves no count behind: a kill much later is a lone kill again.
		[Fact]
		public void AKillAfterALoneKillsStreakRanOutScoresNoCombo()
		{
			Play(1);
			var guests = NpcController.GetNpcList().Where(n => !n.StatusData.IsPlayer).Take(2).ToList();
			// Each kill is followed by 130 frames, past the 100-step streak window, so each counts
			// as a lone kill and no combo is scored.
			NpcController.KillNpc(guests[0]);
			EngineLoop.RunFrames(130);
			NpcController.KillNpc(guests[1]);
			EngineLoop.RunFrames(130);
			Assert.Equal(0, Game.ScoreCombo);
		}

		// The streak achievements come at 5, 10 and 15 kills in a row; Kill15PeopleInRow opens the Woodman.
		[Fact]
		public void FifteenKillsInARowOpenTheWoodman()
		{
			Play(1);
			// The private _unlocked list is reached through reflection. It and the Woodman key are
			// cleared before the test and again in finally, so neither an earlier test nor this
			// one decides another's result.
			var unlocked = (System.Collections.IList)typeof(AchievementController).GetField("_unlocked", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(AchievementController.Instance);
			unlocked.Clear();
			PlayerPrefs.DeleteKey("Woodman");
			try
			{
				for (var kill = 1; kill <= 15; kill++)
				{
					// Checked before each of the 15 SingleKill updates, so the Woodman must still
					// be closed after 14 kills and open only after the 15th.
					Assert.False(EnterPointMainMenu.DeviceAchievementController.IsOpenCharacter(NpcStatusData.PlayerTypeE.Woodman));
					Game.GetComboController().UpdateCombo(Assets.Scripts.Controllers.Game.Combo.ComboBase.ComboTypeE.SingleKill);
				}
				Assert.True(EnterPointMainMenu.DeviceAchievementController.IsOpenCharacter(NpcStatusData.PlayerTypeE.Woodman));
			}
			finally
			{
				unlocked.Clear();
				PlayerPrefs.DeleteKey("Woodman");
			}
		}
	}
}
