using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Assets.Scripts;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.AchievementController;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.UObjects;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Npc;
using Assets.Scripts.SceneObjects;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The police chain as the behaviour trees run it: a witness of a body calls the police, the
    // police car brings a cop who covers the bodies or arrests the killer in sight, and an
    // ambulance takes the bodies away.
    public class PoliceTests : IDisposable
    {
        private readonly NpcBase _player;

        // Level 1 as the Player plays it (scene "test2"), with its player and guests.
        public PoliceTests()
        {
            Teardown();
            TestSetup.ClearFrameCreator();
            Application.SceneLoader = Player.Scenes.Build;
            var data = SaveGameController.Instance.GetSaveGameData();
            data.CurrentLevelNum = data.PlayedLevelNum = 1;
            SaveGameController.Instance.Save(false, false);
            GameController.CurrentPlayerType = NpcStatusData.PlayerTypeE.Common;
            Application.LoadLevel("test2");
            RunUntil(() => GameController.Instance.LevelIsPlayable, 300);
            _player = NpcController.GetPlayer();
        }

        public void Dispose()
        {
            Teardown();
        }

        private static void Teardown()
        {
            NpcVehicleController.Instance.DestroyAllUObject();
            UObjectsController.DestroyAllUObject();
            NpcController.DestroyAllNpc();
            EngineLoop.Reset();
            GameController.Instance.LevelIsPlayable = false;
        }

        // The level's vehicle made by its spawner: level 1's police car comes from the left edge to
        // (400,40), its ambulance from the right edge to (500,20).
        private static NpcVehicleBaseAi Vehicle(string spawner)
        {
            return GameObject.Find("AssetRoot/Level/Spawners/" + spawner).GetComponentsInChildren<NpcVehicleBaseAi>(true).Single();
        }

        private static NpcBase Guest(float x, float y)
        {
            return SpawnerNpc.SpawnNpc(GOManager.Load("Npc/Guest"), new Vector3(x, y, 0), NpcAiController.NpcAiTypeE.Normal, null,
                BehaviourController.LoadTree(BehaviourController.TreeBehE.DefaultForAllBeh), null, 0);
        }

        private static bool RunUntil(Func<bool> done, int maxFrames)
        {
            for (var i = 0; i < maxFrames && !done(); i++)
            {
                EngineLoop.RunFrames(1);
            }
            return done();
        }

        [Fact]
        public void WitnessOfAKillCallsThePoliceAndTheCopArrestsThePlayer()
        {
            var police = Vehicle("Police");
            var victim = Guest(306, 180);
            Guest(290, 180);
            ((IList)typeof(AchievementController).GetField("_unlocked", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(AchievementController.Instance)).Clear();
            PlayerPrefs.DeleteKey("Ninja");
            victim.Kill();

            Assert.True(RunUntil(NpcController.IsSomeoneCallingCops, 120));
            // The alarm spoils the level without alarm: it opens no Ninja.
            Assert.False(EnterPointMainMenu.DeviceAchievementController.IsOpenCharacter(NpcStatusData.PlayerTypeE.Ninja));
            Assert.True(RunUntil(() => NpcController.GetCop() != null, 400));
            Assert.Same(_player, GameController.Instance.PoliceArrestNpc);
            // The cop walks up to the player, who is stopped and pointed at.
            Assert.True(RunUntil(() => !GameController.Instance.PlayerCanControll, 5));

            Assert.True(RunUntil(() => _player.StatusData.IsArrested, 600));
            Assert.True(RunUntil(() => GameController.Instance.IsLoosedGame, 300));
            Assert.Null(NpcController.GetPlayer().GetNpcCompsData().Clip);
            Assert.True(RunUntil(police.IsParked, 300));

            // The retry starts without the alarm: a win with nobody alarmed opens the Ninja.
            Input.PressKey(KeyCode.Space);
            Assert.True(RunUntil(() => GameController.Instance.LevelIsPlayable && !NpcController.GetPlayer().StatusData.IsArrested, 400));
            NpcController.GetNpcList().Where(n => !n.StatusData.IsPlayer).ToList().ForEach(NpcController.KillNpc);
            Assert.True(RunUntil(() => GameController.Instance.IsWinGame, 10));
            Assert.True(EnterPointMainMenu.DeviceAchievementController.IsOpenCharacter(NpcStatusData.PlayerTypeE.Ninja));
        }

        // A cop called before the last kill comes during the win dance and arrests nobody.
        [Fact]
        public void ACopCalledBeforeTheWinDoesNotArrestTheWinner()
        {
            var victim = Guest(306, 180);
            Guest(290, 180);
            victim.Kill();
            Assert.True(RunUntil(() => !Vehicle("Police").IsParked(), 400));
            NpcController.GetNpcList().Where(n => !n.StatusData.IsPlayer).ToList().ForEach(NpcController.KillNpc);
            Assert.True(RunUntil(() => GameController.Instance.IsWinGame, 10));

            Assert.True(RunUntil(() => NpcController.GetCop() != null, 400));
            Assert.Equal("ArrestTargetBeh", NpcController.GetCop().BaseAiComp.BehaviourTree.ExternalBehavior.name);
            RunUntil(() => _player.StatusData.IsArrested, 600);
            Assert.False(_player.StatusData.IsArrested);
            Assert.False(GameController.Instance.IsLoosedGame);
        }

        [Fact]
        public void WitnessCallsThePoliceAndTheCopCoversTheBodyThenLeaves()
        {
            var police = Vehicle("Police");
            var victim = Guest(560, 80);
            var witness = Guest(590, 80);
            victim.Kill();

            Assert.True(RunUntil(() => witness.StatusData.IsCallingCops, 120));
            Assert.True(RunUntil(() => !police.IsParked(), 300));
            Assert.True(RunUntil(() => victim.StatusData.IsCovered, 800));
            Assert.Null(GameController.Instance.PoliceArrestNpc);
            Assert.True(RunUntil(police.IsParked, 600));
            Assert.Null(NpcController.GetCop());
            Assert.False(GameController.Instance.IsLoosedGame);
        }

        [Fact]
        public void AmbulanceTakesTheReportedBodiesAway()
        {
            var ambulance = Vehicle("Ambulance");
            var bodies = Enumerable.Range(0, 4).Select(i => Guest(560 + i * 10, 80)).ToList();
            Guest(575, 110);
            bodies.ForEach(e => e.Kill());

            Assert.True(RunUntil(() => !ambulance.IsParked(), 400));
            Assert.True(RunUntil(() => bodies.All(e => !NpcController.GetNpcList().Contains(e)), 1000));
            Assert.True(RunUntil(ambulance.IsParked, 300));
        }
    }
}
