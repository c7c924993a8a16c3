/*
 * Plays the click sound, then waits one second through TimeUtils.WaitForSecondsIgnoreTimeScale
 * rather than WaitForSeconds, whose scaled wait would not end at timeScale 0, before loading
 * CollectionRoot.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using PreviewLabs;

public class CollectionButton : MonoBehaviour
{
    private const string CollectionRootScene = "CollectionRoot";

    public void OnClick()
    {
        AudioSource audioSource = this.GetComponent<AudioSource>();
        audioSource.PlayOneShot(audioSource.clip);
        StartCoroutine(TransitionScene());
    }

    private IEnumerator TransitionScene()
    {

        yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(1.0f));
        SceneManager.LoadScene(CollectionRootScene);
    }
}
