/*
 * Holds a flag that the FlashingOneSeconds coroutine clears after one second of scaled time.
 */
using UnityEngine;
using System.Collections;

public class Nyamco1000 : MonoBehaviour {


	bool flashingFlag;

	// Use this for initialization
	void Start () {
	
	}

	IEnumerator FlashingOneSeconds(){

		yield return new WaitForSeconds(1.0f);

		flashingFlag = false;

	}




}
