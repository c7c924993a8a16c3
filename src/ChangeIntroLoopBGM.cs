/*
 * Plays an intro clip once, then switches the same AudioSource to a looping clip. Awake keeps the
 * first instance alive across scene loads and destroys any later copy, so the music is not
 * restarted by a new scene. Start runs as a coroutine that checks once per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// BGMをイントロからループに変更するクラス
/// </summary>
public class ChangeIntroLoopBGM : MonoBehaviour
{
    //イントロ音声がインスタンスかどうか判断する
    public static ChangeIntroLoopBGM instance;

    //イントロとループの音声を格納する変数
    [SerializeField]
    AudioClip intro;
    [SerializeField]
    AudioClip loop;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    //イントロからループに変更するメソッド
    private IEnumerator Start()
    {
        AudioSource audioSource = GetComponent<AudioSource>();
        audioSource.PlayOneShot(intro);
        //イントロの再生が終わるまで待つ
        var initTimer = Time.realtimeSinceStartup;
        var audioTime = intro.length;
        while (true)
        {
            var timer = Time.realtimeSinceStartup - initTimer;
            // Strictly greater: a 4.5 s intro switches on the first frame after 4.5 s have passed.
            if (timer - audioTime > 0f)
            {
                audioSource.clip = loop;
                audioSource.loop = true;
                audioSource.Play();
                break;
            }
            yield return null;
        }
    }
}
