// Stand-in for the Adfurikun ad SDK's banner and interstitial calls (not rebuilt): each call is
// logged as an `ad` line; no ad is shown.
using UnityEngine;

public class AdfurikunUtility
{
    public static readonly AdfurikunUtility instance = new AdfurikunUtility();

    public void showBannerAd(int index) { Engine.Log("ad banner " + index); }

    public void showIntersAd(GameObject callbackObject, int index) { Engine.Log("ad interstitial " + index); }
}
