/*
 * Serializable record that names a BGM by key and holds its start, loop and end times as floats.
 */
using UnityEngine;

/// <summary>
/// BGMの情報を扱うクラス
/// </summary>
[System.Serializable]
public class BgmDefine
{
    public string key;
    public float startTime;
    public float loopTime;
    public float endTime;
}
