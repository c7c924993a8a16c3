/*
 * Pairs a BGM definition with its clip and renames the clip to the definition's key, so both
 * arguments must be non-null.
 */
using UnityEngine;

/// <summary>
/// サウンドの情報を扱うクラス
/// </summary>
[System.Serializable]
public class SoundInfo
{
    public BgmDefine define;
    public AudioClip clip;

    public SoundInfo(BgmDefine define, AudioClip clip)
    {
        this.define = define;
        this.clip = clip;

        this.clip.name = define.key;
    }
}
