using UnityEngine;
using UnityEngine.SceneManagement;
using PreviewLabs;
/** Complete キャンセルボタン */
public class CompleteButton : MonoBehaviour {
    /** 機能; OnClick
     * ShowPanelシーンへ移動する
     */
    public void OnClick()
    {
        //参照シーンを選択
        SceneManager.LoadScene("ShowPanel");
    }
}
