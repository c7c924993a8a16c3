/*
 * Creates the BGM and SE managers on Awake and hands the serialized bgmAudio source to the BGM
 * manager, so both saved on/off settings are applied when the object loads.
 */
using UnityEngine;
using UnityEngine.UI;
using PreviewLabs;

/// <summary>
/// オーディオ全般を扱うクラス(SE・BGM)
/// </summary>
public class AudioManager : MonoBehaviour
{
    //各オーディオクラスのインスタンス
    public BGMManager bgmManager;
    public SEManager seManager;

    public AudioSource bgmAudio;

    void Awake()
    {
        bgmManager = new BGMManager();
        bgmManager.Init(bgmAudio);

        seManager = new SEManager();
        seManager.Init();
    }
}
