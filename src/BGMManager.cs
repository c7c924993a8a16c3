/*
 * Keeps the BGM AudioSource mute flag and the "BGM" preference in step. Init reads the saved
 * integer and calls BgmOnOff, which mutes or unmutes the given source, then writes the matching
 * value and flushes it. Only On and Off act in the switch; the other State values change nothing.
 */
using UnityEngine;
using UnityEngine.Audio;
using PreviewLabs;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

/// <summary>
/// BGMを管理するクラス
/// </summary>
public class BGMManager
{
    //BGMの再生・停止を制御する列挙型
    public enum State
    {
        Off,
        On,
        Playing,
        BGMoff,
        SEoff,
        Stopped
    }

    public const string BGMPrefs = "BGM";

    public void Init(AudioSource bgmAudio)
    {
        // -1 marks a missing key. Any positive value counts as On, 0 (Off) counts as Off, and a
        // missing key also becomes On, so the first run saves 1.
        int prefsNum = PlayerPrefs.GetInt(BGMPrefs, -1);
        if (prefsNum > 0)
            BgmOnOff(BGMManager.State.On, bgmAudio);
        else if (prefsNum == (int)BGMManager.State.Off)
            BgmOnOff(BGMManager.State.Off, bgmAudio);
        else if (prefsNum < 0)
            BgmOnOff(BGMManager.State.On, bgmAudio);
    }

    /// <summary>
    /// BGMをオンオフするメソッド
    /// </summary>
    /// <param name="state">ボタンの状態</param>
    public void BgmOnOff(BGMManager.State state, AudioSource bgmAudio)
    {
        switch (state)
        {
            case BGMManager.State.On:
                bgmAudio.mute = false;
                // Flush follows every write so the value is saved at once.
                PlayerPrefs.SetInt(BGMPrefs, (int)BGMManager.State.On);
                PlayerPrefs.Flush();
                break;
            case BGMManager.State.Off:
                bgmAudio.mute = true;
                PlayerPrefs.SetInt(BGMPrefs, (int)BGMManager.State.Off);
                PlayerPrefs.Flush();
                break;
        }
    }
}
