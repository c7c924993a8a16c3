/*
 * UI toggle for background music. Start shows the On or Off label for the saved "BGM" value and
 * stores On when the key is missing. OnClick plays the button's own clip, flips the BGM value, and
 * reads the "SE" value written by the SE toggle. It then moves the AudioMixer to one of four
 * snapshots that match the two flags, and finally saves the new BGM value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using PreviewLabs;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

/// <summary>
/// BGMのオンオフを管理するスクリプト
/// </summary>
public class BGMOnOffButton : MonoBehaviour
{
    /// <summary>
    /// Off is 0 and On is 1, the same numbers BGMManager writes under the same key.
    /// </summary>
    public enum State
    {
        Off,
        On
    }
    public const string BGMPrefs = "BGM";
    [SerializeField]
    GameObject OnText;
    [SerializeField]
    GameObject OffText;

    //ミキサー
    [SerializeField]
    AudioMixer audioManager;

    void Start()
    {
        // Any negative value counts as missing; a value above 1 changes neither label.
        int num = PlayerPrefs.GetInt(BGMPrefs, -1);
        if (num < 0)
        {
            OnText.SetActive(true);
            OffText.SetActive(false);
            num = (int)State.On;
            PlayerPrefs.SetInt(BGMPrefs, num);
            PlayerPrefs.Flush();
        }
        else if (num == 1)
        {
            OnText.SetActive(true);
            OffText.SetActive(false);
        }
        else if (num == 0)
        {
            OnText.SetActive(false);
            OffText.SetActive(true);
        }
    }

    /// <summary>
    /// オンオフを切り替えてオブジェクトの名前も切り替えるメソッド
    /// </summary>
    public void OnClick()
    {
        AudioSource audio = GetComponent<AudioSource>();
        audio.PlayOneShot(audio.clip);

        // A missing BGM key counts as On, so the first click turns music Off; a value above 1 is
        // left unflipped.
        int BGM_num = PlayerPrefs.GetInt(BGMPrefs, -1);
        // If the SE key is missing, SE_num stays -1, no snapshot branch matches and the mixer
        // keeps its current snapshot, though the BGM value is still saved.
        int SE_num = PlayerPrefs.GetInt("SE", -1);
        //BGMがオンの場合はオフにし、逆も同様
        if (BGM_num < 0)
        {
            OnText.SetActive(false);
            OffText.SetActive(true);
            BGM_num = (int)State.Off;
        }
        else if (BGM_num == (int)BGMOnOffButton.State.On)
        {
            OnText.SetActive(false);
            OffText.SetActive(true);
            BGM_num = (int)BGMOnOffButton.State.Off;
        }
        else if (BGM_num == (int)BGMOnOffButton.State.Off)
        {
            OnText.SetActive(true);
            OffText.SetActive(false);
            BGM_num = (int)BGMOnOffButton.State.On;
        }

        // Each name must match a snapshot in the mixer, and TransitionTo(0f) switches at once; for
        // example, BGM turned On while SE is 0 selects "SEoff".
        if (BGM_num == (int)State.On && SE_num == (int)State.On)
        {
            var PlayingCh = audioManager.FindSnapshot("Playing");
            PlayingCh.TransitionTo(0f);
        }
        else if (BGM_num == (int)State.On && SE_num == (int)State.Off)
        {
            var SEoff = audioManager.FindSnapshot("SEoff");
            SEoff.TransitionTo(0f);
        }
        else if (BGM_num == (int)State.Off && SE_num == (int)State.On)
        {
            var BGMoff = audioManager.FindSnapshot("BGMoff");
            BGMoff.TransitionTo(0f);
        }
        else if (BGM_num == (int)State.Off && SE_num == (int)State.Off)
        {
            var Stopped = audioManager.FindSnapshot("Stopped");
            Stopped.TransitionTo(0f);
        }

        PlayerPrefs.SetInt(BGMPrefs, BGM_num);
        PlayerPrefs.Flush();
    }
}
