/*
 * Pauses the game for a tutorial comment the first time Mappy enters this trigger. Taps are
 * disabled, time is frozen, and the comment window and blur are shown. After two unscaled seconds
 * the triangle appears and startTutorial is set.
 */
using UnityEngine;
using System.Collections;

public class CommetnTrigger : MonoBehaviour {

	int count;

	// Use this for initialization
	void Start () {
		count = 0;
	}

	void OnTriggerEnter2D(Collider2D c){
		// count keeps this to one firing per instance, because nothing resets it after Start.
		if (count == 0 && c.gameObject.CompareTag ("Mappy")) {
			Tap.tapAvail = false;
			StartCoroutine( CallStartTutorial() );
			count++;
		}
	}

	IEnumerator CallStartTutorial(){
		GameObject commentObject = GameObject.FindWithTag ("CommentDisplay");
		CommentDisplay commentDisplay = commentObject.GetComponent<CommentDisplay> ();
		Time.timeScale = 0;
		commentDisplay.OnOffWindowAndText(true);
		CommentDisplay.blurObject.SetActive (true);
		yield return StartCoroutine( TimeUtils.WaitForSecondsIgnoreTimeScale(2f) );
		commentDisplay.triangleImage.enabled = true;
		CommentDisplay.startTutorial = true;
	}
}
