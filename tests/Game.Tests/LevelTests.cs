using System;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.UObjects;
using Assets.Scripts.Npc;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// A level played as the Player plays it: scene "test2" opens the saved level through the game screen,
	// the keys go through CharController.
	public class LevelTests : IDisposable
	{
		public LevelTests()
		{
			Teardown();
			TestSetup.ClearFrameCreator();
			Application.SceneLoader = Player.Scenes.Build;
		}

		public void Dispose()
		{
			Teardown();
		}

		private static void Teardown()
		{
			UObjectsController.DestroyAllUObject();
			NpcController.DestroyAllNpc();
			EngineLoop.Reset();
		}

		// Board slot `level` with `player`, as the board saves it before the game screen opens.
		private static NpcBase Play(int level, NpcStatusData.PlayerTypeE player = NpcStatusData.PlayerTypeE.Common)
		{
			var data = SaveGameController.Instance.GetSaveGameData();
			data.CurrentLevelNum = data.PlayedLevelNum = level;
			SaveGameController.Instance.Save(false, false);
			GameController.CurrentPlayerType = player;
			Application.LoadLevel("test2");
			for (var i = 0; i < 300 && !GameController.Instance.LevelIsPlayable; i++)
			{
				EngineLoop.RunFrames(1);
			}
			EngineLoop.RunFrames(2);
			return NpcController.GetPlayer();
		}

		private static string Dump()
		{
			return string.Join("\n", NpcController.GetNpcList().Select(n => n.NameCache + " " + n.GetNpcCompsData().Clip.transform.position + " dead=" + n.StatusData.IsDead));
		}

		[Fact]
		public void LevelStartsWithThePlayerAndTheGuests()
		{
			var player = Play(1);
			Assert.True(GameController.Instance.LevelIsPlayable, Dump());
			Assert.NotNull(player);
			Assert.True(NpcController.GetNpcCount() > 0, Dump());
			Input.PressKey(KeyCode.E);
			EngineLoop.RunFrames(30);
			Assert.True(GameController.Instance.GetScore() > 0, Dump() + "\nscore " + GameController.Instance.GetScore());
		}
	}
}
