using System;
using System.IO;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using Assets.Scripts.Core.FrameManager;
using Xunit;

// The engine stand-in and the game's singletons are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    internal static class TestSetup
    {
        // Saves and PlayerPrefs of the test run go to a temp folder, never the user's.
        [ModuleInitializer]
        internal static void Init()
        {
            var dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        }

        // EngineLoop.Reset destroys the objects but not the game's statics: callbacks that earlier tests left
        // in FrameCreator's lists would run on destroyed objects, so they are dropped before a test.
        internal static void ClearFrameCreator()
        {
            foreach (var field in typeof(FrameCreator).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                (field.GetValue(FrameCreator.Instance) as IList)?.Clear();
            }
        }
    }
}
