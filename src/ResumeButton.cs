/*
 * Plays a click sound and undoes PauseButton's pause: hides its popup and blur, re-enables taps
 * and sets MainCamera.TimeUnit to 0.25. It restores time scale 1 only when timeStopped shows the
 * game was not already stopped.
 */
using UnityEngine;
using UnityEngine.UI;
using PreviewLabs;

public class ResumeButton : MonoBehaviour {
	[SerializeField]
	private PauseButton pauseButton;

	public void OnClick()
    {
		// AudioSourceを取得してくる
		AudioSource audio = GetComponent<AudioSource> ();
		// 効果音を鳴らす
		audio.PlayOneShot(audio.clip);



        pauseButton.pausePopup.SetActive(false);
        pauseButton.blurObject.SetActive(false);

        Tap.tapAvail = true;

        MainCamera.TimeUnit = 0.25f;
        
        if(!pauseButton.timeStopped)
        {
            Time.timeScale = 1.0f;
        }
        
    }
}
