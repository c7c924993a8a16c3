/*
 * Plays its own click sound and sets the linked ContinueGauge's fill to zero, so that gauge's next
 * Update treats the countdown as finished.
 */
using UnityEngine;

public class ContinueSkipButton : MonoBehaviour {
    [SerializeField]
	private ContinueGauge continueGauge;

    public void OnClick()
    {
        // AudioSourceを取得してくる
        var audio = GetComponent<AudioSource>();
        // 効果音を鳴らす
        var audioClip = audio.clip;
        audio.PlayOneShot(audioClip);

        continueGauge.circleImage.fillAmount = 0f;
    }
}
