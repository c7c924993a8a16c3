/*
 * When a collider tagged Mappy enters, the object named Main Camera is found on every hit and sent
 * RedirectedCameraScroll with that collider's Mappy component.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollTrigger : MonoBehaviour
{
	const string MainCameraObjName = "Main Camera";		// メインカメラの名前
	const string CameraScroll = "RedirectedCameraScroll";	// カメラのスクロール開始メソッドの名前	
	MainCamera mainCamera;								// メインカメラのオブジェクト

	void OnTriggerEnter2D (Collider2D c)
	{
		if (c.gameObject.CompareTag("Mappy"))							// Mappyがぶつかった時
		{
			Character mappyCollider = c.gameObject.GetComponent<Mappy>();
			mainCamera = GameObject.Find(MainCameraObjName).GetComponent<MainCamera>();
			mainCamera.SendMessage(CameraScroll, mappyCollider);		// MainCameraのCameraScrollメソッドを開始
		}
	}
}
