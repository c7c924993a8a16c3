/*
 * Button handler that saves life at LifeMax and sets ShowLifeForDebug.recoveryLife.
 */
using UnityEngine;

public class LifeRecoveryForDebug : MonoBehaviour {
	
	// デバッグ用にライフを最大まで回復する。
	public void OnClick() {
		PreviewLabs.PlayerPrefs.SetInt ("Life", LifeManage.LifeMax);
		PreviewLabs.PlayerPrefs.Flush ();
        ShowLifeForDebug.recoveryLife = true;
	}
}
