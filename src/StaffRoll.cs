/*
 * Scrolls the credits from top to bottom each frame, faster while the pointer is held, then fades
 * to opaque and leaves. When entered from Home, it enables the camera's listener and mutes the
 * tagged audio manager, then undoes the mute on the way back to Home. Otherwise it unloads its own
 * scene and sets GameController.resultAvail.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class StaffRoll : MonoBehaviour
{
    public const string StaffRollScene = "StaffRoll";
    /// <summary>
    /// Set by the caller before this scene loads and cleared on the way back to Home.
    /// </summary>
    public static bool fromHome;

    private ScrollRect staffRoll;
    [SerializeField]
    private Image fadeImage;
    private float scrollSpeed = 0.0005f;

    private IEnumerator Start()
    {
        if (fromHome)
        {
            var audioListener = Camera.main.GetComponent<AudioListener>();
            audioListener.enabled = true;
            var soundManager = GameObject.FindWithTag("AudioManager");
            var audioSource = soundManager.GetComponent<AudioSource>();
            audioSource.mute = true;
        }
        staffRoll = GetComponent<ScrollRect>();
        // 1 is the top. At 0.0005 per frame, reaching 0 takes 2000 frames; at the pressed speed of
        // 0.005 it takes only 200.
        staffRoll.verticalNormalizedPosition = 1;

        while (true)
        {
            if (Input.GetMouseButtonDown(0))
            {
                scrollSpeed = 0.005f;
            }

            if (Input.GetMouseButtonUp(0))
            {
                scrollSpeed = 0.0005f;
            }

            if (staffRoll.verticalNormalizedPosition < 0)
            {
                yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(0.5f));
                while (true)
                {

                    // Starting from alpha 0, steps of 0.03 pass 1 after 34 frames, at 1.02.
                    if (fadeImage.color.a > 1f)
                    {
                        break;
                    }
                    var fadeColor = fadeImage.color;
                    fadeColor.a += 0.03f;
                    fadeImage.color = fadeColor;
                    yield return null;
                }
                if (fromHome)
                {
                    SceneManager.LoadScene("Home");
                    fromHome = false;
                    var soundManager = GameObject.FindWithTag("AudioManager");
                    var audioSource = soundManager.GetComponent<AudioSource>();
                    audioSource.mute = false;
                }
                else
                {
                    SceneManager.UnloadScene(StaffRollScene);
                    GameController.resultAvail = true;
                }
            }
            else
            {
                staffRoll.verticalNormalizedPosition -= scrollSpeed;
            }
            yield return null;
        }
    }


}
