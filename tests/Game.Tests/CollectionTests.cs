/*
 * Checks the collection screen through the stub engine. Each test starts a fresh CollectionRoot
 * scene with stored pairs through Play.Fresh, advances time with Engine.Run and presses buttons by
 * name with Engine.Click. It then reads images, texts, the snap index and logged lines.
 * FirstGroupDone gives Stage001 to Stage015 the value 7 and Stage016 the value 3, and the
 * assertions treat this as fifteen earned panels in the first group and none in the next.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class CollectionTests
    {
        static readonly (string, int)[] FirstGroupDone =
            Enumerable.Range(1, 15).Select(n => ("Stage" + n.ToString("000"), 7)).Append(("Stage016", 3)).ToArray();

        static int Shown(string group)
        {
            // Skip(1) drops the group object's own Image, which the child search lists first, so
            // only panel images are counted, and only the enabled ones.
            return Play.Find(group).GetComponentsInChildren<Image>().Skip(1).Count(i => i.enabled);
        }

        [Fact]
        public void GroupsShowOnlyThePanelsOfThreeStarStages()
        {
            Play.Fresh("CollectionRoot", FirstGroupDone.Append(("Stage020", 7)).ToArray());
            Engine.Run(0.1f);
            Assert.Equal(15, Shown("GalaxianButton"));
            Assert.Equal(1, Shown("PacmanButton"));
            // Stage020 is the fifth stage of the group that starts at Stage016, so its panel is
            // image 5 once the button's own image at index 0 is counted.
            Assert.True(Play.Find("PacmanButton").GetComponentsInChildren<Image>()[5].enabled);
            Assert.Equal(0, Shown("ZebiusButton"));
        }

        [Fact]
        public void LeftAndRightStepThePageAndHideAtTheEnds()
        {
            Play.Fresh("CollectionRoot");
            Engine.Run(0.1f);
            Assert.False(Play.Find("LeftButton").GetComponent<Button>().enabled);
            Engine.Click("RightButton");
            Engine.Run(0.1f);
            Assert.Equal(1, ScrollRectSnap.hIndex);
            Assert.Equal("Page/page_on", Play.Find("PageIndicator/Page1").GetComponent<Image>().sprite.name);
            Assert.Equal("Page/page_off", Play.Find("PageIndicator/Page0").GetComponent<Image>().sprite.name);
            Assert.True(Play.Find("LeftButton").GetComponent<Button>().enabled);
            Engine.Click("RightButton");
            Engine.Click("RightButton");
            Engine.Run(0.1f);
            // After three steps the carousel sits on its last page, index 3, scrolled fully right,
            // and a further Right click reports false.
            Assert.Equal(3, ScrollRectSnap.hIndex);
            Assert.Equal(1, Play.Find("Carousel").GetComponent<ScrollRect>().horizontalNormalizedPosition, 3);
            Assert.False(Engine.Click("RightButton"));
            Engine.Click("LeftButton");
            // No Run is needed here, because a Left click changes the index at once.
            Assert.Equal(2, ScrollRectSnap.hIndex);
        }

        [Fact]
        public void APanelOpensItsGroupWithDigitsTitleAndStory()
        {
            Play.Fresh("CollectionRoot", FirstGroupDone);
            Engine.Run(0.1f);
            Engine.Click("PacmanButton");
            Engine.Run(0.2f);
            Assert.True(Play.Logged("scene load ShowPanel"));
            // Stage016 holds 3, so no panel of this group is earned and the title shows only the
            // placeholder marks.
            Assert.Equal("？？？", Play.Find("WorkTitle").GetComponent<Text>().text);
            Assert.False(Play.Find("CollectionPanel/Panel0").GetComponent<Image>().enabled);
            Assert.Equal("016", Play.Digits("CollectionPanel/Panel0"));

            Play.Fresh("CollectionRoot", FirstGroupDone);
            Engine.Run(0.1f);
            Engine.Click("GalaxianButton");
            Engine.Run(0.2f);
            Assert.True(Play.Find("CollectionPanel/Panel14").GetComponent<Image>().enabled);
            Assert.Equal("ギャラクシアン", Play.Find("WorkTitle").GetComponent<Text>().text);
            Assert.Contains("How the team made Galaxian", Play.Find("SecretStory").GetComponent<Text>().text);
        }

        [Fact]
        public void ShareSavesTheScreenshotAndNamesACompleteGroup()
        {
            Play.Fresh("CollectionRoot", FirstGroupDone);
            Engine.Run(0.1f);
            Engine.Click("GalaxianButton");
            Engine.Run(0.2f);
            Engine.Click("SNSPosting");
            Engine.Run(0.1f);
            var line = Engine.Lines.Single(l => l.StartsWith("share "));
            Assert.StartsWith("share ギャラクシアンの開発秘話 解禁！", line);
            // The shared image is expected in persistentDataPath, which is where the stub's
            // CaptureScreenshot writes.
            Assert.True(System.IO.File.Exists(Application.persistentDataPath + "/image.png"));
        }

        [Fact]
        public void BackReturnsToTheSceneBefore()
        {
            Play.Fresh("CollectionRoot");
            Engine.Click("ZebiusButton");
            Engine.Run(0.1f);
            Engine.Click("BackButton");
            Engine.Run(1.1f);
            // Back from the group view returns to the collection, and Back from there goes home.
            Assert.Equal("scene load CollectionRoot", Engine.Lines.Last(l => l.StartsWith("scene")));
            Engine.Click("BackButton");
            Engine.Run(1.1f);
            Assert.Equal("scene load Home", Engine.Lines.Last(l => l.StartsWith("scene")));
        }
    }
}
