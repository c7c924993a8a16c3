// Stand-in for the Adfurikun ad SDK's rewarded video (not rebuilt): a video is always ready, and
// playing it logs an `ad` line and reports to the registered object that it was watched to its end.
using System.Collections;
using UnityEngine;

public class AdfurikunMovieRewardUtility
{
    public enum ADF_MovieStatus { NotPrepared, PrepareSuccess, StartPlaying, finish, close, error }

    public static readonly AdfurikunMovieRewardUtility instance = new AdfurikunMovieRewardUtility();
    const string AppId = "stand-in-app";
    const string AdId = "stand-in-ad";
    GameObject callbackObject;

    public void setMovieRewardSrcObject(GameObject go) { callbackObject = go; }

    public bool isPreparedMovieReward() { return true; }

    public void playMovieReward()
    {
        Engine.Log("ad reward video");
        if (callbackObject != null)
            callbackObject.SendMessage("MovieRewardCallback", new ArrayList { (int)ADF_MovieStatus.finish, AppId, AdId });
    }
}
