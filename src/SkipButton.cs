/*
 * Ends the tutorial. When it was opened from Home, it just returns there. Otherwise it records the
 * first play, spends one life if any remain, and starts the Stage scene with Stage001.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SkipButton : MonoBehaviour
{
    public void OnClick()
    {
        var source = GetComponent<AudioSource>();
        var clip = source.clip;
        source.PlayOneShot(clip);
        TutorialController.tutorialFlag = false;
        if (TutorialController.fromHome)
        {
            SceneManager.LoadScene("Home");
        }
        else
        {
            SavePlayed();
            var myLife = PreviewLabs.PlayerPrefs.GetInt("Life", -1);
            // A missing key (-1) and a count of zero are both left unchanged, so this step never
            // lowers a value that is already at or below zero.
            if (myLife > 0)
            {
                myLife--;
                PreviewLabs.PlayerPrefs.SetInt("Life", myLife);
                PreviewLabs.PlayerPrefs.Flush();
            }
            StageGenerate.FileName = "Stage001";
            SceneManager.LoadScene("Stage");
        }
    }

    private void SavePlayed()
    {
        PreviewLabs.PlayerPrefs.SetInt("FirstPlay", 1);
        PreviewLabs.PlayerPrefs.Flush();
    }
}
