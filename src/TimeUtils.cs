using System.Collections;
using UnityEngine;

/// <summary>
/// 時間関係の補助。
/// </summary>
public static class TimeUtils
{
    /// <summary>
    /// Waits that many seconds of real time, so it also ends while Time.timeScale is 0.
    /// </summary>
    public static IEnumerator WaitForSecondsIgnoreTimeScale(float seconds)
    {
        float startTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - startTime < seconds)
        {
            yield return null;
        }
    }
}
