/*
 * Shared harness for the tests. Fresh gives each test a reset engine, the game's static fields
 * back as they were first snapshotted, and a new empty data folder holding the seeded prefs, and
 * only then starts the scene. StartStage builds on Fresh to get a stage past its intro, and the
 * other helpers read the engine's log, scene and errors. Parallel runs are turned off because
 * every test shares the static Engine, the prefs and the game's static fields.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Prefs = PreviewLabs.PlayerPrefs;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Starts a scene on a fresh engine and data folder, as the player does.</summary>
    public static class Play
    {
        /// <summary>
        /// Makes RegisterAll run once per test process.
        /// </summary>
        static bool registered;
        /// <summary>
        /// Snapshot taken on the first call only, after the first Engine.Reset and before any scene
        /// starts. Later calls write those values back.
        /// </summary>
        static List<(FieldInfo field, object value)> statics;

        /// <summary>The game's static fields as a new process has them, put back before each test.</summary>
        static void ResetStatics()
        {
            if (statics == null)
            {
                // Open generic type definitions, readonly and const fields are skipped, since they
                // cannot be read or set here. Delegate-typed fields are also skipped, so they keep
                // whatever they hold between tests.
                statics = typeof(GameController).Assembly.GetTypes()
                    .Where(t => !t.IsGenericTypeDefinition)
                    .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(f => !f.IsInitOnly && !f.IsLiteral && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    .Select(f => (f, f.GetValue(null))).ToList();
            }
            foreach (var (field, value) in statics) field.SetValue(null, value);
        }

        public static void Fresh(string scene, params (string key, int value)[] prefs)
        {
            if (!registered) { Player.Program.RegisterAll(); registered = true; }
            Engine.Reset();
            ResetStatics();
            // A new GUID per call gives every test its own folder. The variable must be set before
            // Prefs.Reload, so that the reload reads from the empty folder.
            string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
            Prefs.Reload();
            foreach (var p in prefs) Prefs.SetInt(p.key, p.value);
            // Flushing before Engine.Start lets the starting scene read the seeded values.
            Prefs.Flush();
            Engine.Start(scene);
        }

        public static bool Logged(string line) { return Engine.Lines.Contains(line); }

        public static GameObject Find(string name) { return Engine.Find(name); }

        public static void NoErrors() { Assert.Empty(Engine.Errors); }

        /// <summary>Loads a stage and taps through its intro and stage text, so the clock runs.</summary>
        public static void StartStage(string file, params (string key, int value)[] prefs)
        {
            Play.Fresh("Stage", prefs);
            StageGenerate.FileName = file;
            // 1.2 seconds for the intro, a tap, 3 seconds, a second tap, then 1.1 seconds, so the
            // clock is running when the test resumes.
            Engine.Run(1.2f);
            Engine.Tap(0, 0);
            Engine.Run(3);
            Engine.Tap(0, 0);
            Engine.Run(1.1f);
        }

        public static string Digits(string name)
        {
            // Takes the last character of each child sprite's name, skipping images with no
            // sprite. For example, sprites ending in 0, 0, 3, 0, 0 give "00300".
            return string.Concat(Play.Find(name).GetComponentsInChildren<Image>().Where(i => i.sprite != null).Select(i => i.sprite.name.Last()));
        }

        /// <summary>Runs frames until done holds or the seconds pass; tells whether it holds.</summary>
        public static bool RunUntil(Func<bool> done, float seconds)
        {
            // Checks done before each 0.1-second step, for at most seconds × 10 steps; 25 seconds
            // allows 250 steps. The final check counts a condition met on the last step.
            for (int i = 0; i < seconds * 10 && !done(); i++) Engine.Run(0.1f);
            return done();
        }

        public static void PlayToResult(float seconds = 40)
        {
            // Waits for the interstitial ad line that comes with the result, but ignores whether
            // it arrived; callers assert on the result afterwards.
            RunUntil(() => Logged("ad interstitial 0"), seconds);
        }

    }
}
