/*
 * Shows the TimeUp child when timeUpFlag is set, plays the jingle, waits one unscaled second, then
 * starts WaitJingle. After that, each frame a click stops the jingle and its timer, sends
 * ShowResult with Star.None and hides the window. Otherwise the loop ends once WaitJingle has done
 * the same and set endJingle.
 */
using UnityEngine;
using System.Collections;

/**
 * 機能; GameOverウィンドウを表示する
 * @parm なし
 * @return なし
 */
public class GameOverWindow : MonoBehaviour {

    private const string ShowResultMethod = "ShowResult";

    [SerializeField]
    private GameController gameController;

    //自身のオーディオソース
    private AudioSource audioSource;

    //オーディオのクリップ長さ
    private float audioLength;

    //オーディオが終了したらtrueにする
    private bool endJingle;

    /*
    1. ゲームオーバーウィンドウを表示
    */
    IEnumerator Start () {
        // GameOverウィンドウを表示する際に、タイムアップの場合は
        // タイムアップフラグを表示する
        if(gameController.timeUpFlag){
            transform.FindChild("TimeUp").gameObject.SetActive(true);
        }

        audioSource = GetComponent<AudioSource>();
		AudioClip clip=audioSource.clip;
        audioSource.PlayOneShot(clip);
		// The jingle clip's length minus one second, waited after the one-second pause. For a 3.5
		// s clip the result appears about 3.5 s after playback starts.
		this.audioLength=clip.length-1;
		//Jingleが終了するのを検知するために、Jingle終了後に結果を表示するコルーチンを用意する
		IEnumerator waitJingle = WaitJingle();
        //1.直接ResultWindow表示を呼ぶ代わりに、終了ボタン押下を待つ
        yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(1.0f));
		StartCoroutine(waitJingle);
		while(true){
			//表示されて画面が押されたらJingleをキャンセルして結果を表示する
			if (Input.GetMouseButtonDown(0)) {
				StopCoroutine(waitJingle);
				this.audioSource.Stop();
                var star = GameController.Star.None;
                this.gameController.SendMessage(ShowResultMethod, star);
                
				// Deactivating this object also ends this Start loop.
				this.gameObject.SetActive(false);
			}
			if(this.endJingle){
				break;
			}
			yield return null;
		}
	}
    /** 終了Jingleが終了するのを待機してから結果を表示する
     * @return コルーチン用に*/
    private IEnumerator WaitJingle(){
		//clipの長さだけ待つ
		yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(this.audioLength));
		this.audioSource.Stop();
		this.endJingle=true;
        var star = GameController.Star.None;
        this.gameController.SendMessage(ShowResultMethod, star);
        
		this.gameObject.SetActive(false);
	}
}
