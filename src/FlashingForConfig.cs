/*
 * Blinks the attached Image by toggling its enabled flag every 0.05 seconds of unscaled time for
 * one second, keeps it hidden for half a second, then repeats. FloorFlashingAnim drives the loop,
 * and FlashingOneSeconds, started beside it, clears flashingFlag after one second. The loop
 * re-arms that timer after each dark pause. OnDisable drops both coroutine references, so the next
 * OnEnable builds a fresh loop.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FlashingForConfig : MonoBehaviour {

    //点滅中ならtrue
    private bool flashingFlag;

    //点滅させる床の画像
    private Image floor;

    //点滅アニメーションのコルーチン
    private IEnumerator Flashing;

    //点滅時間を計るコルーチン
    private IEnumerator FlashingTime;

    void OnEnable ()
    {
        floor = GetComponent<Image>();
        if (Flashing != null)
        {
            StartCoroutine(Flashing);
        }
        else
        {
            Flashing = FloorFlashingAnim();
            StartCoroutine(Flashing);
        }
    }

    /** 床を1秒間点滅させ、0.5秒消灯するのを繰り返す */
    private IEnumerator FloorFlashingAnim()
    {
        flashingFlag = true;
        FlashingTime = FlashingOneSeconds();
        StartCoroutine(FlashingTime);
        while (true)
        {
            if (flashingFlag)
            {
                floor.enabled = !floor.enabled;
                yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(0.05f));
            }
            else
            {
                floor.enabled = false;
                yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(0.5f));
                flashingFlag = true;
                FlashingTime = FlashingOneSeconds();
                StartCoroutine(FlashingTime);
            }
            // Besides the wait above, each pass yields one more frame, so a toggle comes about
            // every 0.05 seconds plus a frame.
            yield return null;
        }
    }

    /** 1秒後に点滅を終了する */
    private IEnumerator FlashingOneSeconds()
    {
        yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(1.0f));
        flashingFlag = false;
    }

    void OnDisable ()
    {
        Flashing = null;
        FlashingTime = null;
    }
}
