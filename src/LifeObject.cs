/*
 * Draws the row of heart images from the saved Life value, polling it every frame and redrawing
 * only when it differs from the last value drawn. On a decrease it moves the lifeDummy image over
 * the heart that was lost and activates it. Values below LifeMin or above LifeMax are clamped, and
 * the clamped value is saved back.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeObject : MonoBehaviour {   // 画面上に表示されているライフオブジェクトを制御する。
    private int prevLife;
    private LifeManage lifeManage;

	[SerializeField] private Image lifeDummy;

    private void Start () {
        // 現時点でのライフを取得し、その情報を基に、残存ライフのスプライトを変更する。
        ChangeLifeSprites();
    }
    
    private void Update () {
        // ライフの取得で保存されている値を取得し、前回保存した値と比較する。
        int life = PreviewLabs.PlayerPrefs.GetInt ("Life", 0);

        // Update defaults to 0 here; after Start has clamped a missing key to 0, prevLife is also
        // 0, so no redraw follows.
        if (life == prevLife) {   // 差がないならスプライトの変更処理を行わない。
            return;
        }

        ChangeLifeSprites();
    }

    private void SaveLife (int life) {  // ライフ値の更新。
        PreviewLabs.PlayerPrefs.SetInt ("Life", life);
        PreviewLabs.PlayerPrefs.Flush ();       // PlayerPrefsへ保存。
    }

    // ライフに応じたスプライトへと切り替えるメソッド。
    private void ChangeLifeSprites() {
        // ライフの取得。
        int life = PreviewLabs.PlayerPrefs.GetInt ("Life", LifeManage.LifeMin - 1);

        // Hearts are matched to life values by their order in this array, so child order decides
        // which hearts are lit.
        Image[] lifeImageObjects = gameObject.GetComponentsInChildren<Image>();

        if (LifeManage.LifeMin <= life && life <= LifeManage.LifeMax) {
            // Example: prevLife 3 and life 2 moves the dummy to the x of image index 2 (the third
            // heart) and turns that heart off; the loop then lights images 0 and 1.
            if (life < prevLife) {  // ライフ減少(ゲームオーバー等)ならばダミー画像を作成し表示。
                Vector2 dummyPosition = lifeDummy.transform.position;
                dummyPosition.x = lifeImageObjects[life].transform.position.x;
                lifeDummy.transform.position = dummyPosition;
                lifeDummy.gameObject.SetActive(true);
                // ダミー画像をもとに戻すための表示上変更。
                lifeImageObjects[life].sprite = Resources.Load<Sprite> (LifeManage.LifeOnOffSprite + LifeManage.LifeOff);
            }

            // ダミー画像の表示があるにもかかわらず残存ライフ表示を変更していないと画像が重なってしまうので配置変更は義務的である。
            for (int lifeImageObjectIndex = 0; lifeImageObjectIndex < lifeImageObjects.Length; lifeImageObjectIndex ++) {
                if (lifeImageObjectIndex < life) {  // ライフオンのスプライトへの変更処理。
                    lifeImageObjects[lifeImageObjectIndex].sprite = Resources.Load<Sprite> (LifeManage.LifeOnOffSprite + LifeManage.LifeOn);
                } else {                        // ライフオフのスプライトへの変更処理。
                    lifeImageObjects[lifeImageObjectIndex].sprite = Resources.Load<Sprite> (LifeManage.LifeOnOffSprite + LifeManage.LifeOff);
                }
            }
        } else if (life < LifeManage.LifeMin) {             // ライフ値が最低値を下回っていたなら、異常値を認めライフを最低時点（０）とする。
            foreach (Image lifeImageObject in lifeImageObjects) {
                lifeImageObject.sprite = Resources.Load<Sprite> (LifeManage.LifeOnOffSprite + LifeManage.LifeOff);
            }
            life = LifeManage.LifeMin;      // ライフが何かしらのエラーで０未満になった時の為の修正処理。
            SaveLife (life);
        } else if (LifeManage.LifeMax < life) {             // ライフ値が最大値を上回っていたなら、異常値を認めライフを最大値（５）とする。
            foreach (Image lifeImageObject in lifeImageObjects) {
                lifeImageObject.sprite = Resources.Load<Sprite> (LifeManage.LifeOnOffSprite + LifeManage.LifeOn);
            }
            life = LifeManage.LifeMax;      // ライフが何かしらのエラーで５を上回ってしまった時の為の修正処理。
            SaveLife (life);
        }
        prevLife = life;
    }
}
