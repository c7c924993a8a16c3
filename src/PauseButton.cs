/*
 * Stops time unless it was already stopped and records in timeStopped whether it was. It also
 * zeroes MainCamera.TimeUnit, blocks taps through Tap.tapAvail, and shows the blur and popup
 * objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseButton : MonoBehaviour {
    /// <summary>
    /// ポーズ時に表示されるビックリマークのオブジェクト
    /// </summary>
    public GameObject pausePopup;
    /// <summary>
    /// ぼかし効果をつけるレイヤー
    /// </summary>
    public GameObject blurObject;

    /// <summary>
    /// Read by ResumeButton, so resuming leaves time stopped when the pause began with timeScale
    /// already 0.
    /// </summary>
    public bool timeStopped;

    public void OnClick()
    {
        //ゲーム停止
        //ゲームの時間を止める
        //連打モードを停止
        if(Time.timeScale == 0)
        {
            timeStopped = true;
        }else{
            timeStopped = false;
            Time.timeScale = 0;
        }
        MainCamera.TimeUnit = 0f;
        Tap.tapAvail = false;

        //ぼかし背景
        blurObject.SetActive(true);
        //ポーズポップアップ
        pausePopup.SetActive(true);
    }
}
