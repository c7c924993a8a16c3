/*
 * Checks normal stage play: the intro and the running clock, floors held by taps in flashing or
 * gauge mode, pickups with their combo and the stars saved for a clear, turning at walls, the
 * result buttons that spend a life, and completing a group. Tests start a stage through Play, tap
 * at world positions or click named buttons, and read digits, floors, saved prefs and log lines.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Prefs = PreviewLabs.PlayerPrefs;

namespace Game.Tests
{
    public class StageTests
    {
        static Floor FloorAt(int x, int y)
        {
            // Indexes the floorTable of the non-scrolling stage object by column and row.
            return Engine.FindAny("Stage_of_non_scroll(Clone)").GetComponent<Stage>().floorTable[x, y];
        }

        [Fact]
        public void IntroShowsStageNumberAndTargetThenTheClockRuns()
        {
            Play.Fresh("Stage");
            StageGenerate.FileName = "Stage001";
            Engine.Run(1.2f);
            // The Ready panel shows the stage number and a target of 00300. After a tap the hint
            // text appears with time scale 0, and the clock stays at 090 until the first floor
            // tap; 3.2 seconds later it reads 088.
            Assert.Equal("001", Play.Digits("Ready/Stage"));
            Assert.Equal("00300", Play.Digits("MaxScore/Score"));
            Engine.Tap(0, 0);
            Engine.Run(2.5f);
            Assert.False(Play.Find("Ready") != null);
            Assert.Contains("Tap a floor", Play.Find("MessageText").GetComponent<Text>().text);
            Assert.Equal(0, Time.timeScale);
            Engine.Run(2);
            Assert.Equal("090", Play.Digits("Time"));
            Engine.Tap(0, 0);
            Engine.Run(3.2f);
            Assert.Equal("088", Play.Digits("Time"));
            Play.NoErrors();
        }

        [Fact]
        public void TapHoldsAMissingFloorForTheFileTimeThenItLapses()
        {
            Play.StartStage("Stage001");
            var floor = FloorAt(2, 1);
            Assert.False(floor.IsBeing);
            // A tap at y -4.5 leaves floor (2,1) alone, and a tap at y 0.9 makes it present with
            // its collider on. It flashes by 2.5 seconds and is gone by 3.5.
            Engine.Tap(0, -4.5f);
            Assert.False(floor.IsBeing);
            Engine.Tap(0, 0.9f);
            Assert.True(floor.IsBeing);
            Assert.True(floor.GetComponent<BoxCollider2D>().enabled);
            Engine.Run(2.5f);
            Assert.True(floor.IsFlashing);
            Engine.Run(1);
            Assert.False(floor.IsBeing);
        }

        [Fact]
        public void GaugeModeShowsTheFloorGaugeInsteadOfFlashing()
        {
            try
            {
                Play.StartStage("Stage001");
                // Set after StartStage. The finally clears the flag even if an assertion throws.
                Tap.Gaugeflag = true;
                Engine.Tap(0, 0.9f);
                // In gauge mode a floorHP object shows instead of flashing. Floor and gauge are
                // both gone by 3.2 seconds.
                Assert.NotNull(GameObject.FindWithTag("floorHP"));
                Engine.Run(2.5f);
                Assert.False(FloorAt(2, 1).IsFlashing);
                Engine.Run(0.7f);
                Assert.False(FloorAt(2, 1).IsBeing);
                Assert.Null(GameObject.FindWithTag("floorHP"));
            }
            finally { Tap.Gaugeflag = false; }
        }

        [Fact]
        public void MappyPicksUpBothItemsWithTheComboAndClearsWithThreeStars()
        {
            Play.StartStage("Stage001", ("Life", 5));
            var mappy = GameObject.FindWithTag("Mappy");
            Assert.True(mappy.GetComponent<SpriteRenderer>().enabled);
            // The first item gives 100 and the second 200, for 00300 in total.
            Play.RunUntil(() => Play.Digits("Canvas/Score") != "00000", 30);
            Assert.Equal("00100", Play.Digits("Canvas/Score"));
            Play.RunUntil(() => Play.Digits("Canvas/Score") != "00100", 30);
            Assert.Equal("00300", Play.Digits("Canvas/Score"));
            Play.PlayToResult();
            Prefs.Reload();
            // Three stars on a first clear save 7.
            Assert.Equal(7, Prefs.GetInt("Stage001", 0));
            Assert.True(Play.Find("ClearConditions/1/NEW") != null);
            Assert.True(Play.Find("Result/MaxScore") != null);
            Assert.True(Play.Find("contents/GET") != null);
            Play.NoErrors();
        }

        [Fact]
        public void EarlierStarsStayAndOnlyNewOnesAreMarkedNew()
        {
            // Starting from 1 and clearing to 7 marks only stars 2 and 3 as new, which fits star 1
            // being the 1 already held.
            Play.StartStage("Stage001", ("Life", 5), ("Stage001", 1));
            Play.PlayToResult();
            Prefs.Reload();
            Assert.Equal(7, Prefs.GetInt("Stage001", 0));
            Assert.Null(Play.Find("ClearConditions/1/NEW"));
            Assert.NotNull(Play.Find("ClearConditions/2/NEW"));
            Assert.NotNull(Play.Find("ClearConditions/3/NEW"));
        }

        [Fact]
        public void MappyTurnsAtAWall()
        {
            Play.StartStage("Stage002");
            var mappy = GameObject.FindWithTag("Mappy").transform;
            float startX = mappy.position.x;
            Play.RunUntil(() => mappy.localScale.x < 0, 4);
            Assert.True(mappy.localScale.x < 0);
            // Mappy must turn before reaching x -1.8 and, a second later, be back past its
            // starting x.
            Assert.True(mappy.position.x > -1.8f && mappy.position.x < startX);
            Engine.Run(1);
            Assert.True(mappy.position.x > startX);
        }

        [Fact]
        public void ResultButtonsSpendALifeAndLoadTheNextOrSameStageOrGoHome()
        {
            Play.StartStage("Stage001", ("Life", 5));
            Play.PlayToResult();
            Assert.True(Engine.Click("Next"));
            // A double click on Next spends one life (5 becomes 4) and moves FileName to Stage002.
            // Likewise Retry on Stage003 takes 2 to 1 and keeps the same file.
            Engine.Click("Next");
            Engine.Run(1);
            Prefs.Reload();
            Assert.Equal(4, Prefs.GetInt("Life", -1));
            Assert.Equal("Stage002", StageGenerate.FileName);
            Assert.True(Play.Logged("scene load Stage"));
            Engine.Run(1.2f);
            Assert.Equal("002", Play.Digits("Ready/Stage"));

            Play.StartStage("Stage003", ("Life", 2));
            Play.PlayToResult();
            Engine.Click("Retry");
            Engine.Click("Retry");
            Engine.Run(1);
            Prefs.Reload();
            Assert.Equal(1, Prefs.GetInt("Life", -1));
            Assert.Equal("Stage003", StageGenerate.FileName);
            Assert.True(Play.Logged("scene load Stage"));

            // With no Life saved, Next and Retry show Error and load no stage, and Back goes Home.
            Play.StartStage("Stage001");
            Play.PlayToResult();
            Engine.Lines.Clear();
            Engine.Click("Next");
            Engine.Click("Retry");
            Engine.Run(1);
            Assert.True(Play.Find("Error") != null);
            Assert.False(Play.Logged("scene load Stage"));
            Engine.Click("Back");
            Engine.Run(0.1f);
            Assert.True(Play.Logged("scene load Home"));
        }

        [Fact]
        public void ThreeStarsCompletingAGroupOfferTheCompleteButton()
        {
            // Range(2, 14) seeds Stage002 through Stage015 with 7, so three stars on Stage001
            // complete that group. The button shows, CollectionNumber is 1, and clicking it loads
            // ShowPanel.
            var prefs = Enumerable.Range(2, 14).Select(n => ("Stage" + n.ToString("000"), 7)).ToArray();
            Play.StartStage("Stage001", prefs);
            Play.PlayToResult();
            Engine.Run(1);
            Assert.True(Play.Find("CompleteButton") != null);
            Assert.Equal(1, CollectionPanel.CollectionNumber);
            Engine.Click("CompleteButton");
            Engine.Run(0.1f);
            Assert.True(Play.Logged("scene load ShowPanel"));
        }
    }
}
