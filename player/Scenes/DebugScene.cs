using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    /// <summary>The DebugRoot scene: the stage list and the life tools.</summary>
    public static class DebugScene
    {
        public static void Register()
        {
            Engine.RegisterScene("DebugRoot", Scene);
            Engine.RegisterPrefab("Prefabs/Button", () => LoadButton("Button", null, ""));
        }

        /// <summary>A list button: LoadScene reads the label of its child Text.</summary>
        static GameObject LoadButton(string name, Transform parent, string label)
        {
            var go = Go(name, parent);
            go.Add<Image>();
            Text("Text", go.transform, label);
            Button(go, go.Add<LoadScene>(), "OnClick");
            return go;
        }

        static void Scene()
        {
            MainCamera();
            var canvas = Go("Canvas").transform;
            var list = Go("StageList", canvas);
            var content = Go("Content", list.transform);
            content.Add<ScrollViewController>();
            LoadButton("AddStageButton", list.transform, "Add Stage");
            LoadButton("BackButton", list.transform, "Back");

            var hearts = Go("ShowLife", canvas);
            for (int i = 0; i < 5; i++) Go("Heart" + i, hearts.transform).Add<Image>();
            hearts.Add<ShowLifeForDebug>();
            var recovery = Go("LifeRecoveryButton", canvas);
            recovery.Add<Image>();
            Button(recovery, recovery.Add<LifeRecoveryForDebug>(), "OnClick");
        }
    }
}
