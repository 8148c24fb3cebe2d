/*
 * Runs every scene object through its shipped prefab in a bare level that needs no scene. The
 * constructor clears objects, npcs and the frame loop, then builds the named containers, managers,
 * HUD pieces, behaviour trees and A* component the objects use. It spawns a player at (600, 300)
 * and one guest far from every trap. Each fact creates an object with Create, places npcs with At,
 * presses Use through UseInRange and steps frames, or runs long timers fast through RunTicks. It
 * then checks death and effect flags, score, looping sounds and the Normal, Active and Used
 * children. TrapInLevelTests loads real levels instead and drives them with keys.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.AchievementController;
using Assets.Scripts.Controllers.Game.Combo;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.UObjects;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Item;
using Assets.Scripts.Npc;
using Assets.Scripts.SceneObjects;
using BehaviorDesigner.Runtime;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The scene objects on their shipped prefabs, placed as a level's spawners place them, used as the
    // player's Use (UObjectsController.UseAllInRange) uses them: one test per pattern (proximity, arm then
    // wait, throw a victim, animation event, road kill, self-starting) and per object whose rule differs.
    public class TrapTests : IDisposable
    {
        private readonly NpcBase _player;

        public TrapTests()
        {
            // These lists and the loop are process-wide and would still hold the previous test's
            // objects and npcs.
            UObjectsController.DestroyAllUObject();
            NpcController.DestroyAllNpc();
            EngineLoop.Reset();
            // A level's containers without its scene: the objects and npcs the tests place go there.
            new GameObject("EnterPoint");
            FrameCreator.Init();
            GOManager.Init();
            // The level height is set before anything is placed.
            LevelManager.LevelHeigh = 360;
            GameController.Instance.NpcContainer = new GameObject("NpcContainer");
            GameController.Instance.UObjectsContainer = new GameObject("UObjectsContainer");
            // A win or loss flag raised by an earlier test would otherwise carry over into this
            // one.
            GameController.Instance.IsWinGame = false;
            GameController.Instance.IsLoosedGame = false;
            // No kill streak goes on from an earlier test.
            GameController.Instance.GetComboController().Destruct();
            // The desktop achievements, as the main menu sets them up.
            EnterPointMainMenu.DeviceAchievementController = new DeviceAchievements();
            // The options, as the game's entry point loads them (the HUD's texts read the language).
            GameOptionsController.Instance.LoadGameOptions();
            // The game scene's HUD as the Player builds it, bound as GameController.Init binds it: the score
            // (trap score), the combo counter (NpcController.KillNpc counts every kill) and the newspaper window.
            Player.Scenes.GameObjects(true);
            // The Gui root that Player.Scenes.GameObjects has just built; the score, newspaper
            // window and combo counter are bound from it.
            var gui = GameObject.Find("AssetRoot/Gui");
            GameController.Instance.GuiContainer = gui;
            GameController.Instance.MainScreenScore = gui.GetChildByName("GuiScore").GetComponent<ScoreGui>();
            // The score is initialised before any kill adds to it.
            GameController.Instance.MainScreenScore.Init();
            GameController.Instance.NewsTipWindow.Init(gui.GetChildByName("NewspaperWindow"));
            GameController.Instance.guiComboController = new GuiComboController();
            GameController.Instance.guiComboController.Init();
            // What the game's start and the level bring: the behaviour trees and the level's A* grid.
            BehaviourFarm.Init();
            // A live AstarPath on its own object gives npcs and objects a path grid.
            new GameObject("Astar").AddComponent<AstarPath>();
            // The player as the level's player spawner makes it, under the level object its score signs
            // hang from; it stands still (its input and scan updates, which need the level's HUD, are dropped).
            new GameObject("Level");
            // A Cop prefab spawned with the Player AI type, at the far side of the level from
            // where the traps are placed.
            _player = SpawnerNpc.SpawnNpc(GOManager.Load("Npc/Cop"), At(600, 300), NpcAiController.NpcAiTypeE.Player,
                null, null, null, 0);
            _player.GetNpcCompsData().Clip.name = "Player(Clone)0";
            // Cleared after the spawns, so no frame work queued by the setup runs inside a test.
            TestSetup.ClearFrameCreator();
            // A guest far from the traps: the level is not won by their kills.
            Guest(At(620, 340));
        }

        public void Dispose()
        {
            // Restored first: a test that fails while the scale is 10 (inside RunTicks or the
            // vehicle loop) would otherwise leave every later test running fast.
            Time.timeScale = 1;
            // Copied before the teardown calls, then asserted last, so clean-up always runs.
            var exceptions = EngineLoop.Exceptions.ToList();
            UObjectsController.DestroyAllUObject();
            NpcController.DestroyAllNpc();
            EngineLoop.Reset();
            Assert.Empty(exceptions);
        }

        private static UObjectBase Create(UObjectBase.ObjectAiTypeE type, float x, float y, bool flipped = false)
        {
            // The type's name is both the object's name and its last argument; both item slots are
            // no item.
            return UObjectsController.CreateUObj(At(x, y), type.ToString(), type, ItemTemplate.ItemTidE.no,
                ItemTemplate.ItemTidE.no, flipped, 0, null, type.ToString());
        }

        // A point of the level at the depth the z sorting gives its height, as npcs and objects get.
        private static Vector3 At(float x, float y)
        {
            // The depth comes from FixZIndex of the height, so placed npcs and objects sort by
            // height as they do in a level.
            return new Vector3(x, y, GOManager.FixZIndex(y));
        }

        // A party guest as the level's guest spawners make them, with their default tree.
        private static NpcBase Guest(Vector3 position)
        {
            // Spawned with the Normal AI type and the DefaultForAllBeh tree, so guests react to
            // traps as the level's guests do.
            return SpawnerNpc.SpawnNpc(GOManager.Load("Npc/Cop"), position, NpcAiController.NpcAiTypeE.Normal, null,
                Resources.Load<ExternalBehavior>("BehaviorScripts/DefaultForAllBeh"), null, 0);
        }

        private void PlacePlayer(float x, float y)
        {
            _player.GetNpcCompsData().Clip.transform.position = At(x, y);
        }

        // The player's Use key: CharLogic marks the object in range, then uses what is in range.
        private static int UseInRange(UObjectBase uObj)
        {
            // The in-range mark is set by hand where CharLogic would set it; the return value is
            // the number of objects used, 1 for an object in range and 0 for a trigger.
            uObj.IsPlayerInRange = true;
            return UObjectsController.UseAllInRange();
        }

        private static bool Hidden(NpcBase npc)
        {
            // A guest counts as hidden once its Face child is inactive.
            return !npc.Face.gameObject.activeSelf;
        }

        // A looping sound of the object is on (blank clips only last while they loop).
        private static bool Playing(string[] sound)
        {
            // Only the first path of the sound array counts, and matching is by file name, so
            // "a/b/c" matches a clip named "c".
            return UnityEngine.Object.FindObjectsOfType<AudioSource>()
                .Any(s => s.isPlaying && s.clip != null && s.clip.name == Path.GetFileName(sound[0]));
        }

        private static string Tree(NpcBase npc)
        {
            var tree = npc.BaseAiComp.BehaviourTree;
            // Null when there is no tree or no external behaviour, so comparing with a tree name
            // is simply false.
            return tree == null || tree.ExternalBehavior == null ? null : tree.ExternalBehavior.name;
        }

        // Runs fixed steps quickly (many per frame) for the long timers.
        private static void RunTicks(int ticks)
        {
            // Integer math: 220 ticks give 220 * 60 = 13200, / 50 = 264, / 10 = 26, plus 1 = 27
            // frames at ten times speed; the +1 makes up for rounding down.
            Time.timeScale = 10;
            EngineLoop.RunFrames(ticks * 60 / 50 / 10 + 1);
            Time.timeScale = 1;
        }

        [Fact]
        public void ThrowTrapKillsTheVictimBetweenPlayerAndTrapHidesTheBodyAndResetsOnAMiss()
        {
            var fan = Create(UObjectBase.ObjectAiTypeE.RoofFan, 100, 100);
            PlacePlayer(140, 100);
            EngineLoop.RunFrames(2);

            // The first use, with no one between player and fan, counts as a use but leaves the
            // fan armed and in its Normal state.
            Assert.Equal(1, UseInRange(fan));
            Assert.True(fan.CanBeUsed());
            Assert.True(fan.Normal.activeSelf);

            // The victim at x 120 stands between the player at 140 and the fan at 100.
            var victim = Guest(At(120, 100));
            var score = GameController.Instance.GetScore();
            EngineLoop.RunFrames(2);
            UseInRange(fan);
            Assert.True(victim.StatusData.IsDead);
            Assert.False(_player.StatusData.IsDead);
            // The kill adds 23 to the score.
            Assert.Equal(score + 23, GameController.Instance.GetScore());
            // The body is still visible right after the kill and hidden 30 frames later.
            Assert.False(Hidden(victim));
            EngineLoop.RunFrames(30);
            Assert.True(Hidden(victim));
            Assert.True(fan.Used.activeSelf);
            Assert.False(fan.CanBeUsed());
        }

        [Fact]
        public void ArmedExtinguisherWaitsForTheFirstComerOtherThanThePlayerAndStunsIt()
        {
            var ex = Create(UObjectBase.ObjectAiTypeE.FireEx, 100, 100);
            // The player arms the extinguisher close by, then moves away.
            PlacePlayer(105, 100);
            UseInRange(ex);
            PlacePlayer(100, 150);
            Assert.True(Playing(AudioController.Instance.S_GAS));
            // The delay runs out with no one else near, and the extinguisher stays unfired.
            RunTicks(UObjectBase.STANDART_DELAY + 20);
            Assert.False(ex.Used.activeSelf);

            // The first guest to come within reach fires it within 20 frames; the guest is
            // stunned, not killed, and the gas loop stops.
            var guest = Guest(At(110, 100));
            EngineLoop.RunFrames(20);
            Assert.True(ex.Used.activeSelf);
            Assert.True(guest.StatusData.IsStuned);
            Assert.False(guest.StatusData.IsDead);
            Assert.False(Playing(AudioController.Instance.S_GAS));
        }

        [Fact]
        public void BillboardExplodesOnItsBlastAnimationEvent()
        {
            var board = Create(UObjectBase.ObjectAiTypeE.Billboard, 100, 100);
            PlacePlayer(100, 160);
            // The player is out of the blast, 60 units away.
            UseInRange(board);
            var guest = Guest(At(110, 100));
            RunTicks(200 + 20);
            // The blast animation is running after the timer, but the kill lands only on its
            // event, a few frames later.
            Assert.True(board.Used.activeSelf);
            EngineLoop.RunFrames(10);
            Assert.True(guest.StatusData.IsDead);
            Assert.False(_player.StatusData.IsDead);
        }

        [Fact]
        public void SelfArmedBillboardNeedsNoPlayer()
        {
            var board = Create(UObjectBase.ObjectAiTypeE.BillboardActive, 100, 100);
            // The self-arming kind can't be used by the player yet still kills after the same
            // wait.
            Assert.False(board.CanBeUsed());
            var guest = Guest(At(110, 100));
            RunTicks(200 + 20);
            EngineLoop.RunFrames(10);
            Assert.True(guest.StatusData.IsDead);
        }

        [Fact]
        public void LogsFallOnTheAnimationEventAndBlockTheGround()
        {
            var logs = Create(UObjectBase.ObjectAiTypeE.Logs, 100, 100);
            var victim = Guest(At(110, 100));
            EngineLoop.RunFrames(2);
            UseInRange(logs);
            // Nothing dies on the use itself; the kill comes with the falling animation's event.
            Assert.False(victim.StatusData.IsDead);
            EngineLoop.RunFrames(10);
            Assert.True(victim.StatusData.IsDead);
            Assert.True(logs.Used.activeSelf);
            Assert.False(logs.Active.activeSelf);
        }

        [Fact]
        public void LogsWithoutAVictimDropAndTheKillerAsksForOne()
        {
            var logs = Create(UObjectBase.ObjectAiTypeE.Logs, 100, 100);
            var victim = Guest(At(110, 100));
            EngineLoop.RunFrames(2);
            UseInRange(logs);
            // The victim is moved out of reach before the logs fall.
            victim.GetNpcCompsData().Clip.transform.position = At(300, 300);
            EngineLoop.RunFrames(10);
            Assert.False(victim.StatusData.IsDead);
            var used = logs.Used.GetComponent<tk2dSpriteAnimator>();
            // With no victim the Used animator's default clip becomes "Dropped".
            Assert.Equal(used.GetClipIdByName("Dropped"), used.DefaultClipId);
        }

        [Fact]
        public void LogsWithNoOneAtTheDropPointStayUsable()
        {
            var logs = Create(UObjectBase.ObjectAiTypeE.Logs, 100, 100);
            UseInRange(logs);
            EngineLoop.RunFrames(10);
            // With no victim present at the use, the logs go back to Normal and can be used again.
            Assert.True(logs.CanBeUsed());
            Assert.True(logs.Normal.activeSelf);
            Assert.False(logs.Active.activeSelf);
        }

        [Fact]
        public void ToiletWithoutAVictimDoesNotFlush()
        {
            var toilet = Create(UObjectBase.ObjectAiTypeE.Toilet, 100, 100);
            UseInRange(toilet);
            EngineLoop.RunFrames(10);
            // With no victim the toilet stays in its Normal state and never goes Active.
            Assert.False(toilet.Active.activeSelf);
            Assert.True(toilet.Normal.activeSelf);
        }

        [Fact]
        public void TowerFallsOnEveryoneInItsRadius()
        {
            var tower = Create(UObjectBase.ObjectAiTypeE.Tower, 100, 100);
            // One guest on each side of the tower, 20 units away; both die.
            var a = Guest(At(80, 100));
            var b = Guest(At(120, 100));
            EngineLoop.RunFrames(2);
            UseInRange(tower);
            EngineLoop.RunFrames(10);
            Assert.True(a.StatusData.IsDead);
            Assert.True(b.StatusData.IsDead);
            Assert.True(tower.Used.activeSelf);
        }

        [Fact]
        public void TortureKillsOnlyTheClosestAndMarksASpecialDeath()
        {
            var torture = Create(UObjectBase.ObjectAiTypeE.Torture, 100, 100);
            // The guests stand 2 and 6 units from the device; only the closer one dies, with the
            // special-death flag.
            var victim = Guest(At(102, 100));
            var other = Guest(At(106, 100));
            EngineLoop.RunFrames(2);
            UseInRange(torture);
            Assert.True(victim.StatusData.IsDead);
            Assert.True(victim.StatusData.IsSpecialDead);
            Assert.False(other.StatusData.IsDead);
            Assert.True(torture.Used.activeSelf);
        }

        [Fact]
        public void PandaEatsTheVictimThenSleepsBeforeItCanBeFedAgain()
        {
            var panda = Create(UObjectBase.ObjectAiTypeE.Panda, 100, 100);
            var victim = Guest(At(110, 100));
            EngineLoop.RunFrames(2);
            UseInRange(panda);
            // The victim dies on the use itself; the cage turns bloody ten frames later.
            Assert.True(victim.StatusData.IsDead);
            EngineLoop.RunFrames(10);
            Assert.True(panda.transform.Find("CageWithBlood").gameObject.activeSelf);
            Assert.False(panda.CanBeUsed());
            // The panda can't be used again until 1000 ticks have passed.
            RunTicks(1000 + 10);
            Assert.True(panda.CanBeUsed());
        }

        [Fact]
        public void BortBreachFeedsTheSharkAndReloads()
        {
            var bort = Create(UObjectBase.ObjectAiTypeE.BortBreach, 100, 100);
            PlacePlayer(140, 100);
            UseInRange(bort);
            // A use with no victim leaves the breach loaded.
            Assert.True(bort.CanBeUsed());

            var victim = Guest(At(120, 100));
            EngineLoop.RunFrames(2);
            UseInRange(bort);
            Assert.True(victim.StatusData.IsDead);
            EngineLoop.RunFrames(30);
            Assert.True(Hidden(victim));
            Assert.False(bort.CanBeUsed());
            // It reloads after 100 ticks.
            RunTicks(100 + 10);
            Assert.True(bort.CanBeUsed());
        }

        [Fact]
        public void RoofBreachReloadsAfterTheFall()
        {
            var roof = Create(UObjectBase.ObjectAiTypeE.RoofBreach, 100, 100);
            PlacePlayer(140, 100);
            var victim = Guest(At(120, 100));
            EngineLoop.RunFrames(2);
            UseInRange(roof);
            Assert.True(victim.StatusData.IsDead);
            EngineLoop.RunFrames(25);
            Assert.True(Hidden(victim));
            Assert.False(roof.CanBeUsed());
            // The roof breach reloads after 200 ticks and goes back to Normal.
            RunTicks(200 + 10);
            Assert.True(roof.CanBeUsed());
            Assert.True(roof.Normal.activeSelf);
        }

        [Fact]
        public void CutRopeDropsTheOneBelowAsAnAccident()
        {
            var rope = Create(UObjectBase.ObjectAiTypeE.RoofBreakRope, 100, 100);
            UseInRange(rope);
            // Cutting with no one below leaves the rope usable.
            Assert.True(rope.CanBeUsed());

            // Five units from the rope counts as below it; the death is marked as an accident.
            var victim = Guest(At(105, 100));
            EngineLoop.RunFrames(2);
            UseInRange(rope);
            Assert.True(victim.StatusData.IsDead);
            Assert.True(victim.StatusData.KilledWithAccident);
            Assert.True(rope.Used.activeSelf);
        }

        [Fact]
        public void SawIsStartedByTheFirstUseAndTakesVictimsAfterwards()
        {
            var saw = Create(UObjectBase.ObjectAiTypeE.Saw, 100, 100);
            PlacePlayer(140, 100);
            UseInRange(saw);
            // The first use starts the saw: the chainsaw loop plays and the status text asks for a
            // victim.
            Assert.True(Playing(AudioController.Instance.S_CHAINSAW));
            Assert.True(saw.CanBeUsed());
            Assert.Equal(Lang.Transl("throw person on saw"), saw.StatusBarText);

            var victim = Guest(At(120, 100));
            EngineLoop.RunFrames(2);
            UseInRange(saw);
            Assert.True(victim.StatusData.IsDead);
            EngineLoop.RunFrames(40);
            Assert.True(Hidden(victim));
            Assert.True(saw.Used.activeSelf);
            // After a kill the saw stays usable for the next victim.
            Assert.True(saw.CanBeUsed());
        }

        [Fact]
        public void CampfireBurnsFromTheStartAndStaysLitWithoutAVictim()
        {
            var fire = Create(UObjectBase.ObjectAiTypeE.Campfire, 100, 100);
            // The campfire starts lit with its fire loop on, and a use with no victim keeps it
            // that way.
            Assert.True(fire.Active.activeSelf);
            Assert.True(Playing(AudioController.Instance.S_FIRE));
            PlacePlayer(130, 100);
            UseInRange(fire);
            Assert.True(fire.CanBeUsed());
            Assert.True(Playing(AudioController.Instance.S_FIRE));

            var victim = Guest(At(115, 100));
            EngineLoop.RunFrames(2);
            UseInRange(fire);
            Assert.True(victim.StatusData.IsDead);
            // Burning a victim ends the fire loop.
            Assert.False(Playing(AudioController.Instance.S_FIRE));
            EngineLoop.RunFrames(40);
            Assert.True(Hidden(victim));
            Assert.True(fire.Used.activeSelf);
        }

        [Fact]
        public void BarbecueVictimBurnsAndTheGuestsNearbyFlee()
        {
            var bbq = Create(UObjectBase.ObjectAiTypeE.FireBBQ, 100, 100);
            PlacePlayer(130, 100);
            var victim = Guest(At(115, 100));
            // The witness, off the line between player and barbecue, switches to the
            // RunAwayFromPleopleHen tree.
            var witness = Guest(At(140, 130));
            EngineLoop.RunFrames(2);
            UseInRange(bbq);
            Assert.True(victim.StatusData.IsDead);
            Assert.Equal("RunAwayFromPleopleHen", Tree(witness));
            EngineLoop.RunFrames(40);
            Assert.True(Hidden(victim));
            Assert.True(bbq.Used.activeSelf);
        }

        [Fact]
        public void ToxicBarrelIsReusableAfterTheBurn()
        {
            var barrel = Create(UObjectBase.ObjectAiTypeE.ToxicBarrel, 100, 100);
            PlacePlayer(130, 100);
            var victim = Guest(At(115, 100));
            EngineLoop.RunFrames(2);
            UseInRange(barrel);
            Assert.True(victim.StatusData.IsDead);
            EngineLoop.RunFrames(40);
            Assert.True(Hidden(victim));
            // After the burn the barrel can be used again.
            Assert.True(barrel.CanBeUsed());
        }

        [Fact]
        public void VehicleOnItsTimerRunsOverTheGuestsOnItsRoadAndComesBack()
        {
            var car = Create(UObjectBase.ObjectAiTypeE.OutsideVehicleLeftToRightFast, 400, 100);
            var start = car.transform.position;
            var guest = Guest(At(650, 100));
            // The car runs on its own timer; the player can't use it.
            Assert.False(car.CanBeUsed());
            Time.timeScale = 10;
            // At ten times speed, at most 400 frames until the car leaves its start point.
            for (var i = 0; i < 400 && car.transform.position == start; i++)
            {
                EngineLoop.RunFrames(1);
            }
            Time.timeScale = 1;
            Assert.NotEqual(start, car.transform.position);
            EngineLoop.RunFrames(300);
            Assert.True(guest.StatusData.IsDead);
            // A road kill counts as an accident and is reported to the cops, and the car ends back
            // where it started.
            Assert.True(guest.StatusData.KilledWithAccident);
            Assert.True(guest.StatusData.IsReportedToCops);
            Assert.Equal(start, car.transform.position);
        }

        [Fact]
        public void AngryBullChargesAfterItsRageAndTramplesTheGuestsOnItsWay()
        {
            // Created flipped: the guest on its left side (x 60) is trampled, the one on its right
            // (x 160) is not.
            var bull = Create(UObjectBase.ObjectAiTypeE.Bull, 100, 100, true);
            var guest = Guest(At(60, 100));
            var behind = Guest(At(160, 100));
            UseInRange(bull);
            EngineLoop.RunFrames(10);
            Assert.True(bull.Used.activeSelf);
            EngineLoop.RunFrames(300);
            Assert.True(guest.StatusData.IsDead);
            Assert.False(behind.StatusData.IsDead);
            // The bull keeps running left until it is more than 800 units past the origin.
            Assert.True(bull.transform.position.x < -800);
        }

        [Fact]
        public void TrackSawRunsAfterItsStartAndSlicesAllButThePlayer()
        {
            var saw = Create(UObjectBase.ObjectAiTypeE.Saw2, 100, 100);
            // The player stands between the saw and the guest, and only the guest is cut.
            PlacePlayer(200, 100);
            var guest = Guest(At(300, 100));
            UseInRange(saw);
            EngineLoop.RunFrames(70);
            Assert.True(guest.StatusData.IsDead);
            Assert.False(_player.StatusData.IsDead);
        }

        [Fact]
        public void BombBlowsUpByItselfKillingCloseByAndStunningFartherOut()
        {
            var score = GameController.Instance.GetScore();
            var bomb = Create(UObjectBase.ObjectAiTypeE.BombWithRemoteControl, 100, 100);
            var close = Guest(At(110, 100));
            var farther = Guest(At(140, 100));
            // The bomb can't be used; it beeps from the start and blows after STANDART_DELAY.
            Assert.False(bomb.CanBeUsed());
            Assert.True(Playing(AudioController.Instance.S_BOMB_BEEP));
            RunTicks(UObjectBase.STANDART_DELAY + 10);
            Assert.True(bomb.Used.activeSelf);
            Assert.True(close.StatusData.IsDead);
            // Ten units away dies, forty units away is only stunned.
            Assert.False(farther.StatusData.IsDead);
            Assert.True(farther.StatusData.IsStuned);
            // The score measured from before the bomb was created rises by 30.
            Assert.Equal(score + 30, GameController.Instance.GetScore());
            Assert.False(Playing(AudioController.Instance.S_BOMB_BEEP));
        }

        [Fact]
        public void FrighteningFireSendsCalmGuestsAwayUntilItGoesOut()
        {
            var fire = Create(UObjectBase.ObjectAiTypeE.FrightenFire, 100, 100);
            var guest = Guest(At(120, 100));
            var fled = false;
            // Up to 15 frames for the guest to switch to the RunAwayFromCrimeBeh tree.
            for (var i = 0; i < 15 && !fled; i++)
            {
                EngineLoop.RunFrames(1);
                fled = Tree(guest) == "RunAwayFromCrimeBeh";
            }
            Assert.True(fled);
            // After 1200 ticks the fire has gone out into its Used state.
            RunTicks(1200);
            Assert.True(fire.Used.activeSelf);
        }

        [Fact]
        public void SmokeGrenadeBlindsTheGuestsAround()
        {
            var guest = Guest(At(150, 100));
            // The grenade is created after the guest, so it finds the guest already standing in
            // range.
            Create(UObjectBase.ObjectAiTypeE.NinjaSmokeGrenade, 100, 100);
            RunTicks(60);
            Assert.True(guest.StatusData.IsBlinded);
        }

        [Fact]
        public void InjectionPoisonsOneGuestOnItsOwn()
        {
            var a = Guest(At(105, 100));
            var b = Guest(At(110, 100));
            Create(UObjectBase.ObjectAiTypeE.PoisonInjection, 100, 100);
            EngineLoop.RunFrames(15);
            // Both guests are in reach, and exactly one of them gets the Poisoned effect.
            var poisoned = new[] { a, b }.Count(n => StatusEffectController.GetInList(n, StatusEffectData.EffectTidE.Poisoned) != null);
            Assert.Equal(1, poisoned);
        }

        [Fact]
        public void PoisonedFoodPoisonsTheGuestsAroundUntilItIsEaten()
        {
            var food = Create(UObjectBase.ObjectAiTypeE.PoisonedFood, 100, 100);
            var guest = Guest(At(120, 100));
            UseInRange(food);
            // Nothing is poisoned at the use itself; the effect arrives after 10 + 300 ticks, with
            // 5 more to spare.
            Assert.Null(StatusEffectController.GetInList(guest, StatusEffectData.EffectTidE.Poisoned));
            RunTicks(10 + 300 + 5);
            Assert.NotNull(StatusEffectController.GetInList(guest, StatusEffectData.EffectTidE.Poisoned));
            // The player, standing in its spawn far away, is never poisoned.
            Assert.False(StatusEffectController.GetInList(_player, StatusEffectData.EffectTidE.Poisoned) != null);
        }

        [Fact]
        public void PhoneMakesThePlayerCallForAWhile()
        {
            var phone = Create(UObjectBase.ObjectAiTypeE.Telephone, 100, 100);
            UseInRange(phone);
            EngineLoop.RunFrames(5);
            // The player is calling five frames after the use and has stopped 60 frames later; the
            // phone can't be used again.
            Assert.True(_player.StatusData.IsCallingCops);
            EngineLoop.RunFrames(60);
            Assert.False(_player.StatusData.IsCallingCops);
            Assert.False(phone.CanBeUsed());
        }

        [Fact]
        public void NewspaperOpensItsTipAndStaysReadable()
        {
            var paper = Create(UObjectBase.ObjectAiTypeE.NewsPaper, 100, 100);
            UseInRange(paper);
            Assert.True(GameController.Instance.NewsTipWindow.IsShowPaper());
            Assert.True(paper.CanBeUsed());
            // Hidden again so the newspaper window isn't left open for the next test.
            GameController.Instance.HideNewsPaperTip();
        }

        [Fact]
        public void KongaLinesUpAtMostTenGuests()
        {
            var konga = Create(UObjectBase.ObjectAiTypeE.RunRoofKonga, 100, 100);
            // Twelve guests ten units apart along y 200.
            var guests = Enumerable.Range(0, 12).Select(i => Guest(At(200 + i * 10, 200))).ToList();
            UseInRange(konga);
            // Only ten join the dance line; two are left out.
            Assert.Equal(10, guests.Count(g => Tree(g) == "DanceLineBeh"));
        }

        [Fact]
        public void NeonFloorBurnsEveryoneOnItForAWhile()
        {
            var floor = Create(UObjectBase.ObjectAiTypeE.NeonFloor, 100, 100);
            // The player stands off the floor, at y 300.
            PlacePlayer(100, 300);
            UseInRange(floor);
            var a = Guest(At(60, 100));
            var b = Guest(At(140, 100));
            EngineLoop.RunFrames(10);
            Assert.True(a.StatusData.IsDead);
            Assert.True(b.StatusData.IsDead);
            RunTicks(150);
            // One hundred fifty ticks later the floor is spent.
            Assert.True(floor.Used.activeSelf);
        }

        [Fact]
        public void PsychoMusicPlaysWhileThePlayerIsNear()
        {
            var psycho = Create(UObjectBase.ObjectAiTypeE.PsychoTrigger, 100, 100);
            // A trigger plays on the player's nearness alone; using it does nothing, so the count
            // is 0.
            Assert.True(psycho.IsTrigger);
            PlacePlayer(110, 100);
            EngineLoop.RunFrames(15);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.clip != null && s.clip.name == "psycho");
            Assert.Equal(0, UseInRange(psycho));
        }

        [Fact]
        public void RobotElectrifiesAroundItThenDrivesAway()
        {
            var robot = Create(UObjectBase.ObjectAiTypeE.RobotTrap, 100, 100);
            PlacePlayer(105, 100);
            UseInRange(robot);
            // The guest stands on the side of the robot away from the player.
            var guest = Guest(At(95, 100));
            EngineLoop.RunFrames(10);
            Assert.True(guest.StatusData.IsDead);
            Assert.False(_player.StatusData.IsDead);
            RunTicks(100);
            EngineLoop.RunFrames(320);
            // It leaves the level straight down to y −400, and its electricity loop ends.
            Assert.Equal(-400, robot.transform.position.y, 0);
            Assert.False(Playing(AudioController.Instance.S_ELECTRICITY));
        }

        [Fact]
        public void RoomFireCatchesAfterTheDelayAndBurnsTheRoomUntilItDiesDown()
        {
            var fire = Create(UObjectBase.ObjectAiTypeE.RoomFire, 100, 100);
            Assert.Equal(Lang.Transl("set a fire"), fire.StatusBarText);
            UseInRange(fire);
            var guest = Guest(At(140, 100));
            // The fire catches after STANDART_DELAY and kills a guest 40 units away.
            RunTicks(UObjectBase.STANDART_DELAY + 15);
            Assert.True(Playing(AudioController.Instance.S_FIRE));
            Assert.True(guest.StatusData.IsDead);
            // It dies down after a long run, and its fire loop stops.
            RunTicks(1900);
            EngineLoop.RunFrames(20);
            Assert.True(fire.Used.activeSelf);
            Assert.False(Playing(AudioController.Instance.S_FIRE));
        }

        [Fact]
        public void TractorSmokeBlindsTheGuestsAround()
        {
            var tractor = Create(UObjectBase.ObjectAiTypeE.Tractor, 100, 100);
            var guest = Guest(At(140, 100));
            UseInRange(tractor);
            EngineLoop.RunFrames(5);
            Assert.True(guest.StatusData.IsBlinded);
            RunTicks(2000);
            // After its run the tractor's engine loop is off.
            Assert.False(Playing(AudioController.Instance.S_TRACTOR));
        }

        [Fact]
        public void BedCoverGetsBloodiedByABodyOnce()
        {
            var score = GameController.Instance.GetScore();
            var bed = Create(UObjectBase.ObjectAiTypeE.BedCover, 100, 100);
            // The bed cover can't be used; it reacts to a body near it.
            Assert.False(bed.CanBeUsed());
            var body = Guest(At(110, 100));
            NpcController.KillNpc(body);
            // Read after the kill, so the 37 asserted below is the bed's own bonus, apart from the
            // kill's score.
            var afterKill = GameController.Instance.GetScore();
            EngineLoop.RunFrames(30);
            Assert.True(bed.Used.activeSelf);
            Assert.Equal(afterKill + 37, GameController.Instance.GetScore());
        }

        [Fact]
        public void BloodStainFadesAwayAfterItsTime()
        {
            var blood = Create(UObjectBase.ObjectAiTypeE.Blood, 100, 100);
            Assert.False(blood.CanBeUsed());
            RunTicks(2500 + 10);
            EngineLoop.RunFrames(60);
            // After 2500 ticks and 60 more frames the stain has been taken out of the object list.
            Assert.DoesNotContain(blood, UObjectsController.GetList());
        }

        [Fact]
        public void PushedBarrelLetsABearOut()
        {
            var barrel = Create(UObjectBase.ObjectAiTypeE.BarrelBear, 100, 100);
            var count = NpcController.GetNpcList().Count;
            UseInRange(barrel);
            EngineLoop.RunFrames(10);
            RunTicks(100 + 5);
            // The push spawns one npc, the last in the list, of the Creature gender.
            Assert.Equal(count + 1, NpcController.GetNpcList().Count);
            Assert.Equal(NpcStatusData.GenderE.Creature, NpcController.GetNpcList().Last().StatusData.Gender);
        }

        [Fact]
        public void TornadoComesByItselfAndRainsSharks()
        {
            var tornado = Create(UObjectBase.ObjectAiTypeE.Tornado, 100, 100);
            var spawner = tornado.gameObject.GetComponentsInChildren<SpawnerObject>(true)[0];
            // The tornado's spawner is pointed at Blood objects, so its output can be found by
            // type.
            spawner.Pathes = new[] { "Blood" };
            spawner.AiType = UObjectBase.ObjectAiTypeE.Blood;
            // It comes in by itself, with no use, after its timer.
            RunTicks(2000 + 80);
            Assert.True(tornado.Active.activeSelf);
            Assert.Contains(UObjectsController.GetList(), u => u.aiType == UObjectBase.ObjectAiTypeE.Blood);
        }

        [Fact]
        public void EyeEatsTheVictimThrownToItAndCallsATentacleWhenHungry()
        {
            // Cast to read and set the eye's victim counters.
            var eye = (UObjEyeAi)Create(UObjectBase.ObjectAiTypeE.Eye, 100, 100);
            var tentacle = Create(UObjectBase.ObjectAiTypeE.Tentacle, 200, 100);
            Assert.False(tentacle.CanBeUsed());
            PlacePlayer(140, 100);
            var victim = Guest(At(120, 100));
            EngineLoop.RunFrames(10);
            UseInRange(eye);
            Assert.True(victim.StatusData.IsDead);
            // One thrown victim brings the count to minVictumCount.
            Assert.Equal(eye.minVictumCount, eye.victumCount);

            var guest = Guest(At(210, 100));
            // The counter is set to 0 and the event is fired by hand; the guest by the tentacle at
            // 200 is killed, and the count becomes 1.
            eye.victumCount = 0;
            eye.EventCustom(null);
            EngineLoop.RunFrames(10);
            Assert.True(guest.StatusData.IsDead);
            Assert.Equal(1, eye.victumCount);
        }
    }

    // The objects of the board's levels as the player finds them: scene "test2" opens the saved board slot, the
    // level's spawners place its objects and guests, and the keys go through CharController.
    public class TrapInLevelTests : IDisposable
    {
        public TrapInLevelTests()
        {
            // Clean-up runs before the test as well, so a level left by an earlier test is cleared
            // first.
            Dispose();
            TestSetup.ClearFrameCreator();
            Application.SceneLoader = Player.Scenes.Build;
        }

        public void Dispose()
        {
            GameController.Instance.GetComboController().Destruct();
            UObjectsController.DestroyAllUObject();
            NpcController.DestroyAllNpc();
            EngineLoop.Reset();
        }

        private static NpcBase Play(int level)
        {
            return LevelTests.Play(level);
        }

        private static void Frames(int max, Func<bool> until)
        {
            LevelTests.Frames(max, until);
        }

        private static UObjectBase Object(UObjectBase.ObjectAiTypeE type)
        {
            return UObjectsController.GetUObjFromListByType(type);
        }

        // The guests of a spawner of the level, by the spawner's name.
        private static List<NpcBase> Guests(string spawner)
        {
            // Every npc of the level spawner with that name, in spawn order.
            return NpcController.GetNpcList().Where(n => n.SpawnedSource != null && n.SpawnedSource.name == spawner).ToList();
        }

        private static void Walk(NpcBase player, float x, float y)
        {
            // The depth is kept from the clip; 20 frames let the range scan update.
            player.SetPostion(new Vector3(x, y, player.GetNpcCompsData().Clip.transform.position.z));
            EngineLoop.RunFrames(20);
        }

        [Fact]
        public void LevelLightsFlicker()
        {
            Play(1);
            var lights = GameObject.Find("AssetRoot/Level/Objects/Lights").GetComponentsInChildren<ParticleSystem>();
            // Three hundred frames later, both the Tiny and the Light particle systems are
            // playing.
            EngineLoop.RunFrames(300);
            Assert.Contains(lights, l => l.name == "Tiny" && l.isPlaying);
            Assert.Contains(lights, l => l.name == "Light" && l.isPlaying);
        }

        [Fact]
        public void PlayerInRangeSeesTheHighlightAndTheStatusText()
        {
            var player = Play(1);
            var shelf = Object(UObjectBase.ObjectAiTypeE.Bookshelf);
            var sign = GameObject.Find("AssetRoot/Gui/StatusBarContainer").transform.Find("IteractionSign").gameObject;
            // Next to the bookshelf, the highlight and the interaction sign show, with the shelf's
            // translated label.
            Walk(player, 440, 250);
            Assert.True(shelf.HighLight.activeSelf);
            Assert.True(sign.activeSelf);
            Assert.Equal(Lang.Transl("MAR BOOKSHELF"), sign.transform.Find("Label").GetComponent<tk2dTextMesh>().text);

            // Walking away hides both again.
            Walk(player, 320, 180);
            Assert.False(shelf.HighLight.activeSelf);
            Assert.False(sign.activeSelf);
        }

        // The README's keys, as the Player feeds them (a key, then 5 frames), win the tutorial: two stabs, then
        // Space throws the last guest on the barbecue.
        [Fact]
        public void TutorialBarbecueReportsItsTutorialPart()
        {
            Play(0);
            var log = new StringWriter();
            var stdout = Console.Out;
            // Console output is captured, because the tutorial part is only reported as text;
            // finally puts stdout back even if a step throws.
            Console.SetOut(log);
            try
            {
                foreach (var key in new[] { KeyCode.E, KeyCode.LeftArrow, KeyCode.E, KeyCode.Space })
                {
                    Input.PressKey(key);
                    // Six frames after each key, so every press is handled before the next.
                    EngineLoop.RunFrames(6);
                }
                Frames(300, () => GameController.Instance.IsWinGame);
            }
            finally
            {
                Console.SetOut(stdout);
            }
            Assert.Contains("tutorial_part_03", log.ToString());
            Assert.True(GameController.Instance.IsWinGame);
        }

        [Fact]
        public void HalloweenTankRollsInOverTheGuestsOnItsWayAndShootsTheZombie()
        {
            Play(10);
            var tank = Object(UObjectBase.ObjectAiTypeE.Tank);
            var zombie = Guests("TankZombie").Single();
            // The first guest of the "Guests" spawner is moved onto the tank's road, at (400, 80).
            var onTheWay = Guests("Guests").First();
            onTheWay.SetPostion(new Vector3(400, 80, onTheWay.GetNpcCompsData().Clip.transform.position.z));
            // Up to 600 frames for the tank to shoot the zombie; 200 more let it roll over the
            // guest.
            Frames(600, () => zombie.StatusData.IsDead);
            Assert.True(zombie.StatusData.IsDead);
            EngineLoop.RunFrames(200);
            Assert.True(onTheWay.StatusData.IsDead);
            Assert.True(onTheWay.StatusData.KilledWithAccident);
            // The tank stops at x 250, and no other guest of "Guests" dies.
            Assert.Equal(250, tank.transform.position.x, 0);
            Assert.False(Guests("Guests").Skip(1).Any(g => g.StatusData.IsDead));
        }

        [Fact]
        public void HalloweenBarrierFallsWhenThreeZombiesPushAtIt()
        {
            Play(10);
            var barrier = Object(UObjectBase.ObjectAiTypeE.DestructableBarrier);
            var wall = barrier.Normal.transform.Find("Collider").gameObject;
            // The barrier's wall collider comes up within 150 frames, with three zombies from the
            // "BarrierZombies" spawner.
            Frames(150, () => wall.activeSelf);
            Assert.True(wall.activeSelf);
            Assert.Equal(3, Guests("BarrierZombies").Count);
            // Once they push it down, the collider goes off and the barrier shows Used.
            Frames(150, () => barrier.Used.activeSelf);
            Assert.False(wall.activeSelf);
            Assert.True(barrier.Used.activeSelf);
        }

        [Fact]
        public void RanchMotorcycleBrokenSendsTheBikersToTheRanch()
        {
            var player = Play(2);
            var bike = Object(UObjectBase.ObjectAiTypeE.Motorcycle);
            // Space near the motorcycle breaks it within two frames.
            Walk(player, 390, 150);
            Input.PressKey(KeyCode.Space);
            EngineLoop.RunFrames(2);
            Assert.True(bike.Used.activeSelf);
            // Every biker switches to the BikersRunToBikeRanch tree; an ordinary guest does not.
            Assert.All(Guests("Bikers"), b => Assert.Equal("BikersRunToBikeRanch", b.BaseAiComp.BehaviourTree.ExternalBehavior.name));
            Assert.NotEqual("BikersRunToBikeRanch", Guests("Guests").First().BaseAiComp.BehaviourTree.ExternalBehavior.name);
        }

        // Space at the yacht's tower with a guest beside the player: it falls on everyone in reach but him.
        [Fact]
        public void UsedTrapSparesThePlayer()
        {
            var player = Play(5);
            var guest = Guests("Guests").First();
            Walk(player, 100, 110);
            // The guest is placed just beside the player, both in the tower's reach.
            guest.SetPostion(new Vector3(110, 120, guest.GetNpcCompsData().Clip.transform.position.z));
            Input.PressKey(KeyCode.Space);
            Frames(300, () => guest.StatusData.IsDead);
            EngineLoop.RunFrames(60);
            Assert.True(guest.StatusData.IsDead);
            Assert.False(player.StatusData.IsDead);
            // The player lives, and the game is not lost.
            Assert.False(GameController.Instance.IsLoosedGame);
        }

        // The bull the player angers runs him over: no kill, no combo.
        [Fact]
        public void PlayersDeathCountsNoKill()
        {
            var player = Play(2);
            // Space at the bull angers it, and it runs the player over.
            Walk(player, 138, 101);
            Input.PressKey(KeyCode.Space);
            Frames(600, () => player.StatusData.IsDead);
            Assert.True(player.StatusData.IsDead);
            // The player's death counts no kill and leaves the combo counter hidden.
            Assert.Equal(0, GameController.Instance.GetKilled());
            Assert.False(GameController.Instance.guiComboController.Clip.activeSelf);
        }

        // R held on past the pick-up (`hold R`, `wait 60`) picks the stabbed guest up once and keeps him.
        [Fact]
        public void HeldPickUpKeyPicksTheBodyUpOnce()
        {
            var player = Play(1);
            // E stabs a guest first; R is then held for 60 frames and released.
            Input.PressKey(KeyCode.E);
            EngineLoop.RunFrames(30);
            Input.SetKey(KeyCode.R, true);
            EngineLoop.RunFrames(60);
            Input.SetKey(KeyCode.R, false);
            EngineLoop.RunFrames(5);
            Assert.NotNull(player.StatusData.CarriedBody);
        }

        // Space at the Vegas window takes the killer through it to the far side, and again back.
        [Fact]
        public void SqueezeEndsOnTheWindowsOtherSide()
        {
            var player = Play(3);
            // The Vegas window counts as a door, so Space at it squeezes the player through.
            Assert.True(UObjectsController.CompareToStatus(Object(UObjectBase.ObjectAiTypeE.Window), UObjectsController.UObjStatus.door));
            Walk(player, 548, 180);
            Input.PressKey(KeyCode.Space);
            EngineLoop.RunFrames(100);
            // After 100 frames the player is past x 570; a second Space brings him back below x
            // 550.
            Assert.True(player.GetNpcCompsData().Clip.transform.position.x > 570);
            Input.PressKey(KeyCode.Space);
            EngineLoop.RunFrames(100);
            Assert.True(player.GetNpcCompsData().Clip.transform.position.x < 550);
        }

        [Fact]
        public void HippyAcidSmokeSparesTheOzk()
        {
            Play(16);
            var guest = Guests("AcidGuest").Single();
            // Up to 600 frames for the acid to kill the guest of "AcidGuest"; the guest of "Ozk"
            // stays alive.
            Frames(600, () => guest.StatusData.IsDead);
            Assert.True(guest.StatusData.IsDead);
            Assert.False(Guests("Ozk").Single().StatusData.IsDead);
        }
    }
}
