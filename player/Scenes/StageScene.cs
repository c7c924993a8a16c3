/*
 * Builds the Stage scene's object tree in code and registers it with the engine under the name
 * "Stage". Scene creates every panel, popup and counter, most of them switched off, and at the end
 * adds GameController and hands it its references by name. Digits, Condition, Button and Life are
 * reusable builders, and TutorialScene also calls Digits and Button. Order matters inside Scene:
 * the GameController object is created early because the continue gauge needs it, but its
 * component is added only after every object it is given exists.
 */
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    /// <summary>The Stage scene: GameController with the objects it looks up, and the stage generator.</summary>
    public static class StageScene
    {
        public static void Register()
        {
            // Register only passes Scene on as a delegate and builds nothing itself.
            Engine.RegisterScene("Stage", Scene);
        }

        /// <summary>A row of digit images under a new object.</summary>
        public static GameObject Digits(string name, Transform parent, int count, int first = 0, int total = 0)
        {
            var go = Go(name, parent);
            // Makes max(count + first, total) children, each named name plus its index, and gives
            // an Image only to indexes first through first + count - 1; the others are empty
            // slots. For example, Digits("Stage", t, 3, 5) makes Stage0 to Stage7 with Images on
            // 5, 6 and 7. With total left at 0, the child count is simply count + first.
            for (int i = 0; i < System.Math.Max(count + first, total); i++)
            {
                var child = Go(name + i, go.transform);
                if (i >= first && i < first + count) child.Add<Image>();
            }
            return go;
        }

        /// <summary>A clear-condition row: Star image, Text with its letters, and the NEW mark.</summary>
        static void Condition(string name, Transform parent, bool withNew)
        {
            // The ready panel and the result screen both build their three rows, named 1, 2 and 3,
            // through this method, so both share one child layout that differs only in the NEW
            // child.
            var row = Go(name, parent);
            Image("Star", row.transform);
            var text = Go("Text", row.transform);
            Image("Letter", text.transform);
            // Only the result screen passes withNew as true, and its NEW mark is created already
            // switched off.
            if (withNew) Go("NEW", row.transform).SetActive(false);
        }

        public static GameObject Button<T>(string name, Transform parent, string clip = "se_button") where T : Component
        {
            // Adds, in this order, the click sound (se_button by default), an Image and the T
            // component, then hands the T to Build.Button with the method name OnClick. The method
            // returns the GameObject, not the T, so callers that need the component fetch it with
            // GetComponent, as Scene does for SorryButton and PauseButton.
            var go = Go(name, parent);
            go.Audio(clip);
            go.Add<Image>();
            Player.Build.Button(go, go.Add<T>(), "OnClick");
            return go;
        }

        /// <summary>The hearts (LifeObject) and the dummy heart that grows when a life is spent.</summary>
        public static GameObject Life(Transform canvas)
        {
            // The dummy heart is created and switched off before LifeObject so that Set can hand
            // it over. It sits directly on the canvas rather than under LifeObject, so hiding or
            // moving the hearts does not hide or move it.
            var dummy = Image("LifeDummy", canvas);
            dummy.gameObject.Add<LifeDummy>();
            dummy.gameObject.SetActive(false);
            var life = Go("LifeObject", canvas);
            // The fifth Go argument steps by 0.5 per heart, from 0 for Heart0 to 2.0 for Heart4.
            for (int i = 0; i < 5; i++) Go("Heart" + i, life.transform, null, null, 0.5f * i).Add<Image>();
            life.Add<LifeObject>().Set("lifeDummy", dummy);
            return life;
        }

        static void Scene()
        {
            Go("DataManager").Add<DataManager>();
            var camera = MainCamera();
            camera.Add<MainCamera>().time = 4;

            var canvas = Go("Canvas").transform;
            var generator = Go("StageGenerate").Add<StageGenerate>();

            var readyParent = Go("ReadyPanel", canvas);
            readyParent.Audio("jingle_ready", 2);
            var ready = Go("Ready", readyParent.transform);
            Go("Debug Stage", ready.transform).SetActive(false);
            // Count 3 with first 5 gives eight children, Stage0 to Stage7, with Images only on
            // Stage5 to Stage7, and the whole number starts hidden.
            var stageNumber = Digits("Stage", ready.transform, 3, 5);
            stageNumber.SetActive(false);
            Go("Target", ready.transform);
            var readyStars = Go("Star", ready.transform);
            for (int i = 0; i < 3; i++) Image("Star" + i, readyStars.transform);
            var readyConditions = Go("ClearConditions", ready.transform);
            foreach (var n in new[] { "1", "2", "3" }) Condition(n, readyConditions.transform, false);
            var maxScore = Go("MaxScore", ready.transform);
            Digits("Score", maxScore.transform, 5);
            // ready is switched off only after all of its children are attached, while its parent
            // ReadyPanel, which carries the jingle, stays active.
            ready.SetActive(false);

            // blur is shared: the pause button gets it as a field, and GameController gets it as
            // blurObject.
            var blur = Image("Blur", canvas, 0.4f).gameObject;
            blur.SetActive(false);
            var time = Digits("Time", canvas, 3);
            var score = Digits("Score", canvas, 5);
            var life = Life(canvas);

            var message = Image("MessageImage", canvas);
            // Here the Image and Text components are disabled rather than their objects, so
            // MessageImage, MessageText and SankakuImage stay active in the hierarchy while none
            // of them is drawn.
            message.enabled = false;
            UnityEngine.UI.Text messageText = Text("MessageText", message.transform);
            messageText.enabled = false;
            var sankaku = Image("SankakuImage", canvas);
            sankaku.enabled = false;

            var fade = Image("FadeImage", canvas, 0);
            var dim = Image("DimImage", canvas, 0);
            var blackOut = Go("BlackOut", canvas);
            var gameOver = Go("GameOver", canvas);
            gameOver.SetActive(false);

            // GameController receives only Hurry's Transform, as HurryTransform, not the object
            // itself.
            var hurry = Go("Hurry", canvas, null, null, 4.2f, 0);
            hurry.Audio("se_hurry", 2);
            hurry.Add<SpriteRenderer>();
            hurry.Add<Hurry>();
            hurry.SetActive(false);

            // error popup with the rewarded video (Sorry) for a player without lives
            var errorBlur = Image("ErrorBlur", canvas, 0.4f).gameObject;
            // errorBlur is shared by SorryButton, RetryButton and GameController, and each of them
            // is given it by name.
            errorBlur.SetActive(false);
            var adVideoPanel = Go("AdVideo", canvas);
            var adButtonObj = Go("AdButton", adVideoPanel.transform);
            adButtonObj.Audio("se_button");
            // The AdVideoButton component is wired to AdFinishButton's VideoFinishClick and is
            // given to GameController as adVideo, while the AdVideo panel it sits under is what
            // both it and SorryButton receive as adVideoObj.
            var adVideo = adButtonObj.Add<AdVideoButton>();
            adVideo.resultFlag = true;
            adVideo.Set("adVideoObj", adVideoPanel);
            Player.Build.Button(Go("AdFinishButton", adVideoPanel.transform), adVideo, "VideoFinishClick");
            adVideoPanel.SetActive(false);
            var error = Go("Error", canvas);
            var sorry = Button<SorryButton>("SorryButton", error.transform).GetComponent<SorryButton>();
            sorry.Set("blurObject", errorBlur).Set("errorDialogObject", error).Set("adVideoObj", adVideoPanel);
            error.SetActive(false);

            // Created here, long before its GameController component is added, because
            // ContinueGauge below must be given this object as gameControllerObj.
            var controllerObj = Go("GameController", null, "GameController");
            controllerObj.Audio("bgm_stage", 60);

            // continue popup: the 8 s gauge, its skip button and the continue button
            var cont = Go("Continue", canvas);
            cont.Audio("bgm_continue", 8);
            var popupObj = Go("ContinueButton", cont.transform);
            popupObj.Audio("se_continue");
            var popup = popupObj.Add<PopupScript>();
            popup.ok = Engine.Clip("se_ok", 1);
            popup.center = Engine.Clip("se_center", 1);
            Player.Build.Button(popupObj, popup, "OnClick");
            var gaugeObj = Go("ContinueGauge", cont.transform);
            var gauge = gaugeObj.Add<ContinueGauge>().Set("gameControllerObj", controllerObj);
            // circleImage is an Image added to the gauge's own object, after the ContinueGauge
            // component.
            gauge.circleImage = gaugeObj.Add<Image>();
            // The skip button is given the gauge component itself, so the gauge has to be built
            // before this line.
            Button<ContinueSkipButton>("ContinueSkipButton", cont.transform).GetComponent<ContinueSkipButton>().Set("continueGauge", gauge);
            Go("TimeUp", cont.transform).SetActive(false);
            // TimeUp is switched off before Continue is, so turning Continue on later still leaves
            // TimeUp hidden until it is activated on its own.
            cont.SetActive(false);

            // pause button and popup
            var pausePopup = Go("PausePopup", canvas);
            var pauseObj = Button<PauseButton>("PauseButton", canvas);
            var pause = pauseObj.GetComponent<PauseButton>();
            // PauseButton takes pausePopup and blurObject as direct field assignments, while
            // ResumeButton is given this same PauseButton by name, so pausing and resuming go
            // through one component.
            pause.pausePopup = pausePopup;
            pause.blurObject = blur;
            Button<ResumeButton>("ResumeButton", pausePopup.transform).GetComponent<ResumeButton>().Set("pauseButton", pause);
            Button<QuitButton>("QuitButton", pausePopup.transform);
            pausePopup.SetActive(false);

            var banner = Go("BannerGroup", canvas);
            Button<Banner>("Banner", banner.transform);

            // result
            var result = Go("Result", canvas);
            // The result screen builds its own hidden Stage digits and Debug Stage object,
            // repeating the ready panel's.
            Digits("Stage", result.transform, 3, 5).SetActive(false);
            Go("Debug Stage", result.transform).SetActive(false);
            // Total 16 gives max(5 + 5, 16) = 16 children, and Digits puts Images on 5 to 9. The
            // loop below adds Images to 11 to 15, so children 0 to 4 and child 10 stay without
            // one.
            var resultScore = Digits("MaxScore", result.transform, 5, 5, 16);
            for (int i = 11; i < 16; i++) resultScore.transform.GetChild(i).gameObject.Add<Image>();
            resultScore.SetActive(false);
            var contents = Go("contents", result.transform);
            var stars = Go("Star", contents.transform);
            for (int i = 0; i < 3; i++) Image("Star" + i, stars.transform);
            stars.SetActive(false);
            var conditions = Go("ClearConditions", contents.transform);
            foreach (var n in new[] { "1", "2", "3" }) Condition(n, conditions.transform, true);
            // Each row is switched off first and then the container, so turning ClearConditions on
            // later still shows no row until that row is turned on as well.
            foreach (Transform c in conditions.transform) c.gameObject.SetActive(false);
            conditions.SetActive(false);
            Image("Panel", contents.transform).gameObject.SetActive(false);
            Go("GET", contents.transform).SetActive(false);
            var buttons = Go("ButtonGroup", result.transform);
            Button<BackButton>("Back", buttons.transform);
            // Retry is given the same errorBlur and Error objects as SorryButton and
            // GameController.
            Button<RetryButton>("Retry", buttons.transform).GetComponent<RetryButton>().Set("blurObject", errorBlur).Set("errorObject", error);
            Button<NextStageButton>("Next", buttons.transform);
            buttons.SetActive(false);
            var collection = Image("CollectionPanel", result.transform).gameObject;
            // Fifteen panels are created, each with its Image disabled and an Animator added,
            // under a CollectionPanel that starts hidden.
            for (int i = 0; i < 15; i++)
            {
                var panel = Image("Panel" + i, collection.transform);
                panel.enabled = false;
                panel.gameObject.Add<Animator>();
            }
            collection.SetActive(false);
            Button<CompleteButton>("CompleteButton", result.transform).SetActive(false);
            result.SetActive(false);

            // Added last, so every reference in the Set chain below already exists when it is
            // passed.
            var controller = controllerObj.Add<GameController>();
            controller.hurryBGM = Engine.Clip("bgm_hurry", 60);
            // pauseButton is fetched as the UnityEngine.UI.Button on the PauseButton object, not
            // as its PauseButton script. quitObject receives the pause popup.
            controller.Set("dimImage", dim).Set("blurObject", blur).Set("readyObject", ready)
                      .Set("TimeObject", time).Set("ScoreObject", score).Set("lifeObject", life)
                      .Set("continueObject", cont).Set("bannerObject", banner).Set("quitObject", pausePopup)
                      .Set("resultObject", result).Set("starObject", stars).Set("HurryTransform", hurry.transform)
                      .Set("MessageImage", message).Set("SankakuImage", sankaku).Set("pauseButton", pauseObj.GetComponent<UnityEngine.UI.Button>())
                      .Set("gameOverObject", gameOver).Set("errorBlurObject", errorBlur).Set("errorObject", error)
                      .Set("blackOutObject", blackOut).Set("MainCameraTranform", camera.transform)
                      .Set("threeStarResultClip", Engine.Clip("jingle_result", 3)).Set("stageGenerate", generator)
                      .Set("fadeImage", fade).Set("adVideo", adVideo);
        }
    }
}
