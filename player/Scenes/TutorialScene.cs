/*
 * Builds the Tutorial scene in code and registers it with the engine, together with a builder for
 * the Prefabs/hand object. Scene reuses StageScene's Digits and Button builders for the counters
 * and the skip button, builds the CommentDisplay guide with its visuals disabled, and places three
 * trigger zones along the stage measured in columns. It then adds TutorialController last, with
 * references to the blur, the comment image, the counters, the hearts and the generator.
 */
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    /// <summary>The Tutorial scene: the guide (CommentDisplay), the tutorial stage and its trigger zones.</summary>
    public static class TutorialScene
    {
        public static void Register()
        {
            Engine.RegisterScene("Tutorial", Scene);
            // The hand prefab is registered as a lambda, which builds a new hand object with a
            // SpriteRenderer each time it runs.
            Engine.RegisterPrefab("Prefabs/hand", () => { var hand = Go("hand"); hand.Add<SpriteRenderer>(); return hand; });
        }

        static void Zone<T>(string name, float x) where T : Component
        {
            // All three zones sit at y -0.5 with a box 0.2 wide and StageParts.Height tall, and
            // only their x differs.
            var go = Go(name, null, null, null, x, -0.5f);
            go.Box(0.2f, StageParts.Height, true);
            go.Add<T>();
        }

        static void Scene()
        {
            var camera = MainCamera();
            camera.Add<MainCamera>().time = 4;
            camera.Add<TutorialMainCamera>();
            var canvas = Go("Canvas").transform;
            var generator = Go("TutorialGenerate").Add<TutorialGenerate>();
            var blur = Image("Blur", canvas, 0.4f).gameObject;
            blur.SetActive(false);
            var fade = Image("FadeImage", canvas, 0);

            var commentObj = Go("CommentDisplay", canvas, "CommentDisplay");
            var comment = commentObj.Add<Image>();
            // The guide's Image, text, triangle and trampoline panel all start with their
            // components disabled rather than their objects, and CommentDisplay receives the last
            // three directly as fields.
            comment.enabled = false;
            var text = Text("TutorialText", commentObj.transform, "Welcome to the tutorial!");
            text.enabled = false;
            var triangle = Image("Triangle", commentObj.transform);
            triangle.enabled = false;
            var trampolinePanel = Image("TrampolinePanel", commentObj.transform);
            trampolinePanel.enabled = false;
            var display = commentObj.Add<CommentDisplay>();
            display.tutorialText = text;
            display.triangleImage = triangle;
            display.trampolinePanelImage = trampolinePanel;
            display.Set("fadeImage", fade).Set("mainCamera", camera.transform);

            var time = StageScene.Digits("Time", canvas, 3);
            var score = StageScene.Digits("Score", canvas, 5);
            var life = Go("Life", canvas);
            // Unlike StageScene.Life, these five hearts are built from a name and a parent only,
            // with no LifeDummy or LifeObject, and TutorialController gets the plain Life parent.
            for (int i = 0; i < 5; i++) Go("Heart" + i, life.transform).Add<Image>();
            StageScene.Button<SkipButton>("SkipButton", canvas);

            // x is measured in StageParts.Column units: -2 columns for CommetnTrigger, 6 for
            // SwipeTrueTrigger and 2 for ScrollTrigger.
            Zone<CommetnTrigger>("CommetnTrigger", -2 * StageParts.Column);
            Zone<SwipeTrueTrigger>("SwipeTrueTrigger", 6 * StageParts.Column);
            Zone<ScrollTrigger>("ScrollTrigger", 2 * StageParts.Column);

            var controllerObj = Go("TutorialController");
            controllerObj.Audio("bgm_tutorial", 60);
            var controller = controllerObj.Add<TutorialController>();
            // Both heart sprites share the path prefix LifeManage.LifeOnOffSprite, joined with
            // either LifeOn or LifeOff.
            controller.HeartSprite = Resources.Load<Sprite>(LifeManage.LifeOnOffSprite + LifeManage.LifeOn);
            controller.EmptyHeartSprite = Resources.Load<Sprite>(LifeManage.LifeOnOffSprite + LifeManage.LifeOff);
            controller.Set("blurObject", blur).Set("commentObject", comment).Set("TimeObject", time)
                      .Set("ScoreObject", score).Set("lifeObject", life).Set("ScoreTransform", score.transform)
                      .Set("mewkies", Resources.Load<GameObject>("Prefabs/mewkies")).Set("tutorialGenerate", generator);
        }
    }
}
