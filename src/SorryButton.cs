/*
 * Grants one life and starts a reward video from the AdButton child, then hides the blur and the
 * error dialog.
 */
using UnityEngine;

public class SorryButton : MonoBehaviour
{
    [SerializeField]
    private GameObject blurObject;
    [SerializeField]
    private GameObject errorDialogObject;
    [SerializeField]
    private GameObject adVideoObj;

    public void OnClick()
    {
        var myLife = PreviewLabs.PlayerPrefs.GetInt("Life", -1);
        // Adds to the stored value, so a missing key (-1) becomes 0 rather than 1.
        PreviewLabs.PlayerPrefs.SetInt("Life", myLife + 1);
        PreviewLabs.PlayerPrefs.Flush();
        adVideoObj.SetActive(true);

        var adButton = adVideoObj.transform.FindChild("AdButton").GetComponent<AdVideoButton>();
        // The reward utility receives the button's object before MovieStart runs.
        AdfurikunMovieRewardUtility.instance.setMovieRewardSrcObject(adButton.gameObject);
        StartCoroutine(adButton.MovieStart());
        blurObject.SetActive(false);
        errorDialogObject.SetActive(false);
    }
}
