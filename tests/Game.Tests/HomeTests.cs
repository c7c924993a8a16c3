/*
 * Checks the home screen and the scenes reached from it. It covers life hearts and the five-minute
 * refill clock, time spent away and the clock saved on pause, sound and floor-display settings,
 * data reset, credits, the once-a-day popup, reward videos, music that carries across scenes, and
 * the Play button. Each test seeds prefs through Play.Fresh, moves simulated time with Engine.Run,
 * clicks named buttons, and reads back saved ints, scene objects and logged lines. Several tests
 * load Home again directly through SceneManager to check what survives or changes on a later
 * visit.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Prefs = PreviewLabs.PlayerPrefs;

namespace Game.Tests
{
    public class HomeTests
    {
        /// <summary>
        /// -1 is the value when no Life key is saved, so a missing key fails every equality check
        /// against a real count.
        /// </summary>
        static int Life() { return Prefs.GetInt("Life", -1); }

        static string Hearts()
        {
            // One letter per Image under LifeObject, in the order GetComponentsInChildren returns
            // them: 'o' when the sprite name ends in emptyHeart, 'H' otherwise.
            return string.Concat(Play.Find("LifeObject").GetComponentsInChildren<Image>().Select(i => i.sprite.name.EndsWith("emptyHeart") ? "o" : "H"));
        }

        [Fact]
        public void HeartsShowLivesAndALifeComesBackEveryFiveMinutes()
        {
            Play.Fresh("Home", ("FirstPlay", 1), ("Life", 3));
            Engine.Run(1.1f);
            // Three lives show three full hearts of five. The LifeTime digits 459 read as 4:59,
            // one second into the five-minute wait.
            Assert.Equal("HHHoo", Hearts());
            Assert.Equal("459", Play.Digits("LifeTime"));
            // Each 300 seconds adds one life. At 5 lives the LifeTime object must be gone a second
            // later.
            Engine.Run(300);
            Assert.Equal(4, Life());
            Assert.Equal("HHHHo", Hearts());
            Engine.Run(300);
            Assert.Equal(5, Life());
            Engine.Run(1);
            Assert.Null(Play.Find("LifeTime"));
            // After more than five full minutes, a spent life takes five minutes to come back.
            Engine.Run(301);
            // Spending a life after the clock has stood idle must not return it at once: one
            // second later the count is still 4.
            Prefs.SetInt("Life", 4);
            Engine.Run(1);
            Assert.Equal(4, Life());
        }

        [Fact]
        public void TimeAwayAddsLivesAndPauseSavesTheClock()
        {
            var then = DateTime.Now.AddSeconds(-600);
            // The last save was 600 seconds ago with 300 seconds left on the timer. The first 300
            // seconds finish that timer and the next 300 seconds make a full round, so 1 life
            // becomes 3.
            Play.Fresh("Home", ("FirstPlay", 1), ("Life", 1), ("Timer", 300), ("Year", then.Year), ("Month", then.Month),
                       ("Day", then.Day), ("Hour", then.Hour), ("Minute", then.Minute), ("Second", then.Second));
            Engine.Run(0.1f);
            Assert.Equal(3, Life());
            Engine.Run(10);
            // After 10 more seconds, the pause broadcast must save the current time to within 5
            // seconds and a timer near 300 - 10 = 290.
            Engine.Broadcast("OnApplicationPause");
            Prefs.Reload();
            var saved = new DateTime(Prefs.GetInt("Year", 0), Prefs.GetInt("Month", 0), Prefs.GetInt("Day", 0), Prefs.GetInt("Hour", 0), Prefs.GetInt("Minute", 0), Prefs.GetInt("Second", 0));
            Assert.InRange((DateTime.Now - saved).TotalSeconds, 0, 5);
            Assert.InRange(Prefs.GetInt("Timer", -1), 285, 295);
        }

        [Fact]
        public void SoundSwitchesSaveAndPickTheMixerSnapshot()
        {
            Play.Fresh("Home", ("FirstPlay", 1));
            Engine.Run(0.1f);
            Engine.Click("ConfigButton");
            // The private mixer field of the BGM button is read through reflection to see which
            // snapshot is active.
            var mixer = (UnityEngine.Audio.AudioMixer)typeof(BGMOnOffButton).GetField("audioManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Play.Find("BGMOnOffButton").GetComponent<BGMOnOffButton>());
            // BGM off saves 0, picks BGMoff and swaps the icon. Turning SE off as well picks
            // Stopped. Turning BGM back on with SE still off picks SEoff.
            Engine.Click("BGMOnOffButton");
            Assert.Equal(0, Prefs.GetInt("BGM", -1));
            Assert.Equal("BGMoff", mixer.current.name);
            Assert.NotNull(Play.Find("BGMOff"));
            Assert.Null(Play.Find("BGMOn"));
            Engine.Click("SEOnOffButton");
            Assert.Equal(0, Prefs.GetInt("SE", -1));
            Assert.Equal("Stopped", mixer.current.name);
            Engine.Click("BGMOnOffButton");
            Assert.Equal("SEoff", mixer.current.name);
            Assert.NotNull(Play.Find("BGMOn"));
        }

        [Fact]
        public void GaugeOrFlashingSavesTheChoiceForTheFloors()
        {
            Play.Fresh("Home", ("FirstPlay", 1));
            Engine.Run(0.1f);
            Engine.Click("ConfigButton");
            Engine.Run(0.1f);
            // Gauge mode saves GorF as 0 and sets Tap.Gaugeflag; flashing saves 1 and clears it.
            // The image for the option not chosen is given the Grey material.
            Engine.Click("GaugeButton");
            Assert.Equal(0, Prefs.GetInt("GorF", -1));
            Assert.True(Tap.Gaugeflag);
            Assert.Equal("Material/Grey", Play.Find("Floor").GetComponent<Image>().material.name);
            Engine.Click("FlashingButton");
            Assert.Equal(1, Prefs.GetInt("GorF", -1));
            Assert.False(Tap.Gaugeflag);
            Assert.Equal("Material/Grey", Play.Find("FloorHP").GetComponent<Image>().material.name);
        }

        [Fact]
        public void ResetDeletesSavedDataAndTheNextTitleTapIsAFirstLaunch()
        {
            Play.Fresh("Home", ("FirstPlay", 1), ("Life", 2), ("Stage001", 7));
            Engine.Run(0.1f);
            Engine.Click("ConfigButton");
            // Reset must send the game to Title with its data erased. The next tap is then a first
            // launch: Tutorial, 5 lives, and the Stage001 star pref back at 0.
            Engine.Click("GameResetButton");
            Engine.Run(0.1f);
            Assert.True(Play.Logged("scene load Title"));
            Engine.Tap(0, 0);
            Engine.Run(0.1f);
            Assert.True(Play.Logged("scene load Tutorial"));
            Prefs.Reload();
            Assert.Equal(5, Life());
            Assert.Equal(0, Prefs.GetInt("Stage001", 0));
        }

        [Fact]
        public void CreditsScrollFasterWhilePressedThenReturnHomeUnmuted()
        {
            Play.Fresh("Home", ("FirstPlay", 1), ("Life", 5));
            Engine.Run(0.1f);
            Engine.Click("ConfigButton");
            Engine.Click("CreditButton");
            Engine.Run(0.5f);
            Assert.True(Play.Logged("scene load StaffRoll"));
            // The credits mute the persistent AudioManager source.
            Assert.True(GameObject.FindWithTag("AudioManager").GetComponent<AudioSource>().mute);
            var roll = Play.Find("StaffRoll").GetComponent<ScrollRect>();
            float before = roll.verticalNormalizedPosition;
            // A single tap must move the scroll position down by more than 0.009 at once.
            Engine.Tap(0, 0);
            Assert.True(before - roll.verticalNormalizedPosition > 0.009f);
            // After 40 seconds the last scene line must be the Home load, and the music must be
            // unmuted again.
            Engine.Run(40);
            Assert.Equal("scene load Home", Engine.Lines.Last(l => l.StartsWith("scene")));
            Assert.False(GameObject.FindWithTag("AudioManager").GetComponent<AudioSource>().mute);
        }

        [Fact]
        public void ReviewPopupOnTheSecondVisitOfADay()
        {
            Play.Fresh("Home", ("FirstPlay", 1));
            Engine.Run(0.1f);
            // No popup on the first visit. Going into a stage and loading Home again brings it up,
            // No closes it, and a third visit must not show it again.
            Assert.Null(Play.Find("ReviewPopup"));
            Engine.Click("PlayButton");
            Engine.Run(1.1f);
            UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
            Engine.Run(0.1f);
            Assert.NotNull(Play.Find("ReviewPopup"));
            Engine.Click("NoButton");
            Assert.Null(Play.Find("ReviewPopup"));
            UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
            Engine.Run(0.1f);
            Assert.Null(Play.Find("ReviewPopup"));

            // With ReviewCheck already set to today's day, a single reload of Home shows the
            // popup. Ok then saves the flag as 1 and logs the url line.
            Play.Fresh("Home", ("FirstPlay", 1), ("ReviewCheck", DateTime.Now.Day));
            Engine.Run(0.1f);
            UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
            Engine.Run(0.1f);
            Engine.Click("OkButton");
            Assert.Equal(1, Prefs.GetInt("Reviewed", -1));
            Assert.True(Play.Logged("url market://details?id=YOUR_APP_ID"));
        }

        [Fact]
        public void RewardVideoAddsLivesUpToFiveAndTheMusicComesBack()
        {
            Play.Fresh("Home", ("FirstPlay", 1), ("Life", 1));
            Engine.Run(0.1f);
            // Each video adds 3 lives: 1 becomes 4. The second video is capped at 5 instead of
            // reaching 7, and the music must not be left muted.
            Engine.Click("AdVideoButton");
            Engine.Run(0.1f);
            Assert.True(Play.Logged("ad reward video"));
            Assert.Equal(4, Life());
            Assert.False(GameObject.FindWithTag("AudioManager").GetComponent<AudioSource>().mute);
            Engine.Click("AdVideoButton");
            Engine.Run(0.1f);
            Assert.Equal(5, Life());
            Engine.Click("AdFinishButton");
            Assert.Null(Play.Find("AdVideo"));
        }

        [Fact]
        public void MusicPlaysItsIntroThenLoopsAcrossScenes()
        {
            Play.Fresh("Home", ("FirstPlay", 1));
            Engine.Run(0.1f);
            var music = GameObject.FindWithTag("AudioManager").GetComponent<AudioSource>();
            // On arrival the intro is a single one-shot, with nothing yet playing on the looped
            // clip. After 4.1 seconds bgm_home_loop plays in a loop.
            Assert.Equal(1, music.oneShots);
            Assert.False(music.isPlaying);
            Engine.Run(4.1f);
            Assert.Equal("bgm_home_loop", music.clip.name);
            Assert.True(music.isPlaying && music.loop);
            Engine.Click("CollectionButton");
            Engine.Run(1.1f);
            UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
            Engine.Run(0.1f);
            // After a trip to Collection and back, the same AudioSource must still be playing, and
            // exactly one AudioManager-tagged object may exist.
            Assert.Same(music, GameObject.FindWithTag("AudioManager").GetComponent<AudioSource>());
            Assert.True(music.isPlaying);
            Assert.Single(GameObject.FindGameObjectsWithTag("AudioManager"));
        }

        [Fact]
        public void PlayLoadsTheStageOfTheCurrentFile()
        {
            Play.Fresh("Home", ("FirstPlay", 1), ("Life", 5));
            // FileName is set before Play is pressed, and after 2.3 seconds the Ready panel must
            // show 004.
            StageGenerate.FileName = "Stage004";
            Engine.Click("PlayButton");
            Engine.Run(2.3f);
            Assert.True(Play.Logged("scene load Stage"));
            Assert.Equal("004", Play.Digits("Ready/Stage"));
        }
    }
}
