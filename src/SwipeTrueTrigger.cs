/*
 * On every entry by Mappy, this trigger freezes game time and shows the comment window and blur.
 * After one unscaled second it shows the triangle and sets CommentDisplay.startTutorial.
 */
using UnityEngine;
using System.Collections;

public class SwipeTrueTrigger : MonoBehaviour {

	int count;

	// Use this for initialization
	void Start () {
		count = 0;
	}

	void OnTriggerEnter2D(Collider2D c){
		if (c.gameObject.CompareTag ("Mappy")) {
			StartCoroutine (CallTutorialEnd ()); 
		}
	}

	IEnumerator CallTutorialEnd(){
		GameObject commentObj = GameObject.FindWithTag ("CommentDisplay");
		CommentDisplay commentDisplay = commentObj.GetComponent<CommentDisplay> ();
		Time.timeScale = 0;
		commentDisplay.OnOffWindowAndText(true);
		CommentDisplay.blurObject.SetActive (true);
		yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(1f) );
		commentDisplay.triangleImage.enabled = true;
		CommentDisplay.startTutorial = true;
	}
}
