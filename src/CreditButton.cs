/*
 * Plays a click sound and sets StaffRoll.fromHome to true before loading the StaffRoll scene, so
 * that scene can read the flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreditButton : MonoBehaviour {
    public void OnClick()
    {
        // AudioSourceを取得してくる
        AudioSource audio = GetComponent<AudioSource>();
        // 効果音を鳴らす
        AudioClip clip = audio.clip;
        audio.PlayOneShot(clip);
        StaffRoll.fromHome = true;
        SceneManager.LoadScene("StaffRoll");
    }
}
