/*
 * Checks the debug stage list. It should list Stage001 to Stage060, load a picked stage, refill
 * lives to five and be reachable from a stage's banner. Play.Fresh starts DebugRoot with stored
 * pairs, and Engine.Click presses buttons by name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Prefs = PreviewLabs.PlayerPrefs;

namespace Game.Tests
{
    public class DebugTests
    {
        [Fact]
        public void ListHasOneButtonPerStageFile()
        {
            Play.Fresh("DebugRoot");
            var labels = Play.Find("Content").GetComponentsInChildren<Text>().Select(t => t.text).ToList();
            Assert.Equal(60, labels.Count);
            Assert.Equal("Stage001", labels[0]);
            Assert.Equal("Stage060", labels[59]);
        }

        [Fact]
        public void PickingAStageLoadsIt()
        {
            Play.Fresh("DebugRoot", ("Life", 5));
            Assert.True(Engine.Click("Stage007"));
            Assert.Equal("Stage007", StageGenerate.FileName);
            Assert.True(Play.Logged("scene load Stage"));
            // After 1.2 seconds the ready screen shows the picked stage's number.
            Engine.Run(1.2f);
            Assert.Equal("007", Play.Digits("Ready/Stage"));
        }

        [Fact]
        public void AddStageDoesNothingAndBackReloadsTheList()
        {
            Play.Fresh("DebugRoot");
            Engine.Click("Add Stage");
            // Only the scene load from Play.Fresh is logged, so Add Stage loaded nothing.
            Assert.Equal(1, Engine.Lines.Count(l => l.StartsWith("scene")));
            Engine.Click("Back");
            Assert.Equal(2, Engine.Lines.Count(l => l == "scene load DebugRoot"));
        }

        [Fact]
        public void RefillSetsFiveLivesAndTheHeartsShowThem()
        {
            Play.Fresh("DebugRoot", ("Life", 1));
            Engine.Run(0.1f);
            Engine.Click("LifeRecoveryButton");
            Engine.Run(0.1f);
            Prefs.Reload();
            Assert.Equal(5, Prefs.GetInt("Life", -1));
            Assert.All(Play.Find("ShowLife").GetComponentsInChildren<Image>(), i => Assert.EndsWith("/Heart", i.sprite.name));
        }

        [Fact]
        public void BannerInAStageGoesToTheDebugList()
        {
            Play.StartStage("Stage001");
            Assert.NotNull(GameObject.Find("DataManager"));
            Engine.Click("Banner");
            Engine.Run(0.1f);
            Assert.True(Play.Logged("scene load DebugRoot"));
            // Leaving the stage for the debug list must remove DataManager and clear its static
            // instance.
            Assert.Null(GameObject.Find("DataManager"));
            Assert.Null(DataManager.instance);
        }
    }
}
