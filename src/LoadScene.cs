/*
 * Reads the clicked button's first child Text: "Add Stage" does nothing and "Back" loads
 * DebugRoot. Any other text is stored as StageGenerate.FileName, and then the Stage scene is
 * loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/** @brief PopupStageListの制御を行うクラス
 * @detail Titleシーンのステージ一覧項目を操作するのに使用する。*/
public class LoadScene : MonoBehaviour {

	/** ステージ一覧に配置された文章,修正時は以下の値も修正すること。 */
	private const string AddStageStr="Add Stage";
	/** BackButtonのテキスト */
	private const string Back="Back";
	/** Debugシーンのテキスト */
	private const string DebugRootScene="DebugRoot";
	/** Stageシーンのテキスト */
	private const string StageScene="Stage";
	/** @brief InStageListにあるファイル名ボタンを押した場合の処理
	 * @detail 選択したファイル名をStageのシーンに明記して、Stageのシーンをロードする*/
	public void OnClick () {
		/** ロードするシーンのファイル名（StreamingAssetsの名前を取得して格納する */
		Text sceneName=this.gameObject.GetComponentInChildren<Text>();

		//もし押下したボタンが[Add Stage]の場合は、Generateメソッドを通さないで抜ける
		if(sceneName.text==AddStageStr){
			return;
		}
		if(sceneName.text==Back){
			SceneManager.LoadScene(DebugRootScene);
			return;
		}
		//選択したシーンを明記して、Stageのシーンをロードする。
		StageGenerate.FileName=sceneName.text;
		// FileName is static and set before this call, so the Stage scene can read it after
		// loading.
		SceneManager.LoadScene(StageScene);
	}
}
