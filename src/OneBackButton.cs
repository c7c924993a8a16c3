/*
 * Plays its click sound, then after one second of unscaled time loads the scene named by
 * SceneName, which defaults to Home. The unscaled wait still ends while Time.timeScale is 0.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class OneBackButton : MonoBehaviour
{
    public string SceneName = "Home";

    public void OnClick()
    {
        // AudioSourceを取得してくる
        AudioSource audio = GetComponent<AudioSource>();
        // 効果音を鳴らす
        audio.PlayOneShot(audio.clip);

        //ホーム画面へ戻る
        StartCoroutine(TransitionScene());
    }

    private IEnumerator TransitionScene()
    {

        //TimeScaleの影響を受けない待ち方の関数を作成した。これを使う
        yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(1.0f));
        SceneManager.LoadScene(SceneName);
    }
}
