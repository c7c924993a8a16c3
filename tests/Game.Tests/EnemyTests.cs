/*
 * Drives stages with the shared Play and Engine helpers to check what happens when the player
 * character meets enemies, continues after a death, opens doors, fires beams, finds hidden items,
 * scrolls, runs out of time and pauses. Each test starts a fresh stage through Play.StartStage and
 * advances simulated time, either with Engine.Run or by polling with Play.RunUntil in
 * tenth-of-a-second steps. It then asserts on scene objects, static game fields, saved prefs or
 * lines the engine logged. Prefs.Reload comes before every read of a saved int, so the test sees
 * what the game flushed to its data folder.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Prefs = PreviewLabs.PlayerPrefs;

namespace Game.Tests
{
    public class EnemyTests
    {
        /// <summary>
        /// Shared poll condition: true as soon as any object named ContinueButton exists in the
        /// scene.
        /// </summary>
        static bool ContinueShown() { return Play.Find("ContinueButton") != null; }

        /// <summary>
        /// FindObjectsOfTypeAll also returns inactive objects, so the filter keeps only doors
        /// active in the hierarchy whose y lies within 0.5 of the given height. Single throws on
        /// zero or several matches, so a layout with no door or two doors at that height fails the
        /// test at this call.
        /// </summary>
        static Door DoorAt(float y)
        {
            return Resources.FindObjectsOfTypeAll(typeof(Door)).Cast<Door>()
                            .Single(d => d.gameObject.activeInHierarchy && System.Math.Abs(d.transform.position.y - y) < 0.5f);
        }

        [Fact]
        public void EnemyTouchKillsMappyAndShowsTheContinueGauge()
        {
            // No tap is ever made here, so the character is left to walk into an enemy on its own
            // within 20 seconds.
            Play.StartStage("Stage013", ("Life", 5));
            var mappy = GameObject.FindWithTag("Mappy");
            Assert.True(Play.RunUntil(() => !GameController.isAlive_, 20));
            Engine.Run(1.5f);
            // 1.5 seconds after death, the character's first child object is expected to be
            // switched off.
            Assert.False(mappy.transform.GetChild(0).gameObject.activeSelf);
            Assert.True(Play.RunUntil(ContinueShown, 3));
            var gauge = Play.Find("ContinueGauge").GetComponent<Image>();
            // The fill is read 4 seconds after the button appears and must lie between 0.4 and
            // 0.6, which pins the gauge's drain speed to that window.
            Engine.Run(4);
            Assert.InRange(gauge.fillAmount, 0.4f, 0.6f);
            Play.NoErrors();
        }

        [Fact]
        public void GaugeRunOutOrSkipShowsTheResultWithoutAStar()
        {
            Play.StartStage("Stage013", ("Life", 5));
            // First pass: nothing is touched, so the gauge runs out and the result must follow
            // within 15 seconds. The stage's star pref is never written, so it reads as its
            // default 0.
            Assert.True(Play.RunUntil(ContinueShown, 25));
            Assert.True(Play.RunUntil(() => Play.Find("Result/ButtonGroup") != null, 15));
            Assert.Equal(0, Prefs.GetInt("Stage013", 0));

            Play.StartStage("Stage013", ("Life", 5));
            Assert.True(Play.RunUntil(ContinueShown, 25));
            // Second pass: the skip is clicked half a second into the gauge, and the Next button's
            // sprite must end in NEXT_off.
            Engine.Run(0.5f);
            Engine.Click("ContinueSkipButton");
            Assert.True(Play.RunUntil(() => Play.Find("Result/ButtonGroup") != null, 8));
            Assert.EndsWith("NEXT_off", Play.Find("Next").GetComponent<Image>().sprite.name);
        }

        [Fact]
        public void ContinueSpendsALifeAndKeepsTakenItemsAndOpenedDoors()
        {
            Play.StartStage("Stage013", ("Life", 5));
            Assert.True(Play.RunUntil(ContinueShown, 25));
            // One item taken and the door at height 1.6 open before the continue; both must still
            // hold after the stage reloads.
            Assert.Equal(1, GameController.itemCount);
            Assert.Equal(Door.State.Open, DoorAt(1.6f).presentState);
            // Clearing the log makes the Logged check below match only a scene load caused by this
            // continue.
            Engine.Lines.Clear();
            Engine.Click("ContinueButton");
            // The second click checks that a double press spends one life, not two: 5 must become
            // 4.
            Engine.Click("ContinueButton");
            Assert.True(Play.RunUntil(() => Play.Logged("scene load Stage"), 3));
            Prefs.Reload();
            Assert.Equal(4, Prefs.GetInt("Life", -1));
            // 1.2 seconds lets the reloaded stage rebuild its items and doors before they are
            // checked.
            Engine.Run(1.2f);
            Assert.Equal(1, GameController.itemCount);
            Assert.Equal(Door.State.Open, DoorAt(1.6f).presentState);
        }

        [Fact]
        public void ContinueWithoutLivesOffersTheRewardVideo()
        {
            // Zero saved lives: pressing continue must bring up SorryButton instead of reloading.
            // Pressing that button logs the reward video, and the life count is saved as 3.
            Play.StartStage("Stage013", ("Life", 0));
            Assert.True(Play.RunUntil(ContinueShown, 25));
            Engine.Click("ContinueButton");
            Assert.True(Play.Find("SorryButton") != null);
            Engine.Click("SorryButton");
            Engine.Run(0.1f);
            Assert.True(Play.Logged("ad reward video"));
            Prefs.Reload();
            Assert.Equal(3, Prefs.GetInt("Life", -1));
        }

        [Fact]
        public void MappyOpensAndClosesADoorAndADoorKnocksACatDown()
        {
            Play.StartStage("Stage006");
            var door = DoorAt(1.6f);
            var cat = GameObject.FindWithTag("Mewkies").GetComponent<Character>();
            Assert.Equal(Door.State.Close, door.presentState);
            string doors = "", cats = "";
            // 60 steps of 0.1 seconds cover 6 seconds. A state name is appended only when the
            // string does not already end with it, so repeated frames collapse and the strings
            // record transitions, such as Close then Open then Close.
            for (int i = 0; i < 60; i++)
            {
                Engine.Run(0.1f);
                if (!doors.EndsWith(door.presentState.ToString())) doors += door.presentState;
                if (!cats.EndsWith(cat.presentState.GetStateName())) cats += cat.presentState.GetStateName();
            }
            Assert.StartsWith("CloseOpenClose", doors);
            Assert.Contains("WalkLyingWalk", cats);
        }

        [Fact]
        public void PowerDoorBeamDestroysACatForTwoHundredAndItStaysGone()
        {
            Play.StartStage("Stage007", ("Life", 5));
            // The beam must appear, log 200 and raise the score to 00200, leaving exactly one
            // Mewkies-tagged object. After continuing and reloading, there must still be exactly
            // one, so the destroyed cat does not come back.
            Assert.True(Play.RunUntil(() => GameObject.FindWithTag("Beam") != null, 5));
            Assert.True(Play.RunUntil(() => Play.Logged("200"), 5));
            Assert.NotNull(GameObject.FindWithTag("DestroyScore"));
            Assert.Equal("00200", Play.Digits("Canvas/Score"));
            Assert.Single(GameObject.FindGameObjectsWithTag("Mewkies"));
            Assert.True(Play.RunUntil(ContinueShown, 25));
            Engine.Click("ContinueButton");
            Assert.True(Play.RunUntil(() => Play.Logged("scene load Stage"), 3));
            Engine.Run(1.2f);
            Assert.Single(GameObject.FindGameObjectsWithTag("Mewkies"));

            // A second beam a step ahead of the first collects the same cat and destroys it
            // first: the first beam then scores once more and goes away.
            Play.StartStage("Stage007", ("Life", 5));
            Assert.True(Play.RunUntil(() => GameObject.FindWithTag("Beam") != null, 5));
            // Half a second after the first beam appears, a second one is spawned offset by
            // -Beam.Speed on x, with the same scale so it faces the same way. isRadiationing is
            // set so it is already firing.
            Engine.Run(0.5f);
            var first = GameObject.FindWithTag("Beam").transform;
            var second = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Beam"), first.position + new Vector3(-Beam.Speed, 0, 0), Quaternion.identity);
            second.transform.localScale = first.localScale;
            second.GetComponent<Beam>().isRadiationing = true;
            Assert.True(Play.RunUntil(() => GameObject.FindWithTag("Beam") == null, 5));
            // Two awards of 200 give 00400 once no Beam-tagged object is left.
            Assert.Equal("00400", Play.Digits("Canvas/Score"));
            Play.NoErrors();
        }

        [Fact]
        public void NyamcoHidesInAnItemAndIsFoundForAThousand()
        {
            Play.StartStage("Stage008");
            var nyamco = GameObject.FindWithTag("Nyamco").GetComponent<Character>();
            // The Nyamco-tagged character must enter Hide, and the items must then run out. A
            // score of 01300 is the 1000 bonus plus 300 from the rest, and the nyamco1000 object
            // shows the bonus.
            Assert.True(Play.RunUntil(() => nyamco.presentState.GetStateName() == "Hide", 5));
            Assert.True(Play.RunUntil(() => GameController.itemCount == 0, 5));
            Assert.Equal("01300", Play.Digits("Canvas/Score"));
            Assert.NotNull(GameObject.FindWithTag("nyamco1000"));
        }

        [Fact]
        public void ScrollingStageMovesTheCameraAndStopsAtTheLastStage()
        {
            Play.StartStage("Stage009");
            var camera = Camera.main.transform;
            // The camera must pass x 4.7 and then 9.5. After all items are taken it must rest at
            // 9.6 to three decimals, so it stops at the last screen instead of running on.
            Assert.True(Play.RunUntil(() => camera.position.x > 4.7f, 5));
            Assert.True(Play.RunUntil(() => camera.position.x > 9.5f, 8));
            Assert.True(Play.RunUntil(() => GameController.itemCount == 0, 8));
            Assert.Equal(9.6f, camera.position.x, 3);
        }

        [Fact]
        public void HurryAtThirtySecondsThenTimeUpDropsGosenzo()
        {
            Play.StartStage("Stage011");
            // Hurry must appear within 4 seconds with time scale 0, so play is frozen while it
            // shows. After it goes, the controller's AudioSource must be playing bgm_hurry.
            Assert.True(Play.RunUntil(() => Play.Find("Hurry") != null, 4));
            Assert.Equal(0, Time.timeScale);
            Assert.True(Play.RunUntil(() => Play.Find("Hurry") == null, 3));
            var bgm = GameObject.FindWithTag("GameController").GetComponent<AudioSource>();
            Assert.Equal("bgm_hurry", bgm.clip.name);
            Assert.True(bgm.isPlaying);
            // Time running out must spawn a Gosenzo clone within 32 seconds. The continue panel
            // that follows must carry the TimeUp child.
            Assert.True(Play.RunUntil(() => Engine.Find("Gosenzo(Clone)") != null, 32));
            Assert.True(Play.RunUntil(ContinueShown, 5));
            Assert.True(Play.Find("Continue/TimeUp") != null);
        }

        [Fact]
        public void PauseFreezesPlayAndTapsUntilResumeAndQuitGoesHome()
        {
            Play.StartStage("Stage001");
            // Pausing sets time scale to 0 and turns off Tap.tapAvail, so a full second of
            // Engine.Run must leave the character's x unchanged.
            Engine.Click("PauseButton");
            Assert.Equal(0, Time.timeScale);
            Assert.False(Tap.tapAvail);
            var mappy = GameObject.FindWithTag("Mappy").transform;
            var before = mappy.position;
            Engine.Run(1);
            Assert.Equal(before.x, mappy.position.x);
            // Resume restores both, and half a second later the character must have moved.
            Engine.Click("ResumeButton");
            Assert.Equal(1, Time.timeScale);
            Assert.True(Tap.tapAvail);
            Engine.Run(0.5f);
            Assert.NotEqual(before.x, mappy.position.x);
            Engine.Click("PauseButton");
            // Quitting from the pause menu loads Home and must also restore time scale 1 and taps,
            // or the next scene would start frozen.
            Engine.Click("QuitButton");
            Engine.Run(0.1f);
            Assert.True(Play.Logged("scene load Home"));
            Assert.Equal(1, Time.timeScale);
            Assert.True(Tap.tapAvail);
        }
    }
}
