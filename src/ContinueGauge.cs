/*
 * Runs a continue countdown on a circular Image and, once its fill is empty, stops the parent's
 * BGM and hands off to the result screen. StartResult waits half a second of unscaled time, sends
 * ShowResult with Star.None to the game controller object, then deactivates the parent continue
 * object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ContinueGauge : MonoBehaviour {
    private const string ShowResultMethod = "ShowResult";

    [SerializeField]
	private GameObject gameControllerObj;

    private GameController gameController;
  
    public Image circleImage;
  

    // Use this for initialization
	void Start () {
        gameController = gameControllerObj.GetComponent<GameController>();
        circleImage = GetComponent<Image>();
        //ゲームの時間を通常時間にする
        Time.timeScale = 1.0f;
  }
	
	// Update is called once per frame
	void Update () {
        
        if (!gameController.continueClicked)
        {
            // The fill only drains while continueClicked is false. At 0.125 per scaled second, a
            // full gauge of 1 reaches 0 after 8 seconds at time scale 1.
            circleImage.fillAmount -= 0.125f * Time.deltaTime;
        }

        if (circleImage.fillAmount <= 0f)
        {
            AudioSource BGM = transform.parent.GetComponent<AudioSource>();
            BGM.Stop();
            StartCoroutine(StartResult());
        }
	}

    private IEnumerator StartResult()
    {
        // The unscaled wait still completes when Time.timeScale is 0.
        yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(0.5f));

        var star = GameController.Star.None;
        gameControllerObj.SendMessage(ShowResultMethod, star);

        var continueObject = transform.parent.gameObject;
        continueObject.SetActive(false);
    }
}
