/*
 * Tests the game's core services by driving the engine loop a counted number of frames and
 * checking counters and values afterwards. The services covered are FrameCreator's normal, fixed,
 * GUI and delayed callbacks, a particle emitter, TaskExecutor sequencing and Alpha fades. xUnit
 * creates a new CoreTests for every test, so the constructor rebuilds the engine loop,
 * FrameCreator and GOManager before each one, and Dispose resets the loop after it. Tests that
 * register callbacks remove them again before they assert.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Core.Effects;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.ParticlesSystem;
using Assets.Scripts.Core.TaskManager;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CoreTests : IDisposable
    {
        /// <summary>
        /// The EnterPoint GameObject is made after the loop is reset and before GOManager.Init and
        /// FrameCreator.Init, so it already exists in the fresh scene when they run.
        /// </summary>
        public CoreTests()
        {
            EngineLoop.Reset();
            TestSetup.ClearFrameCreator();
            new GameObject("EnterPoint");
            GOManager.Init();
            FrameCreator.Init();
        }

        public void Dispose()
        {
            EngineLoop.Reset();
        }

        [Fact]
        public void FrameCreatorRunsNormalFixedAndDelayedCallbacksFromTheFrameLoop()
        {
            int normal = 0, fixedSteps = 0, delayed = 0;
            Action onNormal = () => normal++;
            Action onFixed = () => fixedSteps++;
            FrameCreator.AddNormal(onNormal);
            FrameCreator.AddFixed(onFixed);
            FrameCreator.AddDelayedTask(5, "test", () => delayed++);

            // Four frames are not enough for the delay of 5 given above, so the delayed task has
            // not run yet.
            EngineLoop.RunFrames(4);
            Assert.Equal(0, delayed);
            EngineLoop.RunFrames(26);
            // Both callbacks are removed after 30 frames (4 + 26), and the 5 frames that follow
            // must add nothing, which is what keeps normal at exactly 30.
            FrameCreator.RemoveNormal(onNormal);
            FrameCreator.RemoveFixed(onFixed);
            EngineLoop.RunFrames(5);

            Assert.Equal(30, normal);
            // Fixed steps are not one per frame: 30 frames yield 24 or 25 of them, and the range
            // accepts either count.
            Assert.InRange(fixedSteps, 24, 25);
            // A single run shows that the delayed task fires once and is then dropped rather than
            // repeated.
            Assert.Equal(1, delayed);
            Assert.Empty(EngineLoop.Exceptions);
        }

        // GUI callbacks run each frame while no level is playable (menus, the win screen).
        [Fact]
        public void FrameCreatorRegistersAGuiCallbackOnceAndKeepsItsNormalUpdate()
        {
            int gui = 0, both = 0;
            Action onGui = () => gui++;
            Action onBoth = () => both++;
            GameController.Instance.LevelIsPlayable = false;
            FrameCreator.AddGUI(onGui);
            // The same delegate is added twice, yet gui ends at 3 after 3 frames, so the second
            // AddGUI registers nothing more.
            FrameCreator.AddGUI(onGui);
            FrameCreator.AddNormal(onBoth);
            // onBoth is both a normal and a GUI callback, so 3 frames give 3 + 3 = 6 calls; adding
            // it as GUI leaves its normal registration in place.
            FrameCreator.AddGUI(onBoth);

            EngineLoop.RunFrames(3);
            FrameCreator.RemoveGUI(onGui);
            FrameCreator.RemoveGUI(onBoth);
            FrameCreator.RemoveNormal(onBoth);

            Assert.Equal(3, gui);
            Assert.Equal(6, both);
        }

        // A trap's smoke emitter (tractor, barrel, smoke grenade) plays during the level, with no cutscene.
        [Fact]
        public void EmitterPlayingOutsideACutsceneEmitsItsParticles()
        {
            var smoke = new GameObject("Smoke").AddComponent<ZennerelEmitter>();
            smoke.PartData.sprite = new[] { GOManager.Load("Particles/SwimmingPoolWater") };
            smoke.PlayEmitter();

            EngineLoop.RunFrames(30);

            // Two or three live particles after 30 frames; the test asks for no exact count.
            Assert.InRange(smoke.CurrentParticleCount, 2, 3);
            Assert.Empty(EngineLoop.Exceptions);
        }

        [Fact]
        public void TaskExecutorRunsItsStepsInOrderAcrossPauses()
        {
            var log = new List<string>();
            var ready = false;
            var tasks = new TaskExecutor();
            // This instant task runs as soon as it is added, because nothing is queued ahead of
            // it, so "a" is logged before any frame runs.
            tasks.AddInstantTask(new TaskAction(() => log.Add("a")));
            tasks.Pause(3);
            tasks.AddInstantTask(new TaskAction(s => log.Add(s), "b"));
            tasks.AddTask(new TaskFunction(() => ready));
            tasks.AddInstantTask(new TaskAction(() => log.Add("c")));
            Assert.Equal(new[] { "a" }, log);

            // Pause(3) still holds back "b" after 3 frames and has released it within 8 (3 + 5);
            // the test does not pin the exact frame.
            EngineLoop.RunFrames(3);
            Assert.Equal(new[] { "a" }, log);
            EngineLoop.RunFrames(5);
            Assert.Equal(new[] { "a", "b" }, log);
            // TaskFunction waits until its function returns true; once ready is set, "c" follows
            // within 2 frames.
            ready = true;
            EngineLoop.RunFrames(2);
            Assert.Equal(new[] { "a", "b", "c" }, log);
        }

        [Fact]
        public void AlphaReachesItsTargetOverTheGivenFrames()
        {
            var go = new GameObject("Fade");
            var sprite = go.AddComponent<tk2dSprite>();
            var alpha = new Alpha(go);
            var done = 0;
            alpha.OnFadeIn = () => done++;
            // Alpha starts at 0 and FadeIn(1, 10) raises it to 1 over 10 steps. After 5 frames it
            // is 5/10 = 0.5, checked to 3 decimals, and OnFadeIn has not fired yet.
            alpha.SetAlpha(0);
            alpha.FadeIn(1, 10);

            EngineLoop.RunFrames(5);
            Assert.Equal(0.5f, sprite.color.a, 3);
            Assert.Equal(0, done);
            // Eleven frames in all cover the 10 steps with one to spare; alpha is then exactly 1
            // and OnFadeIn has fired once.
            EngineLoop.RunFrames(6);
            Assert.Equal(1f, sprite.color.a);
            Assert.Equal(1, done);
        }
    }
}
