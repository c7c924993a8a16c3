/*
 * Grows this UI image by 0.02 in x and y each frame until its x scale reaches 1.5, then hides the
 * Image and sets the static lifeAnimFinished flag; from a scale of 1 this takes about 25 frames.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LifeDummy : MonoBehaviour {
    public static bool lifeAnimFinished;	// ライフがダミー画像となる演出における完了の判定用。

    private IEnumerator Start () {
        while (true) {
            Vector2 scale = transform.localScale;
            scale.x = scale.x + 0.02f;
            scale.y = scale.y + 0.02f;
            transform.localScale = scale;
            if(scale.x >= 1.5f) {
                GetComponent<Image>().enabled = false;
                lifeAnimFinished = true;
                break;
            }
            yield return null;
        }
    }
}
