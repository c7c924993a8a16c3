/*
 * Plays two splash sequences in turn and then loads the Title scene. Each sequence fades in, holds
 * for 0.3 seconds, and waits for a tap or for the 0.8-second window coroutine to set showEnd. It
 * then fades out. All timing uses Time.realtimeSinceStartup or a wait that ignores time scale, so
 * the splash runs even when timeScale is 0. The first sequence fades the fadeImage overlay out and
 * back to opaque; the second fades the second logo's alpha in and out.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// ロゴの表示などを、スプラッシュ画面で操作するために作成したスクリプト。
public class SplashController : MonoBehaviour {
    [SerializeField]
    private Image fadeImage;
    [SerializeField]
    private Image pelvarioLogo;
    [SerializeField]
    private Image jalvarexLogo;
    private bool showEnd;

    private IEnumerator  Start () {
        // 一つ目のロゴ表示。
        yield return StartCoroutine(ShowPelvarioLogo());

        // Cosmoラインのロゴ表示。
        yield return StartCoroutine(ShowJalvarexLogo());

        // タイトル画面へ移行。
        SceneManager.LoadScene ("Title");
    }

    // 一つ目のロゴを表示する。
    private IEnumerator ShowPelvarioLogo () {
        // 黒い画像が徐々に透明となっていくように表示をして、一定まで透明となっていたら完了とする。
        float startTime = Time.realtimeSinceStartup;
        while (true) {
            Color color = fadeImage.color;
            // Alpha falls linearly, for example 0.5 at 0.1 seconds; the check below catches the
            // first frame past 0.2 seconds, where the alpha may already be negative.
            color.a = 1 - ((Time.realtimeSinceStartup - startTime) / 0.2f);    // 0.2秒で0.0000 ... に到達させる。
            fadeImage.color = color;
            if (fadeImage.color.a <= 0) {
                // Taps made during the fade or this hold are not seen, because the button-down
                // check is polled only in the loop below.
                yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(0.3f));
                break;
            }
            yield return null;
        }

        Coroutine availTime = StartCoroutine(ShowLogoInTapAvailTime());  // タップ受け付け時間開始。
        
        while (true) {
            if (Input.GetMouseButtonDown(0)) {
                // Stopping the window coroutine keeps it from setting showEnd later, which would
                // end the next sequence's wait at once.
                StopCoroutine (availTime);   // タップ受け付け時間を途中でやめる。
                break;
            }
            if (showEnd == true) {
                // Both sequences share showEnd, so it is cleared before the next sequence starts.
                showEnd = false;
                break;
            }
            yield return null;
        }

        // 終了したら、フェード画像を徐々に黒くし、背景も黒くする。
        startTime = Time.realtimeSinceStartup;
        while (true) {
            // フェード画像を黒くする。
            Color color = fadeImage.color;
            color.a = (Time.realtimeSinceStartup - startTime) / 0.2f;    // 0.2秒で真っ暗に到達させる。
            fadeImage.color = color;

            // 背景を黒くする。
            Color camColor = Camera.main.backgroundColor;
            float colorEl = (startTime - Time.realtimeSinceStartup) / 0.2f;
            camColor = new Color(colorEl, colorEl, colorEl, 1f);
            Camera.main.backgroundColor = camColor;
            if (fadeImage.color.a >= 1) {
                break;
            }
            yield return null;
        }
    }

    // Cosmoラインのロゴを表示する。
    private IEnumerator ShowJalvarexLogo () {
        // Cosmoラインのロゴが徐々に表示されてゆくようにして、完全に表示されたら完了とする。
        float startTime = Time.realtimeSinceStartup;
        while (true) {
            Color color = jalvarexLogo.color;
            // 0.2秒で完全に表示されるようにする。
            color.a = (Time.realtimeSinceStartup - startTime) / 0.2f;
            jalvarexLogo.color = color;
            if (jalvarexLogo.color.a >= 1) {
                yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(0.3f));
                break;
            }
            yield return null;
        }

        // タッチを受け付ける期間。
        Coroutine  availTime = StartCoroutine (ShowLogoInTapAvailTime());   // タップ受け付け時間開始。

        while (true) {
            if (Input.GetMouseButtonDown(0)) {  // 受け付けたらSplashを終わらせる。
                StopCoroutine (availTime);      // タッチ受け付け時間を終了する。   
                break;
            }
            if (showEnd == true) {              // 受け付け時間が経過したら終わらせる。
                showEnd = false;
                break;
            }
            yield return null;
        }

        // 終了させて、表示を消すため、ロゴを徐々に透明化させ、完了したらそのまま終了。
        startTime = Time.realtimeSinceStartup;
        while (true) {
            // ０．２秒で完全に透明となるようにする。
            Color color = jalvarexLogo.color;
            color.a = 1 - ((Time.realtimeSinceStartup - startTime) / 0.2f);
            jalvarexLogo.color = color;
            if (jalvarexLogo.color.a <= 0) {
                break;
            }
            yield return null;
        }
    }

    // タッチ受け付け可能時間。
    private IEnumerator ShowLogoInTapAvailTime () {
        // Sets showEnd after 0.8 seconds of real time; the waiting loops poll it every frame.
        yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(0.8f));
        showEnd = true;
    }
}
