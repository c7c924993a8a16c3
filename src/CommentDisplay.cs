/*
 * Plays a scripted tutorial over the stage. Start loads the tutorial lines from TutorialText.txt
 * in streaming assets, then Tutorial runs as one coroutine through a blinking hand, dialog text
 * and a triangle prompt in three steps. Each step ends by setting stopTutorial and yielding, so
 * Update stops the coroutine on the next frame. Starting the same enumerator again, by a click
 * while startTutorial is true or by CallStartTutorial, resumes it after that yield. The last step
 * records the tutorial as played, fades the screen and loads Home or the first stage.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class CommentDisplay : MonoBehaviour
{
    /// <summary>手プレハブのパス</summary>
    private const string handPath = "Prefabs/hand";

    /// <summary>チュートリアルテキストのパス</summary>
    private const string commentPath = "TutorialText/tutorial_text_";
    private const string ZeroBuried = "{0:00}";

    /// <summary>コメントイメージ</summary>
    public static Image commentImage;
    
    public static GameObject blurObject;

    public Text tutorialText;

    public static bool startTutorial;

    /// <summary>
    /// Created once in Start and reused, so stopping and starting it continues the same iterator
    /// instead of replaying it from the top.
    /// </summary>
    private IEnumerator tutorial;

    private bool stopTutorial;

    public static Stage stageLeft;

    [SerializeField]
    private Image fadeImage;
    [SerializeField]
    private Transform mainCamera;

    [SerializeField]
    public Image triangleImage;

    public Image trampolinePanelImage;

    private Sprite initSprite;

    private List<string> tutorialTextList;

    private bool tutorialTextFlag;

    /// <summary>
    /// Unityイベント仮startの役割を持つ。
    /// </summary>
    /// <returns>コルーチン戻り値.</returns>
    private IEnumerator Start()
    {
        tutorial = Tutorial();
        string stageFilePath = Application.streamingAssetsPath + "/TutorialText.txt";

        WWW www = new WWW(stageFilePath);
        // Waits until the request completes; the text is read only after that.
        yield return www;

        using (TextReader stageStream = new StringReader(www.text))
        {
            // 一行ずつステージデータを読み込む
            ReadStageTutorialText(stageStream);
        }
        www.Dispose();

        // Polls every frame for the rest of the object's life. A click resumes the tutorial only
        // while startTutorial is true, and Tutorial sets it true only before its first pause.
        while (true)
        {
            if (CommentDisplay.startTutorial && Input.GetMouseButtonDown(0))
            {
                StartCoroutine(tutorial);
            }

            yield return null;
        }
    }

    /// <summary>停止フラグが立っていればチュートリアルを一時停止.</summary>
    private void Update()
    {
        // Coroutines resume after Update within a frame, so this stops the tutorial before it can
        // pass the yield that follows setting the flag.
        if (stopTutorial)
        {
            stopTutorial = false;
            StopCoroutine(tutorial);
        }
    }
    #region コールバック

    /// <summary>チュートリアル再生開始コールバック</summary>
    public void CallStartTutorial(){
        StartCoroutine(tutorial);
    }

    #endregion

    /// <summary>
    /// Tutorial
    /// </summary>
    /// <returns>コルーチンの戻り値</returns>
    private IEnumerator Tutorial()
    {
        // フラグをオフに
        CommentDisplay.startTutorial = false;

        // Clears the prompt and dialog first. The step 0 text is filled in now but stays hidden
        // until the hand has blinked.
        triangleImage.enabled = false;
        OnOffWindowAndText(false);
        blurObject.SetActive(false);
        this.GenerateText(0);

        // ステージ左側のFLOORを取得する
        Floor firstFloor = CommentDisplay.stageLeft.floorTable[1, 3];

        // 始点生成
        GameObject masterHand = (GameObject)Instantiate(Resources.Load(handPath),
                                    Vector3.zero, Quaternion.identity);
        
        // 表示座標調整
        masterHand.transform.position = firstFloor.transform.position;
        Vector2 pos = masterHand.transform.position;
        pos += new Vector2(0, -0.4f);
        masterHand.transform.position = pos;

        SpriteRenderer handRenderer = masterHand.GetComponent<SpriteRenderer>();

        // The hand blinks: visible for 0.5 s, hidden for 0.5 s, visible for 0.5 s, then hidden
        // before the dialog appears.
        yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(0.5f));
        handRenderer.enabled = false;

        yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(0.5f));

        handRenderer.enabled = true;

        yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(0.5f));
        
        handRenderer.enabled = false;
        
        // 前面にダイアログを表示
        OnOffWindowAndText(true);
        blurObject.SetActive(true);
        this.initSprite = CommentDisplay.commentImage.sprite;
        yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(2f));

        // 三角マークを表示して入力待ち
        triangleImage.enabled = true;
        // First pause. The click loop in Start can resume from here because startTutorial is true.
        CommentDisplay.startTutorial = true;
        this.stopTutorial = true;

        yield return null;

        // Runs after the first resume; the dialog is hidden again and moved for step 1.
        CommentDisplay.startTutorial = false;
        triangleImage.enabled = false;
        OnOffWindowAndText(false);
        blurObject.SetActive(false);

        // コメント表示位置を上に
        Vector2 tutoPos = this.tutorialText.transform.position;
        // The text moves up 1.65 and the triangle down 1.45 here. The lines after the second pause
        // apply the opposite amounts, returning both to where they started.
        tutoPos.y += 1.65f;
        this.tutorialText.transform.position = tutoPos;
        // 三角マーク位置を下に
        Vector2 trianglePos = this.triangleImage.transform.position;
        trianglePos.y -= 1.45f;
        this.triangleImage.transform.position = trianglePos;

        this.GenerateText(1);
        Time.timeScale = 1f;
        // Enables the collider on the floor's parent and allows taps, so the player can act during
        // step 1.
        firstFloor.transform.parent.GetComponent<BoxCollider2D>().enabled = true;
        
        Tap.tapAvail = true;
        // Second pause. startTutorial stays false from here on, so the click loop in Start does
        // not resume it; the tutorial continues only when the enumerator is started again, as
        // CallStartTutorial does.
        this.stopTutorial = true;

        yield return null;

        CommentDisplay.startTutorial = false;
        triangleImage.enabled = false;
        OnOffWindowAndText(false);
        blurObject.SetActive(false);
        trampolinePanelImage.enabled = false;

        // コメント表示位置を下に
        tutoPos = this.tutorialText.transform.position;
        tutoPos.y -= 1.65f;
        this.tutorialText.transform.position = tutoPos;
        // 三角マーク位置を上に
        trianglePos = this.triangleImage.transform.position;
        trianglePos.y += 1.45f;
        this.triangleImage.transform.position = trianglePos;

        this.GenerateText(2);
        Time.timeScale = 1f;
        // Third pause, resumed in the same way as the second.
        this.stopTutorial = true;

        yield return null;

        CommentDisplay.startTutorial = false;
        triangleImage.enabled = false;
        OnOffWindowAndText(false);
        blurObject.SetActive(false);
        tutorialText.enabled = false;

        yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(2f));

        this.SavePlayed();
        TutorialController.tutorialFlag = false;

        // ステージに遷移
        while (true)
        {
            // Alpha rises by 0.03 per frame. From alpha 0 it passes 1 after 34 frames (0.03 × 34 =
            // 1.02), and then the loop exits.
            if (this.fadeImage.color.a > 1f)
            {
                break;
            }

            Color fadeColor = this.fadeImage.color;
            fadeColor.a += 0.03f;
            this.fadeImage.color = fadeColor;

            yield return null;
        }

        if (TutorialController.fromHome)
        {
            SceneManager.LoadScene("Home");
        }
        else
        {
            // A missing Life entry reads as -1. Only a positive count is decremented and saved, so
            // 0 or -1 is left unchanged.
            var life = PreviewLabs.PlayerPrefs.GetInt("Life", -1);
            if (life > 0)
            {
                life--;
                PreviewLabs.PlayerPrefs.SetInt("Life", life);
                PreviewLabs.PlayerPrefs.Flush();
            }

            // Static file name that StageGenerate reads when the Stage scene builds its level.
            StageGenerate.FileName = "Stage001";
            SceneManager.LoadScene("Stage");
        }
    }

    private void ReadStageTutorialText(TextReader stageStream)
    {
        this.tutorialTextList = new List<string>();

        string fileLine;
        // テキストデータを一行ずつ読み込み終了条件がnullの場合に終了
        while ((fileLine = stageStream.ReadLine()) != null)
        {
            this.tutorialTextList.Add(fileLine);
        }
    }

    /// <summary>
    /// Each '^' in the chosen line becomes a line break, and every part ends with one, so "A^B"
    /// shows as "A\nB\n". index must be below the number of lines read; Tutorial uses 0 to 2.
    /// </summary>
    private void GenerateText(int index)
    {
        this.tutorialText.text = string.Empty;
        // 指定文字で文字列配列を作成
        string[] datas = tutorialTextList[index].Split('^');

        foreach (var dt in datas)
        {
            this.tutorialText.text += dt + "\n";
        }
    }

    public void OnOffWindowAndText(bool onoff)
    {
        // commentImage is static, so this toggles the one image shared by every CommentDisplay.
        CommentDisplay.commentImage.enabled = onoff;
        this.tutorialText.enabled = onoff;
    }

    private void SavePlayed()
    {
        PreviewLabs.PlayerPrefs.SetInt("FirstPlay", 1);
        PreviewLabs.PlayerPrefs.Flush();
    }
}
