/*
 * Runs the workshop board panel and the Twitch vote on a level loaded from scene "test2". Every
 * test starts and ends with Teardown, which destroys the Twitch controller, all objects and NPCs,
 * and resets the engine loop; Dispose also restores the Twitch options and clears the chat server
 * variable. PlayLevel1 writes a save on level one, loads the scene and polls with Until until the
 * player exists; StartTwitch first points the game at a local ChatServer and enables Twitch. Chat
 * lines reach the game asynchronously, so checks poll the panel labels frame by frame with short
 * sleeps.
 */
using System;
using System.IO;
using System.Threading;
using App.View;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Engine.SteamWorkshop;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.Twitch;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.UObjects;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.View.Interface;
using Assets.Scripts.View.Menu;
using Steamworks;
using TwitchChat;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The workshop with Steam absent, and the Twitch vote through the local chat server on loopback.
	public class OnlineTests : IDisposable
	{
		public OnlineTests()
		{
			// Teardown runs first too, so a level left playing by an earlier test does not carry
			// into this one.
			Teardown();
			TestSetup.ClearFrameCreator();
			Application.SceneLoader = Player.Scenes.Build;
		}

		public void Dispose()
		{
			Teardown();
			GameOptionsController.Instance.SetTwitchEnable(false);
			GameOptionsController.Instance.SetTwitchVoteDuration("01:00");
			GameOptionsController.Instance.SetTwitchPauseDuration("01:00");
			GameOptionsController.Instance.UpdateGameOptions();
			Environment.SetEnvironmentVariable("TWITCH_CHAT_SERVER", null);
		}

		private static void Teardown()
		{
			TwitchInteractionController.Instance.Destruct();
			GameController.Instance.LevelIsPlayable = false;
			UObjectsController.DestroyAllUObject();
			NpcController.DestroyAllNpc();
			EngineLoop.Reset();
		}

		/// <summary>
		/// Runs at most frames frames, stopping once done holds, and checks done once more at the
		/// end; with frames 0 it only checks.
		/// </summary>
		private static bool Until(Func<bool> done, int frames)
		{
			for (var i = 0; i < frames && !done(); i++)
			{
				EngineLoop.RunFrames(1);
			}
			return done();
		}

		private static void PlayLevel1(Action onSceneStart = null)
		{
			var data = SaveGameController.Instance.GetSaveGameData();
			data.CurrentLevelNum = data.PlayedLevelNum = 1;
			SaveGameController.Instance.Save(false, false);
			GameController.CurrentPlayerType = Assets.Scripts.Npc.NpcStatusData.PlayerTypeE.Common;
			Application.LoadLevel("test2");
			// The new scene's EnterPoint must replace the loader's old enter point within 5
			// frames; onSceneStart runs then, before the player exists.
			Assert.True(Until(() => AppLoaderMainMenu.enterPoint != null && AppLoaderMainMenu.enterPoint.gameObject == GameObject.Find("EnterPoint"), 5));
			onSceneStart?.Invoke();
			Assert.True(Until(() => NpcController.GetPlayer() != null, 300));
		}

		[Fact]
		public void EmptyWorkshopLeavesTheBoardPanelEmptyAndPlayNextReturnsToTheBoard()
		{
			PlayLevel1();
			// The win window's play-next leads to the board, where the workshop panel shows.
			Gui.WinPlayNextWindow.ShowWindow();
			Assert.True(Until(() => Gui.BoardScrn != null && Gui.BoardScrn.IsShow(), 300));

			var panel = Gui.BoardScrn.boardWorkshopMenu;
			Assert.True(panel.IsShow());
			Assert.Null(panel.currentItem);
			// The panel is shown with its Play button hidden and no workshop level listed.
			Assert.NotNull(GameObject.Find("BoardWorkshopMenu(Clone)/Menu/Buttons"));
			Assert.Null(GameObject.Find("BoardWorkshopMenu(Clone)/Menu/Buttons/Button0"));
		}

		private static ChatServer StartTwitch()
		{
			var chat = new ChatServer();
			// The game reads TWITCH_CHAT_SERVER to reach this server's port instead of Twitch.
			Environment.SetEnvironmentVariable("TWITCH_CHAT_SERVER", "127.0.0.1:" + chat.Port);
			var options = GameOptionsController.Instance;
			options.LoadGameOptions();
			options.SetTwitchEnable(true);
			options.TwitchNickName = "Streamer";
			options.TwitchOauth = "oauth:secret";
			options.UpdateGameOptions();
			// The options offer a minute at least; shorter times (not saved) keep the test short. They are set
			// once the scene's menus have shown the saved ones, before the level starts.
			PlayLevel1(() =>
			{
				options.SetTwitchVoteDuration("0:02");
				options.SetTwitchPauseDuration("0:01");
			});
			return chat;
		}

		private static string PanelText(string child)
		{
			var panel = GameObject.Find("TwitchInteractionPanel(Clone)");
			return GOManager.GetChildByName(GOManager.GetChildByName(panel, child), "Label").GetComponent<tk2dTextMesh>().text;
		}

		[Fact]
		public void VoteCycleRunsTheMostVotedEventForThePauseDuration()
		{
			using var chat = StartTwitch();
			Assert.Equal("NEW EVENT, VOTE NOW!", PanelText("TwitchInfo"));
			Assert.Equal("SLOW DOWN !2", PanelText("TwitchActionTitle1"));

			// The chat reaches the game once its client has joined: ann votes until the panel counts her vote.
			Assert.True(Until(() => { chat.Say("ann", "!2"); Thread.Sleep(1); return PanelText("TwitchActionProgress1") == "100%"; }, 100));
			chat.Say("bob", "!1");
			chat.Say("bob", "!2");
			chat.Say("cid", "!1");
			// bob's later !2 replaces his !1, so !2 has ann and bob and !1 has cid: 2 of 3 is 66%
			// and 1 of 3 is 33%.
			Assert.True(Until(() => { Thread.Sleep(1); return PanelText("TwitchActionProgress1") == "66%"; }, 100));
			Assert.Equal("33%", PanelText("TwitchActionProgress0"));

			var player = NpcController.GetPlayer();
			// After the two-second vote the winning slow-down runs and sets the player's speed
			// modifier to 0.8.
			Assert.True(Until(() => PanelText("TwitchInfo") == "EVENT ACTIVATED", 130));
			Assert.Equal(0.8f, player.ParamsData.SpeedModifier);
			Assert.True(GameObject.Find("BgActive1").activeSelf);

			// After the one-second pause the effect ends, speed is back to 1, and a new vote
			// starts with its counts at 0%.
			Assert.True(Until(() => PanelText("TwitchInfo") == "NEW EVENT, VOTE NOW!", 70));
			Assert.Equal(1f, player.ParamsData.SpeedModifier);
			Assert.Equal("0%", PanelText("TwitchActionProgress1"));
		}

		[Fact]
		public void ALoginWithoutATokenIsRefusedAndShowsTheDisconnectedState()
		{
			using var chat = new ChatServer();
			Environment.SetEnvironmentVariable("TWITCH_CHAT_SERVER", "127.0.0.1:" + chat.Port);
			GameOptionsController.Instance.LoadGameOptions();
			GameOptionsController.Instance.SetTwitchEnable(true);
			// An empty token makes the login fail, so the panel shows the disconnected state and
			// the client stays unconnected.
			GameOptionsController.Instance.TwitchOauth = string.Empty;
			PlayLevel1();
			Assert.True(Until(() => { Thread.Sleep(1); return PanelText("TwitchInfo") == "DISCONECTED"; }, 100));
			Assert.True(GameObject.Find("TwitchDisconectLogo").activeSelf);
			Assert.False(GameController.Instance.twitchIRC.IsConnected);
		}
	}
}
