/*
 * UI toggle for sound effects, the counterpart of BGMOnOffButton with the two roles swapped. Start
 * shows the saved "SE" state and stores On when the key is missing. OnClick plays the button's
 * clip, flips SE, reads the BGM value through BGMOnOffButton.BGMPrefs, selects the mixer snapshot
 * for the pair and saves SE. It acts only through the mixer and does not call SEManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using PreviewLabs;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class SEOnOffButton : MonoBehaviour
{
    public enum State
    {
        Off,
        On
    }

    public const string SEPrefs = "SE";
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
        int num = PlayerPrefs.GetInt(SEPrefs, -1);
        if (num < 0)
        {
            OnText.SetActive(true);
            OffText.SetActive(false);
            num = (int)State.On;
            PlayerPrefs.SetInt(SEPrefs, num);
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

        // If the BGM key is missing, BGM_num is -1, no snapshot branch matches, and only the SE
        // value is saved.
        int BGM_num = PlayerPrefs.GetInt(BGMOnOffButton.BGMPrefs, -1);
        // A missing SE key counts as On, so the first click turns effects Off.
        int SE_num = PlayerPrefs.GetInt(SEPrefs, -1);
        //SEがオンの場合はオフにし、逆も同様
        if (SE_num < 0)
        {
            OnText.SetActive(false);
            OffText.SetActive(true);
            SE_num = (int)State.Off;
        }
        else if (SE_num == (int)SEOnOffButton.State.On)
        {
            OnText.SetActive(false);
            OffText.SetActive(true);
            SE_num = (int)SEOnOffButton.State.Off;
        }
        else if (SE_num == (int)SEOnOffButton.State.Off)
        {
            OnText.SetActive(true);
            OffText.SetActive(false);
            SE_num = (int)SEOnOffButton.State.On;
        }

        // Example: SE turned Off while BGM is 1 selects "SEoff"; TransitionTo(0f) applies it at
        // once.
        if (SE_num == (int)State.On && BGM_num == (int)State.On)
        {
            var PlayingCh = audioManager.FindSnapshot("Playing");
            PlayingCh.TransitionTo(0f);
        }
        else if (SE_num == (int)State.On && BGM_num == (int)State.Off)
        {
            var BGMoff = audioManager.FindSnapshot("BGMoff");
            BGMoff.TransitionTo(0f);
        }
        else if (SE_num == (int)State.Off && BGM_num == (int)State.On)
        {
            var SEoff = audioManager.FindSnapshot("SEoff");
            SEoff.TransitionTo(0f);
        }
        else if (SE_num == (int)State.Off && BGM_num == (int)State.Off)
        {
            var Stopped = audioManager.FindSnapshot("Stopped");
            Stopped.TransitionTo(0f);
        }

        PlayerPrefs.SetInt(SEPrefs, SE_num);
        PlayerPrefs.Flush();
    }
}
