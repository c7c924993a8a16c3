/*
 * Checks the splash, title and story scenes, each started on a fresh data folder with seeded
 * prefs. It covers logo fade timing and tap skipping, first-launch versus later routing with the
 * saved life count, the idle jump to the story, and how saved sound switches pick the title's
 * mixer snapshot. Results are read from scene images, saved prefs and the engine's logged scene
 * loads.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Prefs = PreviewLabs.PlayerPrefs;

namespace Game.Tests
{
    public class FrontTests
    {
        [Fact]
        public void SplashFadesBothLogosThenLoadsTitle()
        {
            Play.Fresh("Splash");
            // At 1.6 seconds the fade image is fully opaque and the second logo is partly visible.
            // Title must load somewhere between 1.6 and 3.6 seconds.
            Engine.Run(1.6f);
            Assert.True(Play.Find("FadeImage").GetComponent<Image>().color.a >= 1);
            Assert.True(Play.Find("JalvarexLogo").GetComponent<Image>().color.a > 0);
            Assert.False(Play.Logged("scene load Title"));
            Engine.Run(2.0f);
            Assert.True(Play.Logged("scene load Title"));
            Play.NoErrors();
        }

        [Fact]
        public void TapSkipsEachLogo()
        {
            Play.Fresh("Splash");
            Engine.Run(0.6f);
            // One tap at 0.6 seconds and another 0.7 seconds later bring the Title load to within
            // 1.6 seconds in total.
            Engine.Tap(0, 0);
            Engine.Run(0.7f);
            Engine.Tap(0, 0);
            Engine.Run(0.3f);
            Assert.True(Play.Logged("scene load Title"));
        }

        [Fact]
        public void FirstLaunchTapSavesFiveLivesAndStartsTutorial()
        {
            // No FirstPlay key is saved, so a title tap counts as a first launch: the Tutorial
            // loads and 5 lives are saved.
            Play.Fresh("Title");
            Engine.Tap(0, 0);
            Engine.Run(0.1f);
            Assert.True(Play.Logged("scene load Tutorial"));
            Prefs.Reload();
            Assert.Equal(5, Prefs.GetInt("Life", -1));
        }

        [Fact]
        public void LaterLaunchGoesHomeAndClampsLifeAtZero()
        {
            // A saved life count of -3 must be written back as 0.
            Play.Fresh("Title", ("FirstPlay", 1), ("Life", -3));
            Engine.Tap(0, 0);
            Engine.Run(0.1f);
            Assert.True(Play.Logged("scene load Home"));
            Prefs.Reload();
            Assert.Equal(0, Prefs.GetInt("Life", -1));
        }

        [Fact]
        public void IdleTitleShowsStoryWhoseBackButtonReturns()
        {
            Play.Fresh("Title", ("FirstPlay", 1));
            // 10.1 seconds with no input opens Story. Index Count - 2 requires exactly one more
            // line logged after Title's load once Back has been pressed.
            Engine.Run(10.1f);
            Assert.True(Play.Logged("scene load Story"));
            Assert.True(Engine.Click("BackButton"));
            Engine.Run(1.1f);
            Assert.Equal("scene load Title", Engine.Lines[Engine.Lines.Count - 2]);
        }

        [Theory]
        [InlineData(1, 1, "Playing")]
        [InlineData(0, 0, "Stopped")]
        public void TitleAppliesSavedSoundSnapshotAndBanner(int bgm, int se, string snapshot)
        {
            Play.Fresh("Title", ("BGM", bgm), ("SE", se));
            Engine.Run(0.1f);
            var title = Play.Find("Title").GetComponent<Title>();
            // audioManager is a private field, so reflection reads it. Saved BGM and SE both at 1
            // pick the Playing snapshot, and both at 0 pick Stopped.
            var mixer = (UnityEngine.Audio.AudioMixer)typeof(Title).GetField("audioManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(title);
            Assert.Equal(snapshot, mixer.current.name);
            Assert.True(Play.Logged("ad banner 0"));
        }
    }
}
