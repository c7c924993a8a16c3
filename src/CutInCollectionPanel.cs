using UnityEngine;

public class CutInCollectionPanel : MonoBehaviour {

	// Use this for initialization
	void Start () {
		//スタートの際に時間を通常値にしておく
		Time.timeScale = 1.0f;
	}
		
		/// <summary>
		/// Stops game time once the panel transition ends; Start restores it to 1.
		/// </summary>
		private void PanelTransitionFinish(){
			//表示終了時点でゲームをストップする。
			Time.timeScale = 0.0f; 
		}
	
}
