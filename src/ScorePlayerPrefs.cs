/*
 * Start and Update are empty, so the component does nothing at runtime.
 */
using UnityEngine;

public class ScorePlayerPrefs : MonoBehaviour {// スコアを含む情報を取得する為のスクリプト。
	
	void Start () {
	}
	void Update () {
	}
}
