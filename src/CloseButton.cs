/*
 * Closes the config panel on click: plays the button's clip, hides the panel and, if assigned, the
 * blur overlay, and clears continueClicked when a GameController is linked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

    public class CloseButton : MonoBehaviour {
        [SerializeField] private GameObject config;
        [SerializeField] private GameObject blur;
		[SerializeField] private GameController gameController;

        public void OnClick()
        {
            AudioSource audioSource = this.GetComponent<AudioSource>();
            AudioClip audioClip = audioSource.clip;
            audioSource.PlayOneShot(audioClip);
			config.SetActive(false);
            if (blur != null){
                blur.SetActive(false);
            }

            if (gameController != null) {
                gameController.continueClicked = false;
            }
        }
}
