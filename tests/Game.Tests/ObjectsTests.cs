using System;
using Assets.Scripts;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.AchievementController;
using Assets.Scripts.Controllers.Game.Combo;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.UObjects;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Item;
using Assets.Scripts.Npc;
using Assets.Scripts.SceneObjects;
using Assets.Scripts.Weapons;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Damage and trap rules: a knife hit kills the nearest NPC in its radius that is not masked, and
    // a trap's Use arms its timer, then the trap falls on the NPC in its range and scores.
    public class ObjectsTests : IDisposable
    {
        public ObjectsTests()
        {
            SetUpLevel();
        }

        // A level's containers without its scene: the objects and npcs the tests place go there.
        internal static void SetUpLevel()
        {
            UObjectsController.DestroyAllUObject();
            NpcController.DestroyAllNpc();
            EngineLoop.Reset();
            new GameObject("EnterPoint");
            FrameCreator.Init();
            GOManager.Init();
            LevelManager.LevelHeigh = 360;
            GameController.Instance.NpcContainer = new GameObject("NpcContainer");
            GameController.Instance.UObjectsContainer = new GameObject("UObjectsContainer");
            GameController.Instance.IsWinGame = false;
            GameController.Instance.IsLoosedGame = false;
            // No kill streak goes on from an earlier test.
            GameController.Instance.GetComboController().Destruct();
            // The desktop achievements, as the main menu sets them up.
            EnterPointMainMenu.DeviceAchievementController = new DeviceAchievements();
        }

        public void Dispose()
        {
            UObjectsController.DestroyAllUObject();
            NpcController.DestroyAllNpc();
            EngineLoop.Reset();
        }

        internal static NpcBase Spawn(Vector3 position)
        {
            return SpawnerNpc.SpawnNpc(GOManager.Load("Npc/Cop"), position, NpcAiController.NpcAiTypeE.Normal, null, null, null, 0);
        }

        // A point of the level at the depth the z sorting gives its height, as npcs and objects get.
        internal static Vector3 At(float x, float y)
        {
            return new Vector3(x, y, GOManager.FixZIndex(y));
        }

        internal static NpcBase SpawnPlayer()
        {
            var player = Spawn(At(600, 300));
            NpcController.SetPlayer(player);
            player.StatusData.IsPlayer = true;
            player.ParamsData.SetAffectedOnCounter(false);
            NpcController.ChangeNpcCounter(-1);
            return player;
        }

        private static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.parent = parent.transform;
            return child;
        }

        private static void AddTexts(GameObject parent)
        {
            Child(parent, "ScoreText").AddComponent<tk2dTextMesh>();
            Child(parent, "ScoreShadow").AddComponent<tk2dTextMesh>();
        }

        // The parts of the level HUD a kill reaches: the score (trap score) and the combo counter
        // (NpcController.KillNpc counts every kill as a combo).
        internal static void SetUpHud()
        {
            GameOptionsController.Instance.LoadGameOptions();
            var gui = new GameObject("Gui");
            GameController.Instance.GuiContainer = gui;
            var score = Child(gui, "GuiScore");
            AddTexts(score);
            GameController.Instance.MainScreenScore = score.AddComponent<ScoreGui>();
            GameController.Instance.MainScreenScore.Init();
            var combo = Child(gui, "ComboMult");
            var title = Child(combo, "Title");
            Child(title, "TitleText").AddComponent<tk2dTextMesh>();
            Child(title, "TitleShadow").AddComponent<tk2dTextMesh>();
            AddTexts(Child(combo, "Score"));
            AddTexts(Child(combo, "PrevScore"));
            GameController.Instance.guiComboController = new GuiComboController();
            GameController.Instance.guiComboController.Init();
        }

        [Fact]
        public void KnifeKillsTheNpcInRangeButNotTheOneOutsideOrMasked()
        {
            SetUpHud();
            var player = SpawnPlayer();
            var masked = Spawn(At(100, 100));
            var victim = Spawn(At(110, 100));
            var outside = Spawn(At(160, 100));
            var knife = new Weapon(Weapon.WeaponTypeE.Knife);
            knife.MaskId.Add(masked.GetinstId());
            var kills = 0;
            knife.OnKillList.Add(() => kills++);
            // The npcs take their sorted depth in their first frames.
            EngineLoop.RunFrames(2);

            DamageController.PlayDamageInPosition(At(100, 100), knife, player);

            Assert.Same(victim, knife.LastVictim);
            Assert.True(victim.StatusData.IsDead);
            Assert.False(masked.StatusData.IsDead);
            Assert.False(outside.StatusData.IsDead);
            Assert.False(player.StatusData.IsDead);
            Assert.Equal(1, knife.KilledCount);
            Assert.Equal(1, kills);
        }

        [Fact]
        public void TrapUseRunsItsTimersAndKillsTheNpcInRange()
        {
            SetUpHud();
            SpawnPlayer();
            var victim = Spawn(At(105, 100));
            var outside = Spawn(At(200, 100));
            var trap = UObjectsController.CreateUObj(At(100, 100), "Bookshelf", UObjectBase.ObjectAiTypeE.Bookshelf,
                ItemTemplate.ItemTidE.no, ItemTemplate.ItemTidE.no, false, 0, null, "Bookshelf");
            var scoreBefore = GameController.Instance.GetScore();

            trap.Use();
            Assert.False(trap.CanBeUsed());

            // About 50 fixed steps: still inside the arming delay (STANDART_DELAY steps).
            EngineLoop.RunFrames(60);
            Assert.False(victim.StatusData.IsDead);
            Assert.False(trap.Used.activeSelf);

            EngineLoop.RunFrames(150);
            Assert.True(victim.StatusData.IsDead);
            Assert.False(outside.StatusData.IsDead);
            Assert.Same(victim, trap.Weapon.LastVictim);
            Assert.True(trap.Used.activeSelf);
            Assert.Equal(scoreBefore + 23, GameController.Instance.GetScore());
        }
    }
}
