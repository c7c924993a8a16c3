/*
 * Shows the minutes and seconds left until the next life from LifeManage.instance.time, and
 * deactivates itself once the saved life reaches LifeMax.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeTime : MonoBehaviour {
	private const string CapitalPath = "CapitalBase/capital";
	private int showTimeSpriteNow;
	
	private void Update () {
		// 現時点でのライフを取得し、ライフが最大値（５）ならば、回復までの時刻を示す文字列の表示をやめる。
		int life = PreviewLabs.PlayerPrefs.GetInt ("Life", 0);
        if (life >= LifeManage.LifeMax) {
            this.gameObject.SetActive (false);
            return;
        }
        
        // ライフがまだ回復可能ならばオブジェクトの画像を変更し続ける。
        if (LifeManage.instance != null) {
            // Sprites are reloaded only when the remaining seconds change.
            if (showTimeSpriteNow == LifeManage.instance.time) {
                return;
            }

            showTimeSpriteNow = LifeManage.instance.time;

            Image[] lifeTimerImageObjects = gameObject.GetComponentsInChildren <Image>();

            // Example: 245 seconds puts digit 4 on image 0, tens digit 0 on image 2 and ones digit
            // 5 on image 3; image 1 is left unchanged.
            int restTime = showTimeSpriteNow / 60;
            lifeTimerImageObjects[0].sprite = Resources.Load<Sprite> (CapitalPath + restTime);

				int onesPlace = (showTimeSpriteNow % 60) / 1 % 10;	
				int tensPlace = (showTimeSpriteNow % 60) / 10 % 10;

		lifeTimerImageObjects[2].sprite = Resources.Load<Sprite> (CapitalPath + tensPlace);
		lifeTimerImageObjects[3].sprite = Resources.Load<Sprite> (CapitalPath + onesPlace);
        }
    }
}
