using UnityEngine;
using UnityEngine.Audio;
using static Player.Build;

namespace Player
{
    /// <summary>The splash, title and story scenes.</summary>
    public static class Front
    {
        public static void Register()
        {
            Engine.RegisterScene("Splash", Splash);
            Engine.RegisterScene("Title", Title);
            Engine.RegisterScene("Story", Story);
        }

        static void Splash()
        {
            MainCamera();
            var canvas = Go("Canvas");
            var splash = Go("SplashController").Add<SplashController>();
            splash.Set("pelvarioLogo", Image("PelvarioLogo", canvas.transform));
            splash.Set("jalvarexLogo", Image("JalvarexLogo", canvas.transform, 0));
            splash.Set("fadeImage", Image("FadeImage", canvas.transform));
        }

        static void Title()
        {
            MainCamera();
            var title = Go("Title");
            title.Audio("se_tap");
            title.Add<global::Title>().Set("audioManager", Mixer());
        }

        /// <summary>The sound mixer with the four snapshots Title and the config buttons name.</summary>
        public static AudioMixer Mixer()
        {
            return new AudioMixer("Playing", "SEoff", "BGMoff", "Stopped");
        }

        static void Story()
        {
            MainCamera();
            var back = Go("BackButton");
            back.Audio("se_back");
            var button = back.Add<OneBackButton>();
            button.SceneName = "Title";
            Button(back, button, "OnClick");
        }
    }
}
