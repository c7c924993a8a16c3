/*
 * Checks the interlude scenes that some stages load on top of themselves once they are cleared:
 * coffee breaks after the stages ending in 5, and the credits after Stage060. Each test waits for
 * the additive load and unload lines in the engine log, watches trigger flags on the interlude
 * objects, and then expects the stage result to follow.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class InterludeTests
    {
        /// <summary>
        /// IndexOf returns -1 for a missing line, so a missing ad line makes the order check below
        /// fail.
        /// </summary>
        static int Index(string line) { return Engine.Lines.IndexOf(line); }

        [Fact]
        public void FirstCoffeeBreakRunsToItsEndThenTheResult()
        {
            Play.StartStage("Stage005", ("Life", 5));
            // The result panel must stay hidden while the coffee break plays.
            Assert.True(Play.RunUntil(() => Play.Logged("scene additive CoffeeBreak"), 30));
            Assert.Null(Play.Find("Result"));
            var first = Engine.Find("FirstTrigger").GetComponent<FirstTrigger>();
            // All three flags on the first trigger must be set before the second trigger appears.
            Assert.True(Play.RunUntil(() => first.firstMappy && first.firstMewkies && first.firstNyamco, 5));
            Assert.True(Play.RunUntil(() => Engine.Find("SecondTrigger") != null, 2));
            var mappy = Engine.Find("mappy_cb(Clone)").transform;
            // Between the two parts, the mappy_cb clone waits past x -11 with a negative x scale.
            Assert.True(mappy.position.x < -11 && mappy.localScale.x < 0);
            var second = Engine.Find("SecondTrigger").GetComponent<SecondTrigger>();
            Assert.True(Play.RunUntil(() => second.secondMappy && second.secondMewkies && second.secondNyamco, 8));
            Assert.True(Play.RunUntil(() => Play.Logged("scene unload CoffeeBreak"), 5));
            // The break must not end before 22 seconds since startup. Its unload line must come
            // before the interstitial ad line.
            Assert.True(Time.realtimeSinceStartup > 16 + 6);
            Assert.True(Play.RunUntil(() => Play.Find("Result/ButtonGroup") != null, 8));
            Assert.True(Index("scene unload CoffeeBreak") < Index("ad interstitial 0"));
            Play.NoErrors();
        }

        [Theory]
        [InlineData("Stage015")]
        [InlineData("Stage025")]
        [InlineData("Stage035")]
        [InlineData("Stage045")]
        [InlineData("Stage055")]
        public void EveryOtherCoffeeBreakReachesItsEnd(string stage)
        {
            Play.StartStage(stage, ("Life", 5));
            Assert.True(Play.RunUntil(() => Play.Logged("scene additive CoffeeBreak"), 30));
            // Stage035 and Stage055 also wait for their own flag on the single active NyamcoBreak.
            // Single fails if there is none or more than one.
            if (stage == "Stage035")
                Assert.True(Play.RunUntil(() => Resources.FindObjectsOfTypeAll(typeof(NyamcoBreak)).Cast<NyamcoBreak>().Single(n => n.gameObject.activeInHierarchy).dokkiri, 10));
            if (stage == "Stage055")
                Assert.True(Play.RunUntil(() => Resources.FindObjectsOfTypeAll(typeof(NyamcoBreak)).Cast<NyamcoBreak>().Single(n => n.gameObject.activeInHierarchy).pukupuku, 10));
            Assert.True(Play.RunUntil(() => Play.Logged("scene unload CoffeeBreak"), 15));
            Assert.True(Play.RunUntil(() => Play.Find("Result/ButtonGroup") != null, 8));
        }

        [Fact]
        public void LastStageRollsTheCreditsThenTheResultWithoutNext()
        {
            Play.StartStage("Stage060", ("Life", 5));
            // Stage060 plays the credits on top of the stage and unloads them within 40 seconds.
            // The result's Next button must then be disabled, since there is no further stage.
            Assert.True(Play.RunUntil(() => Play.Logged("scene additive StaffRoll"), 30));
            Assert.True(Play.RunUntil(() => Play.Logged("scene unload StaffRoll"), 40));
            Assert.True(Play.RunUntil(() => Play.Find("Result/ButtonGroup") != null, 8));
            Assert.False(Play.Find("Next").GetComponent<Button>().enabled);
        }
    }
}
