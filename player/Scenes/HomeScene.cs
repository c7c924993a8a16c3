using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    /// <summary>The Home scene (lives, config, review, reward video, music) and the StaffRoll scene.</summary>
    public static class HomeScene
    {
        public static void Register()
        {
            Engine.RegisterScene("Home", Home);
            Engine.RegisterScene("StaffRoll", StaffRoll);
        }

        static GameObject Panel(string name, Transform parent)
        {
            var go = Go(name, parent);
            go.SetActive(false);
            return go;
        }

        /// <summary>A button wired to one method of a behaviour elsewhere.</summary>
        static GameObject Wired(string name, Transform parent, Object target, string method)
        {
            var go = Go(name, parent);
            go.Audio("se_button");
            go.Add<Image>();
            Button(go, target, method);
            return go;
        }

        /// <summary>The persistent music player, also the AudioManager the config buttons mute.</summary>
        public static void Music()
        {
            var audio = Go("AudioManager", null, "AudioManager");
            var source = audio.Add<AudioSource>();
            audio.Add<AudioManager>().bgmAudio = source;
            audio.Add<ChangeIntroLoopBGM>().Set("intro", Engine.Clip("bgm_home_intro", 4)).Set("loop", Engine.Clip("bgm_home_loop", 30));
        }

        static void Home()
        {
            MainCamera();
            Music();
            Go("LifeManage").Add<LifeManage>();
            var canvas = Go("Canvas").transform;
            StageScene.Life(canvas);
            var lifeTime = Go("LifeTime", canvas);
            foreach (var part in new[] { "Minutes", "Colon", "Tens", "Ones" }) Go(part, lifeTime.transform).Add<Image>();
            lifeTime.Add<LifeTime>();

            var play = Go("PlayButton", canvas);
            play.Audio("se_button");
            Button(play, play.Add<OneBackButton>(), "OnClick").GetComponent<OneBackButton>().SceneName = "Stage";
            StageScene.Button<CollectionButton>("CollectionButton", canvas);

            var blur = Image("Blur", canvas, 0.4f).gameObject;
            blur.SetActive(false);

            // config panel
            var mixer = Front.Mixer();
            var config = Panel("Config", canvas);
            StageScene.Button<ConfigButton>("ConfigButton", canvas).GetComponent<ConfigButton>().Set("configObject", config);
            foreach (var kind in new[] { "BGM", "SE" })
            {
                var button = Go(kind + "OnOffButton", config.transform);
                button.Audio("se_button");
                var on = Text(kind + "On", button.transform, "ON").gameObject;
                var off = Text(kind + "Off", button.transform, "OFF").gameObject;
                MonoBehaviour script = kind == "BGM" ? (MonoBehaviour)button.Add<BGMOnOffButton>() : button.Add<SEOnOffButton>();
                script.Set("OnText", on).Set("OffText", off).Set("audioManager", mixer);
                Button(button, script, "OnClick");
            }
            var choice = Go("GaugeORFlashing", config.transform);
            choice.Add<Image>();
            var gorf = choice.Add<GaugeORFlashing>();
            var gauge = Wired("GaugeButton", choice.transform, gorf, "GaugeOnClick");
            Go("FloorHP", gauge.transform).Add<Image>().gameObject.Add<FloorHPForConfig>();
            var flashing = Wired("FlashingButton", choice.transform, gorf, "FlashingOnClick");
            Go("Floor", flashing.transform).Add<Image>().gameObject.Add<FlashingForConfig>();
            gorf.Set("gauge", gauge).Set("flashing", flashing);
            StageScene.Button<GameResetButton>("GameResetButton", config.transform);
            StageScene.Button<CreditButton>("CreditButton", config.transform);
            StageScene.Button<CloseButton>("CloseButton", config.transform).GetComponent<CloseButton>().Set("config", config).Set("blur", blur);

            // review popup
            var reviewObj = Go("Review", canvas);
            var popup = Panel("ReviewPopup", canvas);
            var review = reviewObj.Add<ReviewPopup>().Set("reviewPopup", popup).Set("blurObj", blur);
            Wired("OkButton", popup.transform, review, "Ok");
            Wired("NoButton", popup.transform, review, "No");

            // rewarded video for lives
            var adPanel = Panel("AdVideo", canvas);
            var adButton = Go("AdVideoButton", canvas);
            adButton.Audio("se_button");
            var adVideo = adButton.Add<AdVideoButton>().Set("adVideoObj", adPanel);
            Button(adButton, adVideo, "VideoIconClick");
            Wired("AdFinishButton", adPanel.transform, adVideo, "VideoFinishClick");
        }

        static void StaffRoll()
        {
            if (Camera.main == null) MainCamera().GetComponent<AudioListener>().enabled = false;
            var canvas = Go("StaffRollCanvas").transform;
            var fade = Image("FadeImage", canvas, 0);
            var roll = Go("StaffRoll", canvas);
            roll.Add<ScrollRect>();
            Text("Credits", roll.transform, "Staff");
            roll.Add<global::StaffRoll>().Set("fadeImage", fade);
        }
    }
}
