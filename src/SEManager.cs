/*
 * Applies and stores the sound-effect setting under "SE". Init reads the saved value and calls
 * SeOnOff. SeOnOff mutes or unmutes the AudioSource on each GameObject tagged GameController or
 * MainCamera, then saves 1 or 0. isSeOnOff reads the current setting straight from the
 * preferences. The class reuses BGMManager.State, and only On (1) and Off (0) do anything in the
 * switch.
 */
using UnityEngine;
using UnityEngine.Audio;
using PreviewLabs;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

/// <summary>
/// SEを管理するクラス
/// </summary>
public class SEManager
{
    public const string SEPrefs = "SE";
    /// <summary>
    /// Only an exact 0 reads as off; a missing key (-1) or any other number reads as on.
    /// </summary>
    public static bool isSeOnOff
    {
        get
        {
            int prefsNum = PlayerPrefs.GetInt(SEPrefs, -1);
            if (prefsNum > 0 || prefsNum < 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public void Init()
    {
        int prefsNum = PlayerPrefs.GetInt(SEPrefs, -1);
        // A positive value or a missing key applies On and rewrites the value as 1; 0 applies Off.
        if (prefsNum > 0)
            SeOnOff(BGMManager.State.On);
        else if (prefsNum == (int)BGMManager.State.Off)
            SeOnOff(BGMManager.State.Off);
        else if (prefsNum < 0)
            SeOnOff(BGMManager.State.On);
    }

    /// <summary>
    /// SEをオンオフするメソッド
    /// </summary>
    /// <param name="state">SEのオンオフ情報</param>
    public void SeOnOff(BGMManager.State state)
    {
        switch (state)
        {
            case BGMManager.State.On:
                // FindObjectsOfTypeAll also returns inactive objects, so sources on disabled
                // objects are changed too.
                Object[] objectOn = Resources.FindObjectsOfTypeAll(typeof(GameObject));
                foreach (GameObject gameObj in objectOn)
                {
                    // GetComponent returns only the first AudioSource on each object.
                    AudioSource audioSource = gameObj.GetComponent<AudioSource>();
                    if (audioSource != null)
                    {
                        // Only these two tags are touched; sources on objects with any other tag
                        // keep their mute state.
                        if (gameObj.CompareTag("GameController") || gameObj.CompareTag("MainCamera"))
                        {
                            audioSource.mute = false;
                        }
                    }
                }
                PlayerPrefs.SetInt(SEPrefs, (int)BGMManager.State.On);
                PlayerPrefs.Flush();
                break;

            case BGMManager.State.Off:
                Object[] objectOff = Resources.FindObjectsOfTypeAll(typeof(GameObject));
                foreach (GameObject gameObj in objectOff)
                {
                    AudioSource audioSource = gameObj.GetComponent<AudioSource>();
                    if (audioSource != null)
                    {
                        if (gameObj.CompareTag("GameController") || gameObj.CompareTag("MainCamera"))
                        {
                            audioSource.mute = true;
                        }
                    }
                }
                PlayerPrefs.SetInt(SEPrefs, (int)BGMManager.State.Off);
                PlayerPrefs.Flush();
                break;
        }
    }
}
