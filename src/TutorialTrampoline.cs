/*
 * Drives a tutorial trampoline: a Foot contact plays a sound and bounce animation and sends
 * TrampolineCollisionEnter with LRflag (1 left, 2 middle, 3 right) to the foot. A Mappy contact
 * counts a use through GameController.CheckTrampolineCount, after which the shared isTrampoline
 * gate stays closed until CountAvailFlag reopens it. Counters and flags are static, so all
 * trampolines share them and every Start resets the count and swipeFlag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using mehm;

[RequireComponent(typeof(BoxCollider2D))]
public class TutorialTrampoline : MonoBehaviour {
	[SerializeField]
	private bool isLeft;//常時true
	[SerializeField]
	private bool isMiddle;//常時false
	private const string FootCollisionEnter = "TrampolineCollisionEnter";
	private const string LeftTrampolineAnim = "LeftTrampoline";
	private const string RightTrampolineAnim = "RightTrampoline";
	private const string DefaultAnim = "Default";

	//接地しているかどうか（空中ジャンプ防止）
	private static bool isTrampoline;
	//トランポリンを利用した回数
	private static int trampolineCount;
	//チュートリアルテキストが出ているかどうか
	public static bool swipeFlag;
	//気にしなくてよい
	public int LRflag;

	private Animator animator;
	private Vector2 initPosition;

	void Start(){
		swipeFlag = false;
		animator = GetComponent<Animator> ();
		initPosition = transform.position;
		trampolineCount = 0;
		if(isLeft){
			LRflag = 1;
		}
		else if(isMiddle){
			LRflag = 2;
		}
		else{
			LRflag = 3;
		}
		CountAvailFlag();
	}
	void OnTriggerEnter2D(Collider2D c){		
		//ミューキーズがトランポリン上を通過するとトランポリンを踏んだことにされるので、ミューキーズを例外処理する。（ここにフラグを立てないとカウントされる）

		if (c.gameObject.CompareTag ("Mappy")) {
			if (isTrampoline) {
				trampolineCount++;
				GameController.CheckTrampolineCount (trampolineCount);
				//連続でトランポリンを踏めないようにする

				isTrampoline = false;
			}
		}
		//足がトランポリンに当たった場合

		if (!c.gameObject.CompareTag ("Foot"))
			return;
		// swipeFlag is cleared inside CallSwipeAnim, so the swipe tutorial shows once each time
		// the flag is set.
		if (swipeFlag) {
			StartCoroutine (CallSwipeAnim ());
		}

		AudioClip audioClip = GetComponent<AudioSource>().clip;
		GetComponent<AudioSource>().PlayOneShot(audioClip);  


		if (isLeft) {
			animator.SetTrigger(LeftTrampolineAnim);
		}               
		else if (isMiddle){
			// Middle trampolines reuse the left animation.
			animator.SetTrigger(LeftTrampolineAnim);
		}
		else {
			animator.SetTrigger(RightTrampolineAnim);
		}

		c.gameObject.SendMessage(TutorialTrampoline.FootCollisionEnter , LRflag);
	}
	//実行を遅らせる

	private IEnumerator CallSwipeAnim(){		
		GameObject commentObj = GameObject.FindWithTag ("CommentDisplay");
		CommentDisplay commentDisplay = commentObj.GetComponent<CommentDisplay> ();
		swipeFlag = false;
		// timeScale 0 pauses the game, so the two-second wait goes through
		// TimeUtils.WaitForSecondsIgnoreTimeScale, and startTutorial is set only after it.
		Time.timeScale = 0;
		commentDisplay.trampolinePanelImage.enabled = true;
		commentDisplay.tutorialText.enabled = true;
		CommentDisplay.blurObject.SetActive (true);
		yield return StartCoroutine (TimeUtils.WaitForSecondsIgnoreTimeScale (2f));
		commentDisplay.triangleImage.enabled = true;
		CommentDisplay.startTutorial = true;
	}

	//足がトランポリンに当たる度に行う初期化処理
	public static void CountAvailFlag(){
		isTrampoline = true;
	}

	private void TrampolineStart(){
		transform.position = initPosition;
	}

	/// <summary>
	/// TrampolineFinish lowers the body by 0.2 and AdjustFlipY raises it by 0.2, so the pair
	/// cancels; TrampolineStart snaps back to the position saved in Start.
	/// </summary>
	private void TrampolineFinish(){
		var pos = transform.position;
		pos.y -= 0.2f;
		transform.position = pos;   
		GetComponent<Animator>().SetTrigger(DefaultAnim);     
	}

	private void AdjustFlipY(){
		var pos = transform.position;
		pos.y += 0.2f;
		transform.position = pos;
	}
}
