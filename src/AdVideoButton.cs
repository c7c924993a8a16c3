/*
 * Runs a rewarded video: a click mutes the music, grants one life, shows the ad panel and polls
 * until the Adfurikun video is ready. Its finish callback adds up to RecoveryLimit lives, restores
 * portrait orientation and, off the result screen, the saved music setting. VideoFinishClick then
 * either closes the panel or, on the result screen, spends a life and reloads or advances the
 * stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PreviewLabs;
using UnityEngine.SceneManagement;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class AdVideoButton : MonoBehaviour {

    [SerializeField] private GameObject adVideoObj;
    private const int RecoveryLimit = 2;
    private const int RecoveryMinLimit = 1;
    private AdfurikunMovieRewardUtility adfuriUtil;
	public bool clicked;
	public bool resultFlag;
    public bool nextFlag;
    public bool continueFlag;


    public void VideoIconClick()
    {
		//AudioManager
        GameObject audio = GameObject.FindWithTag("AudioManager");
        AudioSource bgm = audio.GetComponent<AudioSource>();
        bgm.mute = true;

        //クリック音
        AudioSource audioSource = this.GetComponent<AudioSource>();
        AudioClip audioClip = audioSource.clip;
        audioSource.PlayOneShot(audioClip);

        //テスト
        int life = PlayerPrefs.GetInt("Life", -1);
        // Adds one life before the video starts, up to the maximum of 5, so a reward that never
        // arrives still leaves this extra life.
        PlayerPrefs.SetInt("Life", System.Math.Min(life + 1, LifeManage.LifeMax));
        PlayerPrefs.Flush();

        adVideoObj.SetActive(true);
        AdfurikunMovieRewardUtility.instance.setMovieRewardSrcObject(gameObject);

        //テスト用
        StartCoroutine(MovieStart());
    }

    /// <summary>
    /// Checks readiness once per frame and plays the reward video on the first frame it is
    /// prepared, then ends; until then it keeps yielding.
    /// </summary>
    public IEnumerator MovieStart()
    {
        while (true)
        {
            if (AdfurikunMovieRewardUtility.instance.isPreparedMovieReward())
            {
                AdfurikunMovieRewardUtility.instance.playMovieReward();
                break;
            }
            yield return null;
        }
    }

    public void VideoFinishClick()
    {
		if (resultFlag) {
            int life = PlayerPrefs.GetInt("Life", -1);
            life--;
            PlayerPrefs.SetInt("Life", life);
            PlayerPrefs.Flush();

            // Without continueFlag the DataManager singleton reference is cleared and its
            // GameObject destroyed, so the next scene does not find the old instance.
            if (!continueFlag) {
                if (DataManager.instance != null){
                    DataManager.instance = null;
                    GameObject gameObj = GameObject.Find("DataManager");
                    Destroy(gameObj);
                }
                continueFlag = false;
			}
			if (nextFlag) {
				string StageName = StageGenerate.FileName;
				// The name needs at least eight characters; the three characters after "Stage" are
				// parsed, e.g. Stage007 gives 7, becomes 8 and is written back as Stage008 before
				// loading.
				string sectionNumber = StageName.Substring (5, 3);
				int num;
				bool result = int.TryParse (sectionNumber, out num);
				if (result) {
					num++;
					StageName = "Stage" + string.Format ("{0:000}", num);
					StageGenerate.FileName = StageName;
					SceneManager.LoadScene ("Stage");

				} else {
					// A name whose digits don't parse sends the player Home instead.
					SceneManager.LoadScene ("Home");
				}
				nextFlag = false;
			} else {
				SceneManager.LoadScene ("Stage");
			}

		} else {
        	adVideoObj.SetActive(false);
		}
    }

    //結果を取得するコールバック処理
    private void MovieRewardCallback(ArrayList vars)
    {
		// vars holds the status code first, then two identifier strings; only the finish status
		// changes anything.
		int re = (int)vars[0];    //結果が返却
		//まあいらない情報ｗ
		string ad_id = (string)vars[1];
		string app_id = (string)vars[2];



		switch ((AdfurikunMovieRewardUtility.ADF_MovieStatus)re)
		{
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.finish:

			//見ると Lifeが 2　回復する

			int life = PlayerPrefs.GetInt("Life", -1);
			// Adds RecoveryLimit and caps at LifeMax: if LifeMax were 5, a life of 4 gives 6,
			// which is stored as 5.
			int Recovery = life +RecoveryLimit;
			if (Recovery >= LifeManage.LifeMax) {
				PlayerPrefs.SetInt ("Life", LifeManage.LifeMax);
				PlayerPrefs.Flush ();
			} else {
				PlayerPrefs.SetInt ("Life", Recovery);
				PlayerPrefs.Flush ();
			}


			Screen.orientation = ScreenOrientation.Portrait;
            // Off the result screen the music is unmuted unless the saved BGM setting is Off,
            // undoing the mute from VideoIconClick.
            if (!resultFlag) {
	            GameObject audio = GameObject.FindWithTag("AudioManager");
		        AudioSource bgm = audio.GetComponent<AudioSource>();
			    bgm.mute = PlayerPrefs.GetInt(BGMManager.BGMPrefs, -1) == (int)BGMManager.State.Off;
			}

			break;
		}
    }
}
