/*
 * Runs the title screen. Start applies one of four AudioMixer snapshots from the saved BGM and SE
 * flags and restores normal time scale. After 10 real seconds it loads the Story scene. A click
 * plays the tap sound and, depending on the saved FirstPlay value, opens Home or the tutorial
 * after making sure a life value is saved.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using UniRx;

public class Title : MonoBehaviour {
    public const string TutorialScene = "Tutorial";
    public const string FirstPlay = "FirstPlay";
    private const string Life = "Life";  // セーブデータで使うキー。

    // シーン名(プロジェクトファイルのPlayer Settingから確認できる)。
    private const string HomeScene = "Home";
    private const string StoryScene = "Story";
    private const string StageScene = "Stage";

    // BGM/SEの設定用に制作した変数。
    [SerializeField]
    private AudioMixer audioManager;

    private void Awake() {
    }

    private IEnumerator  Start () {
        AdfurikunUtility.instance.showBannerAd (0); // バナーを表示する

        // BGM、SEの設定用に制作した変数。
        int bgm = PreviewLabs.PlayerPrefs.GetInt("BGM", -1);
        int se = PreviewLabs.PlayerPrefs.GetInt("SE", -1);
        // Each flag reads -1 when unsaved; a snapshot is chosen only when both are 0 or 1,
        // otherwise the mixer keeps its current state.
        if (bgm == 1 && se == 1) {
            AudioMixerSnapshot playing = audioManager.FindSnapshot ("Playing");
            playing.TransitionTo (0f);
        }
        else if (bgm == 1 && se == 0) {
            AudioMixerSnapshot seOff = audioManager.FindSnapshot ("SEoff");
            seOff.TransitionTo (0f);
        }
        else if (bgm == 0 && se == 1) {
            AudioMixerSnapshot bgmOff = audioManager.FindSnapshot ("BGMoff");
            bgmOff.TransitionTo (0f);
        }
        else if (bgm == 0 && se == 0) {
            AudioMixerSnapshot stopped = audioManager.FindSnapshot ("Stopped");
            stopped.TransitionTo (0f);
        }

        // timeScale is global and other code sets it to 0, so it is reset here; the wait below
        // ignores time scale anyway.
        Time.timeScale = 1;
        yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(10)); // 自動で画面遷移する秒数の指定
        SceneManager.LoadScene (StoryScene);
    }
    
    private void Update () {

        //タップorクリックされた
        if (Input.GetMouseButtonDown(0)) {

            //タップ音orクリック音を鳴らす
            AudioSource audio = GetComponent<AudioSource>();
            AudioClip audioClip = audio.clip;
            audio.PlayOneShot(audioClip);
             
            //セーブデータの確認
            int played = CheckPlayed();
            // Before opening Home, a negative or missing saved life is replaced with LifeMin (0);
            // a value of 0 or more is kept.
            if (0 < played) { //2回目以降
                int restLife = CheckLife();
                if (restLife < 0) { //初回起動 or 異常値
                    SaveLife (LifeManage.LifeMin);
                }
                SceneManager.LoadScene (HomeScene); //ゲーム開始(ホーム画面へ)
            } else if (played < 0) { //初回起動 or 異常値
                SaveLife (LifeManage.LifeMax);
                SceneManager.LoadScene (TutorialScene); //チュートリアルへ
            }
        }
    }
    
    private void SaveLife (int life) {  // ライフ値の更新。
        PreviewLabs.PlayerPrefs.SetInt (Life, life);
        PreviewLabs.PlayerPrefs.Flush ();       // PlayerPrefsへ保存。
    }

    // 各種ライフ値取得メソッド。
    private int CheckLife () {
        return PreviewLabs.PlayerPrefs.GetInt (Life, -1);
    }

    private int CheckPlayed () {
        return PreviewLabs.PlayerPrefs.GetInt (FirstPlay, -1);
    }
}
