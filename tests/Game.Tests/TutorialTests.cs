/*
 * Tests the tutorial scene by driving it with timed runs and taps. UpToTheFloor brings the guide
 * to the point where it waits for a tap, and two tests start from there. Finished checks the saved
 * values and the Stage001 load that each ending must leave.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Prefs = PreviewLabs.PlayerPrefs;

namespace Game.Tests
{
    public class TutorialTests
    {
        static Image Part(string name) { return Play.Find(name).GetComponent<Image>(); }

        static Floor GuidedFloor() { return CommentDisplay.stageLeft.floorTable[1, 3]; }

        /// <summary>Runs the guide up to where it waits for the floor under the hand.</summary>
        static void UpToTheFloor()
        {
            Play.Fresh("Tutorial", ("Life", 5));
            Engine.Run(2.2f);
            Assert.True(Part("Triangle").enabled);
            Engine.Tap(0, 0);
            Engine.Run(0.2f);
            var hand = Engine.Find("hand(Clone)");
            // The hand must sit over the guided floor, matching its x position to 3 decimal
            // places.
            Assert.Equal(GuidedFloor().transform.position.x, hand.transform.position.x, 3);
            Engine.Run(4);
            Engine.Tap(0, 0);
            // After this tap the game runs at normal speed again and accepts taps, so the next tap
            // reaches the floors.
            Assert.Equal(1, Time.timeScale);
            Assert.True(Tap.tapAvail);
        }

        static void Finished()
        {
            // Reload the prefs before reading so the checks see what was saved.
            Prefs.Reload();
            Assert.Equal(1, Prefs.GetInt("FirstPlay", -1));
            // Four is one less than the 5 passed to Play.Fresh.
            Assert.Equal(4, Prefs.GetInt("Life", -1));
            Assert.Equal("Stage001", StageGenerate.FileName);
            Assert.True(Play.Logged("scene load Stage"));
        }

        [Fact]
        public void GuideRunsFromTheHandToTheFirstStage()
        {
            UpToTheFloor();
            Engine.Tap(-1.2f, -1.9f);
            Assert.True(GuidedFloor().IsBeing);
            Engine.Run(2.1f);
            Assert.True(Part("TrampolinePanel").enabled);
            // The trampoline panel pauses the game until the tap that closes it.
            Assert.Equal(0, Time.timeScale);
            Engine.Tap(0, 0);
            Assert.False(Part("TrampolinePanel").enabled);
            Play.RunUntil(() => CommentDisplay.startTutorial, 6);
            Assert.True(Part("CommentDisplay").enabled);
            Engine.Tap(0, 0);
            Engine.Run(3.5f);
            Finished();
        }

        [Fact]
        public void SkipEndsTheTutorialAtOnce()
        {
            Play.Fresh("Tutorial", ("Life", 5));
            Engine.Run(1);
            Engine.Click("SkipButton");
            Engine.Run(0.1f);
            Finished();
            Assert.False(TutorialController.tutorialFlag);
        }

        [Fact]
        public void TapElsewhereWhileTheGuideWaitsHoldsNothing()
        {
            UpToTheFloor();
            Engine.Tap(0.0f, -0.5f);
            // This is the guiding tap's point mirrored in x.
            Engine.Tap(1.2f, -1.9f);
            Assert.False(GuidedFloor().IsBeing);
            Assert.False(Part("TrampolinePanel").enabled);
            // No floor may be IsBeing unless it is also IsFirstBeing.
            Assert.DoesNotContain(Resources.FindObjectsOfTypeAll(typeof(Floor)).Cast<Floor>(), f => f.IsBeing && !f.IsFirstBeing);
        }
    }
}
