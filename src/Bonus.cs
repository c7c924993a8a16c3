/*
 * Runs an endless coroutine that cycles the material of the first two child sprites from green to
 * yellow to orange and back to green, one step per pass.
 */
using UnityEngine;
using System.Collections;

// 練習用のシーンにだけある処理を行うスクリプト。
public class Bonus : MonoBehaviour {
	public enum Color {	// 色の状態。下の処理で色の循環を実装しているので順序を弄らないこと。
		Green,
		Yellow,
		Orange,
	}
	Color presentColor;	// 色の状態。格納用。
	SpriteRenderer x;
	SpriteRenderer nn;
	SpriteRenderer n;

	// Use this for initialization
	IEnumerator Start () {
		// ターゲットの子オブジェクトのスプライトレンダラーを取得しておく。
		x = transform.GetChild(0).GetComponent<SpriteRenderer>();
		nn = transform.GetChild(1).GetComponent<SpriteRenderer>();
		n = transform.GetChild(2).GetComponent<SpriteRenderer>();
		presentColor = Color.Green;	// 最初は緑色。
		while (true) {
			switch (presentColor) {
			// 現在の色に合わせて、マテリアルを取得し、少し待ってから次の色に変更する（マテリアルの変更）。
			case Color.Green :	// 緑色になる。
				x.material = Resources.Load<Material>("Material/G");
				nn.material = Resources.Load<Material>("Material/G");
				presentColor = Color.Yellow;
				break;
			case Color.Yellow :	// 黄色になる。
				x.material = Resources.Load<Material>("Material/yellow");
				nn.material = Resources.Load<Material>("Material/yellow");
				presentColor = Color.Orange;
				break;
			case Color.Orange :	// オレンジ色になる。
				x.material = Resources.Load<Material>("Material/Orange");
				nn.material = Resources.Load<Material>("Material/Orange");
				presentColor = Color.Green;
				break;
			}
			// Each pass waits 0.01 seconds of scaled time and then one more frame, so every colour
			// stays on screen for at least a frame.
			yield return new WaitForSeconds(0.01f);
			yield return null;
		}
	}
}
