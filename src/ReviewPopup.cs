/*
 * Counts visits per day in a static counter and shows the review prompt on the second visit of a
 * day, unless the player has already accepted it. Ok stores the accepted flag and opens the store
 * link. No only hides the prompt, so it can appear again on a later day.
 */
using UnityEngine;

public class ReviewPopup : MonoBehaviour
{
    private const string ReviewCheck = "ReviewCheck";
    private const string Reviewed = "Reviewed";

    private const string APP_ID = "YOUR_APP_ID";
    private const string IOS_URL = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=" + APP_ID + "&onlyLatestVersion=true&pageNumber=0&sortOrdering=1&type=Purple+Software";
    private const string ANDROID_URL = "market://details?id=" + APP_ID;

    /// <summary>
    /// Static, so the count survives scene loads but starts at zero on each launch.
    /// </summary>
    public static int homeCount;

    [SerializeField]
    private GameObject reviewPopup;
    [SerializeField]
    private GameObject blurObj;

    private void Start()
    {
        var reviewed = PreviewLabs.PlayerPrefs.GetInt(Reviewed, -1);
        if (reviewed == 1)
        {
            return;
        }

        var now = System.DateTime.Now;
        // With no stored day the default equals today, so the first visit ever counts as a
        // same-day visit and homeCount goes from 0 to 1.
        var reviewDay = PreviewLabs.PlayerPrefs.GetInt(ReviewCheck, now.Day);
        if (reviewDay == now.Day)
        {
            homeCount++;
        }
        else
        {
            PreviewLabs.PlayerPrefs.SetInt(ReviewCheck, now.Day);
            PreviewLabs.PlayerPrefs.Flush();
            homeCount = 1;
        }

        // This is an equality test, so the third and later visits that day show nothing.
        if (homeCount == 2)
        {
            reviewPopup.SetActive(true);
            blurObj.SetActive(true);
        }
    }

    public void Ok()
    {
        PreviewLabs.PlayerPrefs.SetInt(Reviewed, 1);
        PreviewLabs.PlayerPrefs.Flush();
        Application.OpenURL(ANDROID_URL);
        reviewPopup.SetActive(false);
        blurObj.SetActive(false);
    }

    public void No()
    {
        reviewPopup.SetActive(false);
        blurObj.SetActive(false);
    }
}
