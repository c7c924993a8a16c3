using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    /// <summary>The collection scenes: CollectionRoot (seven groups on a carousel) and ShowPanel (one group).</summary>
    public static class CollectionScene
    {
        static readonly string[] groups = { "Galaxian", "Pacman", "Zebius", "Mappy", "Gyaraga", "Digdag", "dolaga" };

        public static void Register()
        {
            Engine.RegisterScene("CollectionRoot", Root);
            Engine.RegisterScene("ShowPanel", ShowPanel);
        }

        static GameObject Back(Transform parent, string scene)
        {
            var back = Go("BackButton", parent);
            back.Audio("se_back");
            var button = back.Add<OneBackButton>();
            button.SceneName = scene;
            Button(back, button, "OnClick");
            return back;
        }

        static void Root()
        {
            MainCamera();
            var canvas = Go("Canvas").transform;
            var carousel = Go("Carousel", canvas);
            carousel.Add<ScrollRect>();
            carousel.Add<ScrollRectSnap>();
            foreach (var group in groups)
            {
                var panelButton = Go(group + "Button", carousel.transform, group);
                panelButton.Audio("se_button");
                panelButton.Add<Image>();
                for (int i = 1; i <= 15; i++)
                {
                    var panel = Image("Panel" + i, panelButton.transform);
                    panel.enabled = false;
                }
                Button(panelButton, panelButton.Add<PanelButton>(), "OnClick");
            }
            StageScene.Button<LeftButton>("LeftButton", canvas);
            StageScene.Button<RightButton>("RightButton", canvas);
            var pages = Go("PageIndicator", canvas);
            for (int i = 0; i < 4; i++) Image("Page" + i, pages.transform);
            pages.Add<PageIndicator>();
            Back(canvas, "Home");
        }

        static void ShowPanel()
        {
            MainCamera();
            var canvas = Go("Canvas").transform;
            var panels = Go("CollectionPanel", canvas);
            for (int i = 0; i < 15; i++)
            {
                var panel = Image("Panel" + i, panels.transform);
                panel.enabled = false;
                foreach (var digit in new[] { "000", "00", "0" }) Image(digit, panel.transform);
            }
            var collection = panels.Add<CollectionPanel>();
            collection.WorkTitle = Text("WorkTitle", canvas);
            collection.Set("SecretStory", Text("SecretStory", canvas));
            var share = Go("SNSPosting", canvas);
            share.Audio("se_button");
            Button(share, share.Add<SNSPosting>().Set("collectionPanel", collection), "OnClick");
            Back(canvas, "CollectionRoot");
        }
    }
}
