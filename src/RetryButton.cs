/*
 * Spends one stored life to restart the Stage scene, or shows the blur and error objects when no
 * lives remain. A coroutine holds the reload until LifeDummy reports that its animation has
 * finished.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RetryButton : MonoBehaviour
{
    [SerializeField]
    private GameObject blurObject;
    [SerializeField]
    private GameObject errorObject;
    private bool lifeSpent;     // A retry already spent its life and waits for the reload.

    public void OnClick()
    {
        if (lifeSpent)
        {
            return;
        }
        // A missing key reads as -1, so it falls into the no-life branch below.
        var myLife = PreviewLabs.PlayerPrefs.GetInt("Life", -1);

        var source = GetComponent<AudioSource>();
        var clip = source.clip;
        source.PlayOneShot(clip);

        if (myLife <= 0)
        {
            blurObject.SetActive(true);
            errorObject.SetActive(true);
        }
        else
        {
            if (DataManager.instance != null)
            {
                DataManager.instance = null;
                var obj = GameObject.Find("DataManager");
                Destroy(obj);
            }
            // Set before the coroutine starts, so further clicks during the wait cannot spend a
            // second life.
            lifeSpent = true;
            myLife--;
            PreviewLabs.PlayerPrefs.SetInt("Life", myLife);
            PreviewLabs.PlayerPrefs.Flush();
            StartCoroutine(WaitFinishLifeAnim());
        }
    }

    private IEnumerator WaitFinishLifeAnim()
    {
        while (true)
        {
            if (LifeDummy.lifeAnimFinished)
            {
                SceneManager.LoadScene("Stage");
                // Cleared so that the next wait starts from false.
                LifeDummy.lifeAnimFinished = false;
                break;
            }
            yield return null;
        }
    }
}
