/*
 * Fills a fifteen-panel collection screen for one game title chosen by the static
 * CollectionNumber. Start maps that number to a block of fifteen stage ids and passes it to
 * PanelSetting. PanelSetting loads the matching CollectionManage asset, shows the picture for each
 * cleared stage, and draws the three-digit stage number over each uncleared one. If no panel Image
 * is left disabled, it reveals the title, and Start then reads the matching text file from
 * StreamingAssets and appends it line by line. GetRect and GetSize read the static RectTransform
 * that Start stores.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;

public class CollectionPanel : MonoBehaviour {
	public enum Title {
		Dummy,		//0
		Galaxian,	//1
		Pacman,		//2
		Zebius,		//3
		Mappy,		//4
		Gyaraga,	//5
		Digdag,		//6
		dolaga,		//7
	}
	//開発秘話
	//文字の表示
	private const string SecretStoryTop = "\n開発秘話：\n";
	//テスト用の文字列
	private const string Test = "テストテストテストテストテストテストテストテストテストテストテストテストテストテストテストテストテストテストテストテストテストテストテストテストテストテストテストテストテストテストテストテスト";
	//ファイルの場所
	private const string CollectionPath = "CollectionManage/";
	private const string Stage = "Stage";
	private const string TitleSecret = "？？？";
	//Canvasを取得
	private static RectTransform rect;
	//図鑑情報を取得するための変数
	//ゲーム情報
	public static int CollectionNumber;
	//図鑑に蓄積する
	private Image[] panels;
	//作品名
	public Text WorkTitle;
	//開発秘話
	[SerializeField]
	private Text SecretStory;
	//開発秘話のテキスト
	private string secretStoryText;
	//開発秘話のテキストの名前
	private string secretTextName;
	//パネルがすべて埋まったかどうか
	public bool panelComplete;

	// Use this for initialization
	IEnumerator Start () {

		//作品名を隠しているテキストに変更
		WorkTitle.text = TitleSecret;

		//使われているCanvasを取得
		rect = GetComponent<RectTransform>();

		// A value outside 1–7 matches no case, so nothing is loaded, panels stays null and
		// panelComplete stays false.
		Title workTitle = (Title)CollectionNumber;

		//各作品の最終ステージ
		int Stage1 = 15;
		// Each title owns fifteen consecutive stage ids, and the next range starts one past the
		// previous end. For example, Pacman covers 16 to 30.
		int Stage2 = 30;
		int Stage3 = 45;
		int Stage4 = 60;
		int Stage5 = 75;
		int Stage6 = 90;
		int Stage7 = 105;

		//表示する作品のタイトルと開発秘話のテキスト名を設定

		switch (workTitle) {
		case (Title.Galaxian):
			int stage1Start = 1;
			string title = "ギャラクシアン";
			secretTextName = "/Galaxian.txt";

			PanelSetting (ref stage1Start, ref Stage1, title);

			break;
		case(Title.Pacman):
			int stage2Start = Stage1 + 1;
			title = "パックマン";
			secretTextName = "/Pacman.txt";

			PanelSetting (ref stage2Start, ref Stage2, title);

			break;
		case(Title.Zebius):
			int stage3Start = Stage2 + 1;
			title = "ゼビウス";
			secretTextName = "/Zebius.txt";

			PanelSetting (ref stage3Start, ref Stage3, title);

			break;
		case(Title.Mappy):
			int stage4Start = Stage3 + 1;
			title = "マッピー";
			secretTextName = "/Mappy.txt";

			PanelSetting (ref stage4Start, ref Stage4, title);

			break;
		case(Title.Gyaraga):
			int stage5Start = Stage4 + 1;
			title = "ギャラガ";
			secretTextName = "/Galaga.txt";

			PanelSetting (ref stage5Start, ref Stage5, title);

			break;
		case(Title.Digdag):
			int stage6Start = Stage5 + 1;
			title = "ディグダグ";
			secretTextName = "/Digdag.txt";

			PanelSetting (ref stage6Start, ref Stage6, title);

			break;
		case(Title.dolaga):
			int stage7Start = Stage6 + 1;
			title = "ドルアーガの塔";
			secretTextName = "/Dolaga.txt";

			PanelSetting (ref stage7Start, ref Stage7, title);

			break;
		}
		//開発秘話のテキストを読み込み
		if (panelComplete) {
			// secretTextName begins with a slash, so it joins directly onto streamingAssetsPath.
			// The wait ends only after the whole file has been appended.
			yield return StartCoroutine(ReadSecretText(Application.streamingAssetsPath + secretTextName));
		}

	}

	//PanelSetting
	private void PanelSetting(ref int StartStage, ref int EndStage, string title) {

		// Assumes the first fifteen children each carry an Image, in display order.
		panels = new Image[] {
			transform.GetChild(0).GetComponent<Image> (),
			transform.GetChild(1).GetComponent<Image> (),
			transform.GetChild(2).GetComponent<Image> (),
			transform.GetChild(3).GetComponent<Image> (),
			transform.GetChild(4).GetComponent<Image> (),
			transform.GetChild(5).GetComponent<Image> (),
			transform.GetChild(6).GetComponent<Image> (),
			transform.GetChild(7).GetComponent<Image> (),
			transform.GetChild(8).GetComponent<Image> (),
			transform.GetChild(9).GetComponent<Image> (),
			transform.GetChild(10).GetComponent<Image> (),
			transform.GetChild(11).GetComponent<Image> (),
			transform.GetChild(12).GetComponent<Image> (),
			transform.GetChild(13).GetComponent<Image> (),
			transform.GetChild(14).GetComponent<Image> ()
		};

		// The asset is looked up by folder plus number, e.g. "CollectionManage/2".
		CollectionManage Collection = Resources.Load<CollectionManage> (CollectionPath + CollectionNumber);

		for (int Index = StartStage; Index <= EndStage; Index++) {
			
			// Every entry is scanned for each stage id, so any entry whose stageId is in range
			// gets applied.
			foreach (SpriteSetting spriteSetting in Collection.spriteSettings) {
				if (spriteSetting.stageId == Index) {

					//ステージ番号判定値（panelIndex）の取得
					int panelIndex = Index % 15;
					// Maps the id to a 1–15 slot within the title. For example, 16 gives 1 and 30
					// % 15 = 0 becomes 15.
					if (panelIndex == 0) {
						panelIndex = 15;
					}

					// Unsaved stages return -1, and only a stored 7 counts as cleared.
					int clearFlag = PreviewLabs.PlayerPrefs.GetInt (spriteSetting.stageName, -1);

					//クリア済みのステージ
					if (clearFlag == 7) {
						panels[panelIndex - 1].enabled = true;
						// The sprite comes from the list entry at position panelIndex - 1, not
						// from the matched entry.
						panels [panelIndex - 1].sprite = Collection.spriteSettings [panelIndex - 1].sprite;

						//クリアしたのでクエスチョンキャピタルを消す
						Image[] image = new Image[] {
							panels [panelIndex - 1].transform.FindChild ("000").GetComponent<Image> (),
							panels [panelIndex - 1].transform.FindChild ("00").GetComponent<Image> (),
							panels [panelIndex - 1].transform.FindChild ("0").GetComponent<Image> ()
						};
						// Hiding the digit overlays leaves only the stage picture visible.
						foreach (Image img in image) {
							img.enabled = false;
						}

					}
					//まだクリアしていないステージ
					else {
						Image[] images = new Image[] {
							panels [panelIndex - 1].transform.FindChild ("000").GetComponent<Image> (),
							panels [panelIndex - 1].transform.FindChild ("00").GetComponent<Image> (),
							panels [panelIndex - 1].transform.FindChild ("0").GetComponent<Image> ()
						};
						// Takes characters 5–7 of stageName as digits, e.g. "037" gives 37.
						// int.Parse throws if they are not digits.
						int stageNumber = int.Parse (spriteSetting.stageName.Substring (5, 3));

						//1の位
						int onePlace = (stageNumber / 1) % 10;
						//10の位
						int tenPlace = (stageNumber / 10) % 10;
						//100の位
						int hundredPlace = (stageNumber / 100) % 10;

						//ステージ番号を表示する
						images [0].sprite = Resources.Load<Sprite> ("CapitalBase/capital" + hundredPlace);
						// For 37 the three images load capital0, capital3 and capital7.
						images [1].sprite = Resources.Load<Sprite> ("CapitalBase/capital" + tenPlace);
						images [2].sprite = Resources.Load<Sprite> ("CapitalBase/capital" + onePlace);


					}
				}
			}
		}

		//表示されていないパネルが一つでもあれば終了
		foreach (Image panel in panels) {
			// A single disabled panel stops here, before the title is revealed, and panelComplete
			// stays false, so Start skips the text.
			if (!panel.enabled) {
				return;
			}
		}
		panelComplete = true;
		//作品名を表示する
		WorkTitle.text = title;
		//開発秘話の書き込み（固定）
		SecretStory.text = SecretStoryTop;
	}

	/// <summary>
	/// WWW treats the path as a URL, and yielding it suspends the coroutine until the download
	/// finishes.
	/// </summary>
	private IEnumerator ReadSecretText(string textPath) {

		//テキストファイルを読み込む！
		WWW www = new WWW(textPath);
		//WWWが読み込み終わるまで待機
		yield return www;
		//TextReader取得
		using (TextReader stageStream = new StringReader(www.text)) {
			ReadSecretTextImpl(stageStream);
		}
		www.Dispose();
	}

	private void ReadSecretTextImpl(TextReader stageStream) {		
		//一行ずつ文章を読み込む
		string line;
		// Each line is appended after the fixed header with a newline, so the text grows in file
		// order.
		while((line = stageStream.ReadLine()) != null) {
			//文章の表示に反映
			SecretStory.text = SecretStory.text + line + "\n";
		}
	}

	//Canvasの取得：Rect
	public static Rect GetRect() {
		// rect is shared by all instances and stays null until some instance's Start runs. The
		// last instance to start sets it.
		return rect.rect;
	}
	//Canvasの取得：Size
	public static Vector2 GetSize() {
		return rect.sizeDelta;
	}
}
