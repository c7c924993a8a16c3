using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Prefs = PreviewLabs.PlayerPrefs;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Starts a scene on a fresh engine and data folder, as the player does.</summary>
    public static class Play
    {
        static bool registered;

        public static void Fresh(string scene, params (string key, int value)[] prefs)
        {
            if (!registered) { Player.Program.RegisterAll(); registered = true; }
            Engine.Reset();
            string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
            Prefs.Reload();
            foreach (var p in prefs) Prefs.SetInt(p.key, p.value);
            Prefs.Flush();
            Engine.Start(scene);
        }

        public static bool Logged(string line) { return Engine.Lines.Contains(line); }

        public static GameObject Find(string name) { return Engine.Find(name); }

        public static void NoErrors() { Assert.Empty(Engine.Errors); }
    }
}
