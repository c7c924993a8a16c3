/*
 * Maps the object's tag to a collection number from 1 to 7 and to a block of 15 stage ids. It then
 * shows a panel sprite for each stage in that block whose saved clear state is 7. The sprites come
 * from the CollectionManage asset loaded from CollectionManage/ plus the number. OnClick plays a
 * sound, hands the number to CollectionPanel.CollectionNumber and loads ShowPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class PanelButton : MonoBehaviour {
    private const string CollectionPath = "CollectionManage/";
    public const string ShowPanelScene = "ShowPanel"; 
    private const string Stage = "Stage";

    private int collectionNumber;
    private Image[] panels;

	void Start () {
		/* PanelButtonの番号によってスプライト画像を変更して、クリア状態を表す */
        int Stage1 = 15;
        int Stage2 = 30;
        int Stage3 = 45;
        int Stage4 = 60;
        int Stage5 = 75;
        int Stage6 = 90;
        int Stage7 = 105;

        // Any other tag matches no case, so collectionNumber stays 0 and PanelSetting is not
        // called.
        switch(this.gameObject.tag)
        {
            case "Galaxian":
                this.collectionNumber = 1;
                print(this.collectionNumber);
                PanelSetting(1, Stage1);
                break;
            case "Pacman":
                this.collectionNumber = 2;
                print(this.collectionNumber);
                PanelSetting(Stage1 + 1, Stage2);
                break;
            case "Zebius":
                this.collectionNumber = 3;
                PanelSetting(Stage2 + 1, Stage3);
                break;
            case "Mappy":
                this.collectionNumber = 4;
                PanelSetting(Stage3 + 1, Stage4);
                break;
            case "Gyaraga":
                this.collectionNumber = 5;
                PanelSetting(Stage4 + 1, Stage5);
                break;
            case "Digdag":
                this.collectionNumber = 6;
                PanelSetting(Stage5 + 1, Stage6);
                break;
            case "dolaga":
                this.collectionNumber = 7;
                PanelSetting(Stage6 + 1, Stage7);
                break;
        }
	}

    private void PanelSetting(int StartStage, int EndStage){
        panels = GetComponentsInChildren<Image> ();

        CollectionManage collectionManage = 
            Resources.Load<CollectionManage>(CollectionPath + this.collectionNumber);
        print(CollectionPath+this.collectionNumber);

        // Each stage id in the block is checked against every sprite setting, matched by stageId.
        for(int StageId = StartStage; StageId <= EndStage; StageId++)
        {
            foreach(var list in collectionManage.spriteSettings)
            {
                if(list.stageId == StageId)
                {
                    // Returns -1 when the stage name has no saved value, which never equals 7.
                    int clearState = PlayerPrefs.GetInt(list.stageName, -1);
                    if(clearState == 7)
                    {
                        // Maps a stage id to position 1 to 15 within its block, e.g. 17 % 15 = 2
                        // and 30 % 15 = 0, which becomes 15. The sprite is taken from entry
                        // Index-1 rather than from the matched entry.
                        int Index = StageId % 15;
                        if (Index == 0) Index = 15;
                        panels[Index].enabled = true;
                        panels[Index].sprite = collectionManage.spriteSettings[Index-1].sprite;
                    }
                }
            }
        }
    }

    /** @brief PanelButtonを押した場合の処理手順
     * @detail 効果音を鳴らして図鑑画面へ移動する */
    public void OnClick()
    {
        AudioSource audio = GetComponent<AudioSource> ();
		AudioClip clip = audio.clip;
        audio.PlayOneShot(clip);

        //図鑑のデータを渡して、移動する
        CollectionPanel.CollectionNumber = this.collectionNumber;
        // CollectionNumber is set just before, so ShowPanel can read which collection to show.
        SceneManager.LoadScene(ShowPanelScene);
    }
}
