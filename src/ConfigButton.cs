/*
 * Plays the button's own AudioSource clip as a click sound, then activates the assigned config
 * object.
 */
using UnityEngine;
using UnityEngine.UI;
using PreviewLabs;

public class ConfigButton : MonoBehaviour {
    [SerializeField]
	private GameObject configObject;

    public void OnClick(){
        // AudioSourceを取得してくる
        AudioSource audio = GetComponent<AudioSource>();
        // 効果音を鳴らす
        audio.PlayOneShot(audio.clip);

        configObject.SetActive(true);
    }
}
