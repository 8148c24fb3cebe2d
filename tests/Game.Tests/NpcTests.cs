using System;
using Assets.Scripts;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.AchievementController;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Npc;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // NPC model rules: a stun effect wakes its NPC when it runs out, and AIPath walks an NPC to its
    // target around a blocked grid cell.
    public class NpcTests : IDisposable
    {
        public NpcTests()
        {
            NpcController.DestroyAllNpc();
            EngineLoop.Reset();
            new GameObject("EnterPoint");
            FrameCreator.Init();
            GOManager.Init();
            LevelManager.LevelHeigh = 360;
            GameController.Instance.NpcContainer = new GameObject("NpcContainer");
            GameController.Instance.IsWinGame = false;
            GameController.Instance.IsLoosedGame = false;
            // The desktop achievements, as the main menu sets them up.
            EnterPointMainMenu.DeviceAchievementController = new DeviceAchievements();
        }

        public void Dispose()
        {
            NpcController.DestroyAllNpc();
            EngineLoop.Reset();
        }

        private static NpcBase Spawn(Vector3 position)
        {
            return SpawnerNpc.SpawnNpc(GOManager.Load("Npc/Cop"), position, NpcAiController.NpcAiTypeE.Normal, null, null, null, 0);
        }

        // A plain NPC registered as the player, out of the NPC counter.
        private static NpcBase SpawnPlayer()
        {
            var player = Spawn(new Vector3(600, 300, 0));
            NpcController.SetPlayer(player);
            player.StatusData.IsPlayer = true;
            player.ParamsData.SetAffectedOnCounter(false);
            NpcController.ChangeNpcCounter(-1);
            return player;
        }

        [Fact]
        public void StunEffectExpiresAndWakesTheNpc()
        {
            SpawnPlayer();
            var npc = Spawn(new Vector3(100, 100, 0));
            npc.BaseAiComp.StoonNpc(30);
            Assert.True(npc.StatusData.IsStuned);
            Assert.NotNull(StatusEffectController.GetInList(npc, StatusEffectData.EffectTidE.Stun));

            EngineLoop.RunFrames(20);
            Assert.True(npc.StatusData.IsStuned);

            EngineLoop.RunFrames(20);
            Assert.False(npc.StatusData.IsStuned);
            Assert.Null(StatusEffectController.GetInList(npc, StatusEffectData.EffectTidE.Stun));
        }

        // A touch player stunned on his way to the tapped marker: the tree ends the chase and its speed
        // check with it, so the stunned killer's path speed stays 0.
        [Fact]
        public void StunEndsTheTouchPlayersChaseAndItsSpeedCheck()
        {
            using (new TouchTests())
            {
                var player = NpcController.GetPlayer();
                var tap = new Vector2(1512, 288);
                Input.SetTouches(new Touch { phase = TouchPhase.Began, position = tap });
                EngineLoop.RunFrames(1);
                Input.SetTouches(new Touch { phase = TouchPhase.Ended, position = tap });
                EngineLoop.RunFrames(20);
                player.BaseAiComp.StoonNpc(300);
                EngineLoop.RunFrames(60);
                Assert.Equal(0f, player.GetNpcCompsData().AiPathScript.Speed);
            }
        }

        [Fact]
        public void AIPathWalksAroundABlockedCell()
        {
            var astar = new GameObject("Astar").AddComponent<AstarPath>();
            astar.astarData.gridGraph.obstacleMask = 1 << 10;
            // Cells are 8 units: the NPC stands in column 10, the wall fills column 12, the target
            // is in column 14, all on the same row.
            var wall = new GameObject("Wall");
            wall.layer = 10;
            wall.transform.position = new Vector3(100, 84, 0);
            wall.AddComponent<BoxCollider>().size = new Vector3(7, 7, 1);
            TargetController.NeedRescanAstar();

            SpawnPlayer();
            var npc = Spawn(new Vector3(84, 84, 0));
            var target = new GameObject("Target");
            target.transform.position = new Vector3(116, 84, 0);
            var arrived = false;
            npc.SetDynamicTarget(target);
            npc.SetCurrSpeed(NpcParamsData.SpeedE.Walk);
            npc.GoToDynamicTarget(() => arrived = true, false);

            var clip = npc.GetNpcCompsData().Clip.transform;
            var enteredWall = false;
            for (var i = 0; i < 600 && !arrived; i++)
            {
                EngineLoop.RunFrames(1);
                enteredWall |= Mathf.Abs(clip.position.x - 100) < 4 && Mathf.Abs(clip.position.y - 84) < 4;
            }

            Assert.True(arrived);
            Assert.False(enteredWall);
            Assert.Equal(116f, clip.position.x, 2);
            Assert.Equal(84f, clip.position.y, 2);
        }
    }
}
