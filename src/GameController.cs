/*
 * Runs one stage from start to result. Awake resets the static counters and wires the popup and
 * result buttons. Start waits for StageGenerate to build the stage, counts items, and shows the
 * ready screen and optional tutorial text with time frozen. It then ticks the countdown until
 * every item is collected, the player dies or time runs out. Static scoring methods, called per
 * pickup or defeat, update DataManager.instance and redraw digit sprites. GameClear saves star
 * flags and reveals them in ShowResult, while GameOver opens the continue popup, where spending a
 * life reloads the stage scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using PreviewLabs;
using PlayerPrefs = PreviewLabs.PlayerPrefs;
using System.IO;

/// <summary>
/// Much of the state lives in static fields that other components reach through static members.
/// Awake resets them because C# statics keep their values when a scene is reloaded.
/// </summary>
public class GameController : MonoBehaviour {

	#region PREFAB

	/// <summary>
	/// ホーム画面に戻る際のシーン名
	/// </summary>
	public const string HomeScene = "Home";

	/// <summary>
	/// プレイ画面に戻る際のシーン名
	/// </summary>
	public const string StageScene = "Stage";

	/// <summary>
	/// ステージ番号のフォーマット
	/// </summary>
	public const string StageNumFormat = "{0:000}";

	/// <summary>
	/// Also the GameObject name that GameObject.Find looks up whenever the DataManager is torn down
	/// before leaving this scene.
	/// </summary>
	public const string DataManagerPrefab = "DataManager";

	/// <summary>
	/// Scene opened by the banner button's handler.
	/// </summary>
	private const string DebugRootScene = "DebugRoot";

	/// <summary>
	/// 各PrefabのPath
	/// </summary>
	public const string PrefabPath = "Prefabs/";

	/// <summary>
	/// ご先祖
	/// </summary>
	private const string GosenzoPath = "Gosenzo";

	/// <summary>
	/// ライフマネージャー
	/// </summary>
	public const string LifeManagePrefab = "LifeManage";

	/// <summary>
	/// 何体倒したかによって現れるスコア
	/// </summary>
	private const string DestroyScorePath = "DestroyScore";

	/// <summary>
	/// Resource path prefix for numeral sprites; appending one digit 0–9 gives that numeral, which
	/// is how every digit-drawing method here loads its sprites.
	/// </summary>
	public const string CapitalPath = "CapitalBase/capital";
	/// <summary>
	/// Suffixed with a collection number from 1 to 7 in ShowResult to load that collection's sprite
	/// settings.
	/// </summary>
	private const string CollectionPath = "CollectionManage/";
	/// <summary>
	/// Folder prefix combined with StarOn or StarOff to load a star sprite.
	/// </summary>
	private const string StarOnOffSprite = "StarOnOffSprite/";
	private const string StarOn = "star_on_4";
	private const string StarOff = "star_off_4";
	/// <summary>
	/// Material applied to condition text and score digits to mark them as achieved.
	/// </summary>
	private const string YellowMaterial = "Material/yellow";
	/// <summary>
	/// Child names looked up under each clear-condition row on both the ready and result screens.
	/// </summary>
	private const string NEW = "NEW";
	private const string STAR = "Star";
	private const string TEXT = "Text";

	/// <summary>
	/// 無限回タップ可能にする場合に使用する
	/// </summary>
	private const int UnLimit = 0;

	/// <summary>
	/// スコアの多さによって動くアニメーションに関する定数
	/// </summary>
	private const float ScoreTargetUnit = 4.2f;
	/// <summary>
	/// Per-frame step handed to each destroy-score popup; EnemyDestroyScore gives it the sign
	/// opposite to the ±ScoreTargetUnit spawn offset.
	/// </summary>
	private const float ScoreMoveUnit = 0.1f;

	/// <summary>
	/// ハヤクシロ！に関する定数
	/// </summary>
	private const int HurryTime = 30;
	/// <summary>
	/// Distance the hurry banner moves left on each Update call; it is a fixed step, not scaled by
	/// time, so the banner keeps moving while timeScale is 0.
	/// </summary>
	private const float HurryMoveUnit = 0.08f;
	/// <summary>
	/// Banner x position at or below which HurryAnim ends the hurry sequence.
	/// </summary>
	private const float HurryTargetPoint = -4.2f;

	/// <summary>
	/// 倒したミューキーズのスコア
	/// </summary>
	private const int MewkiesScore = 200;

	/// <summary>
	/// ニャムコのスコア
	/// </summary>
	private const int NyamcoFoundScore = 1000;

	/// <summary>
	/// 各アイテムのスコア
	/// </summary>
	public static readonly Dictionary<Item.Name,int> itemScore = new Dictionary<Item.Name, int> {
		{Item.Name.BoomBox,100},
		{Item.Name.Television,200},
		{Item.Name.PC,300},
		{Item.Name.Picture,400},
		{Item.Name.CashBox,500},
	};

	#endregion

	/// <summary>
	/// Bit flags kept per stage in PlayerPrefs under the stage file name; all three together equal
	/// 7, the value ShowResult looks for when lighting collection panels.
	/// </summary>
	[Flags] public enum  Star
	{
		None = 0,
		Clear = 1 << 0,
		NoMiss = 1 << 1,
		ScoreOver = 1 << 2
	}

	[SerializeField] private Image dimImage;

	/// <summary>
	/// ゲーム画面をぼかすImage
	/// </summary>
	[SerializeField] private GameObject blurObject;

	/// <summary>
	/// Object about Ready&GO!(アニメーションで配置している)
	/// </summary>
	[SerializeField] private GameObject readyObject; 

	/// <summary>
	/// タイムを表示しているオブジェクト
	/// </summary>
	[SerializeField] private GameObject TimeObject;

	/// <summary>
	/// 上記を分解したときに取得するimage(1つのタイム2つのタイムを扱うので2つの配列)
	/// </summary>
	private Image[] timeImages;

	/// <summary>
	/// スコアを表示しているオブジェクト
	/// </summary>
	[SerializeField] private GameObject ScoreObject;

	/// <summary>
	/// 残機クラスを表示しているオブジェクト
	/// </summary>
	[SerializeField] private GameObject lifeObject;

	/// <summary>
	/// continueの際に表示するオブジェクト
	/// </summary>
	[SerializeField] private GameObject continueObject;

	/// <summary>
	/// Roots of the banner and quit buttons whose events Awake registers.
	/// </summary>
	[SerializeField] private GameObject bannerObject;
	[SerializeField] private GameObject quitObject;

	/// <summary>
	/// リザルト画面に表示する全データのオブジェクト
	/// </summary>
	[SerializeField] private GameObject resultObject;

	/// <summary>
	/// リザルト画面でのスターオブジェクト
	/// </summary>
	[SerializeField] private GameObject starObject;

	/// <summary>
	/// 残り30秒になった際のオブジェクトの親
	/// </summary>
	[SerializeField] private Transform HurryTransform;

	/// <summary>
	/// Levelがスタートする前に表示する文を背景にしているオブジェクト
	/// </summary>
	[SerializeField] private Image MessageImage;

	/// <summary>
	/// Levelがスタートする前に表示する文
	/// </summary>
	[SerializeField] private Image SankakuImage;

	/// <summary>
	/// ポーズボタンのオブジェクト
	/// </summary>
	[SerializeField] private Button pauseButton;

	/// <summary>
	/// 画面をグレーズドにする際のオブジェクトです。エラーかどうかは見た感じそのままです。
	/// </summary>
	[SerializeField] private GameObject gameOverObject;

	/// <summary>
	/// 画面をグレーズドにする際のオブジェクトです。
	/// </summary>
	[SerializeField] private GameObject errorBlurObject;

	/// <summary>
	/// 上のオブジェクトでもともと表示していたオブジェクトです。エラーかどうかは見た感じそのままです。
	/// </summary>
	[SerializeField] private GameObject errorObject;

	/// <summary>
	/// 画面を暗くする	際のオブジェクトです
	/// </summary>
	[SerializeField] private GameObject blackOutObject;

	/// <summary>
	/// メインカメラの位置情報を表示するオブジェクトです。
	/// </summary>
	[SerializeField] private Transform MainCameraTranform;

	/// <summary>
	/// Flags earned on earlier plays of this stage, read from PlayerPrefs in Start; stays None on
	/// debug stages because it is only read in the numbered-stage branch.
	/// </summary>
	private Star prevStarCount;

	/// <summary>
	/// 静的なアイテム数変数
	/// </summary>
	public static int itemCount; 

	/// <summary>
	/// 現在のスコアを表示するオブジェクト
	/// </summary>
	private static Image[] scoreImages;

	/// <summary>
	/// 現在持っている残機数
	/// </summary>
	private Image[] lifeObjects;

	private Func<float,float,bool> CheckPointForScore;

	/// <summary>
	/// 倒した際に倒した場所に表示するスコア
	/// </summary>
	private GameObject scoreObj;

	/// <summary>
	/// 倒したスコアを追加するかどうか
	/// </summary>
	private static bool destroyFlag;

	/// <summary>
	/// 倒した際に倒した場所に表示するスコアの画像
	/// </summary>
	private static SpriteRenderer[] scoreDestroySR;

	/// <summary>
	/// 倒した際に倒した場所に表示するスコアの動く位置
	/// </summary>
	private float scoreMovePoint;

	/// <summary>
	/// 倒した際に倒した場所に表示するスコアの目標位置
	/// </summary>
	private float scoreTargetPoint;

	/// <summary>
	/// ステージごとの制限階数
	/// </summary>
	private static int floorLimit;

	/// <summary>
	/// ステージごとの制限移動数を行ったかどうか(トランポリンをゲットして制限力数を割る度にtrueにしている)
	/// </summary>
	private static bool MoveOver;

	/// <summary>
	/// ステージごとの制限移動数
	/// </summary>
	private static int moveLimit;

	/// <summary>
	/// もし動いている状態ではなかったらtrueにしている(Tap.csのチュートリアルをクリアしているかどうかに関係する)ので静的な変数
	/// </summary>
	private static bool TapOver;

	/// <summary>
	/// ステージにおけるタイムが進むに相対する時間
	/// </summary>
	private float timer;

	/// <summary>
	/// 残り30秒になったかどうか
	/// </summary>
	private bool hurryFlag;

	/// <summary>
	/// 残り30秒になった際に流すBGM
	/// </summary>
	public AudioClip hurryBGM;

	/// <summary>
	/// ステージごとの制限時間
	/// </summary>
	private static int timeLimit;

	/// <summary>
	/// タイマーを表示するため、変化したかどうかを調べるために使用する
	/// </summary>
	private int ealierTime;

	/// <summary>
	/// DebugStageによって追加されるミューキーズの数
	/// </summary>
	private static int mewkiesAddNum;

	/// <summary>
	/// 上記のミューキーズをどこの座標に追加したいか
	/// </summary>
	private static Cell AddMewkiesByCell;

	/// <summary>
	/// 上記に繋がるミューきーずプレファブのオブジェクト
	/// </summary>
	[SerializeField]
	private GameObject mewkies;
  
	public GameObject ContinueObject{
		get {
			return continueObject;
		}
	}

	/// <summary>
	/// 上記のtimeLimitにアクセスするための静的メソッド
	/// </summary>
	/// <value>The time limit.</value>
	public static int TimeLimit{
		get{
			return timeLimit;
		}
		set{
			timeLimit = value;
		}
	}

	/// <summary>
	/// 上記のmewkiesAddNumにアクセスするための静的メソッド
	/// </summary>
	public static int MewkiesAddNum{
		get {
			return mewkiesAddNum;
		} 
		set{
			mewkiesAddNum = value;
		}
	}

	/// <summary>
	/// 上記のAddMewkiesByCellにアクセスするための静的メソッド						
	/// </summary>
	public static Cell MewkiesAddCell{
		get {
			return AddMewkiesByCell;
		}
		set {
			AddMewkiesByCell = value;
		}
	}

	///<summary>
	/// プレイヤーが生存しているかどうか
	///</summary>
	public static bool isAlive_;

	/// <summary>
	/// Reset to false in Awake on every stage load.
	/// </summary>
	public static bool isBeingPowerDoor;

	/// <summary>
	/// フロアを降りた時に、移動したフロアのアイテム(もしくはニャムコ)の数
	/// </summary>
	public static int itemCountOnLowerFloor;

	/// <summary>
	/// キャラクターのオブジェクト
	/// </summary>
	public static List<Character> characters;

	/// <summary>
	/// Floor用のリスト(事前にストーンによって位置決めした後にFloorの生成を行うためにもの)
	/// </summary>
	public static List<Floor> createFloorList;

	/// <summary>
	/// リザルト画面に入った場合に流れる音楽
	/// </summary>
	[SerializeField]
	private AudioClip threeStarResultClip;

	/// <summary>
	/// Start awaits this component's ReadStageData coroutine before reading anything about the
	/// stage.
	/// </summary>
	[SerializeField] private StageGenerate stageGenerate;

	/// <summary>
	/// Its alpha is raised frame by frame in GameClear to fade the playfield out.
	/// </summary>
	[SerializeField] private Image fadeImage;

	/// <summary>
	/// Receives continueFlag or nextFlag when Continue or Next is pressed with no life left.
	/// </summary>
	[SerializeField] private AdVideoButton adVideo;

	/// <summary>
	/// 生成されたライフオブジェクト
	/// </summary>
	private GameObject lifeManageObj;

	/// <summary>
	/// 主人公クラスの変数
	/// </summary>
	private Mappy mappy;

	/// <summary>
	/// リザルト画面に表示した時間(スコアを１から時間の加速度を増やしながらタップすることなく押すことができる)
	/// </summary>
	private bool resultTime;

	/// <summary>
	/// リザルトの時にタップしたかどうか
	/// </summary>
	private bool resultTap;


	/// <summary>
	/// Polled by GameClear after the clear sequence; once something sets it true, GameClear starts
	/// ShowResult and sets it back to false.
	/// </summary>
	public static bool resultAvail;
	/// <summary>
	/// ゲームオーバーになった場合に用いる
	/// </summary>
	public bool timeUpFlag;

	/// <summary>
	/// コンボ数によって変化させるスプライトの画像の番号
	/// </summary>
	private static int magnificationSpriteNum;

	/// <summary>
	/// コンティニューが押されたかどうか
	/// </summary>
	public bool continueClicked;

	/// <summary>
	/// Next or Continue already spent a life and waits for the reload.
	/// </summary>
	private bool lifeSpent;

	/// <summary>
	/// ステージ6と1はチュートリアル文を流したいので使用する
	/// </summary>
	private bool tutorialTextFlag;

	/// <summary>
	/// Resets every static counter and list before Start runs, then registers the callbacks of the
	/// continue popup, the result buttons, the banner and the quit button, which stay hidden until
	/// needed.
	/// </summary>
	void Awake(){
		isBeingPowerDoor = false;
		
		// Per-item counters read by ComputeTargetScore; starting each scored item at zero keeps
		// counts from a previous stage out of the new target.
		Item.itemCountForScore = new Dictionary<Item.Name,int> {
			{Item.Name.BoomBox,0},
			{Item.Name.Television,0},
			{Item.Name.PC,0},
			{Item.Name.Picture,0},
			{Item.Name.CashBox,0}
		};
		
		createFloorList = new List<Floor>();
		MoveOver = false;
		TapOver = false;
		isAlive_ = true;
		itemCount = 0;
		itemCountOnLowerFloor = 0;
		magnificationSpriteNum = 0;
		// Clearing the previous item makes the first pickup of the stage take the new-combo branch
		// in CheckAndComputeScore.
		DataManager.instance.BeforeItemKey = Item.Name.None;
		hurryFlag = false;
		// The pause button stays disabled until the ready and tutorial screens in Start have
		// finished.
		pauseButton.enabled = false;
		
		characters = new List<Character>();
		// Images come back in hierarchy order, and ChangeTimeSprites writes hundreds, tens and
		// ones into them in that order.
		timeImages = TimeObject.GetComponentsInChildren<Image> ();
		// Static so the static AddedScore can redraw the HUD; ChangeScoreSprites writes five
		// digits into these from the ten-thousands down.
		scoreImages = ScoreObject.GetComponentsInChildren<Image> ();

		#region Event

		// Continue handler. It reloads the same stage at the cost of one life, or shows the error
		// popup when the stored life is zero or absent (the read defaults to -1).
		PopupScript popup = continueObject.GetComponentInChildren<PopupScript>();
		popup.SetEvent (() => {
			// lifeSpent ignores further presses while the life animation plays, so one stage end
			// can cost at most one life.
			if(lifeSpent) return;
			AudioSource popupAudioSource = popup.GetComponent<AudioSource>();
			int life = PlayerPrefs.GetInt("Life", -1);

			continueClicked = true;

			if(life > 0){
				popupAudioSource.PlayOneShot(popup.ok);
				
				string stageName = StageGenerate.FileName;
				// Characters 5–7 of the file name hold the stage number: "Stage012" gives "012"
				// and then 12. A part that does not parse marks a debug stage, which goes straight
				// home instead.
				string stageNumStr = stageName.Substring(5,3);
				int stageNum;
				bool isNotDebug = Int32.TryParse(stageNumStr,out stageNum);
				
				if(isNotDebug){
					AudioSource bgmAudioSource = continueObject.GetComponent<AudioSource>();
					bgmAudioSource.Stop();
					// Unlike Next, this path does not destroy the DataManager object before the
					// reload.
					LifeSubstraction(ref life);
					// The scene reload is deferred to WaitFinishLifeAnim, which waits for the life
					// animation to report completion.
					StartCoroutine(WaitFinishLifeAnim());
				}else{
					SceneManager.LoadScene(HomeScene);
				}
				
			}else{
				popupAudioSource.PlayOneShot(popup.center);
				errorBlurObject.SetActive(true);
				errorObject.SetActive(true);
				adVideo.continueFlag = true;
			}

		});

		// Back handler: plays its click, destroys the DataManager object and returns to the home
		// scene.
		BackButton back = resultObject.transform.FindChild("ButtonGroup").GetComponentInChildren<BackButton>();
        back.SetEvent(() => {
			AudioSource backAudioSource = back.GetComponent<AudioSource>();
			AudioClip clip = backAudioSource.clip;
			backAudioSource.PlayOneShot(clip);
			// The static reference is cleared first, then the object is found by its name and
			// destroyed.
			if (DataManager.instance != null){
				DataManager.instance = null;
				GameObject DataManagerObj = GameObject.Find(GameController.DataManagerPrefab);
				Destroy (DataManagerObj);
			}
			SceneManager.LoadScene(HomeScene);

		});

		// Next handler. It advances to the following stage at the cost of one life, or shows the
		// error popup when no life is left.
		NextStageButton next = resultObject.transform.FindChild("ButtonGroup").GetComponentInChildren<NextStageButton>();
		next.SetEvent (() => {
			if(lifeSpent) return;
			AudioSource nextAudioSource = next.GetComponent<AudioSource>();
			AudioClip clip = nextAudioSource.clip;
			nextAudioSource.PlayOneShot(clip);
			int life = PlayerPrefs.GetInt("Life", -1);
			if(life <= 0){
				errorBlurObject.SetActive(true);
				errorObject.SetActive(true);
				adVideo.nextFlag = true;
			}else{
				string stageName = StageGenerate.FileName;
				string stageNumStr = stageName.Substring(5,3);
				int stageNum;
				bool isNotDebug = Int32.TryParse(stageNumStr,out stageNum);
				
				if(isNotDebug){
					// StageScene doubles as the file-name prefix, so stage 12 becomes "Stage013",
					// matching the pattern parsed above.
					stageNum ++;
					stageName = StageScene + String.Format(StageNumFormat,stageNum);

					if (DataManager.instance != null){
						DataManager.instance = null;
						GameObject DataManagerObj = GameObject.Find(GameController.DataManagerPrefab);
						Destroy (DataManagerObj);
					}
					
					LifeSubstraction(ref life);
					// FileName is updated before WaitFinishLifeAnim loads the Stage scene.
					StageGenerate.FileName = stageName;
					StartCoroutine(WaitFinishLifeAnim());
				}else{
					SceneManager.LoadScene(HomeScene);
				}
			}
		});

		// Banner handler: drops the DataManager and opens the debug root scene without spending a
		// life.
		Banner banner = bannerObject.GetComponentInChildren<Banner>();
		banner.SetEvent (() => {
			if(DataManager.instance != null){
				DataManager.instance = null;
				GameObject DataManagerObj = GameObject.Find(GameController.DataManagerPrefab);
				Destroy (DataManagerObj);
			}
			SceneManager.LoadScene(DebugRootScene);
		});

		// Quit handler. Tap input, the camera time unit and timeScale are static or global, so
		// they are restored to 1 here before loading the home scene; otherwise it could start
		// frozen.
		QuitButton quit = quitObject.GetComponentInChildren<QuitButton>();
		quit.SetEvent (() => {
			AudioSource quitAudioSource = quit.GetComponent<AudioSource>();
			AudioClip clip = quitAudioSource.clip;
			quitAudioSource.PlayOneShot(clip);
			if (DataManager.instance != null){
				DataManager.instance = null;
				GameObject DataManagerObj = GameObject.Find(GameController.DataManagerPrefab);
				Destroy (DataManagerObj);
			}
			Tap.tapAvail = true;
			MainCamera.TimeUnit = 0.25f;
			Time.timeScale = 1;
			SceneManager.LoadScene(HomeScene);
		});

		#endregion
	}

	/// <summary>
	/// Stage flow coroutine. While timeScale is 0 it prepares the HUD, the ready screen and the
	/// tutorial using only real-time waits, then unfreezes time and runs the countdown loop until a
	/// clear or a game over.
	/// </summary>
	IEnumerator Start(){

		// Everything below depends on the built stage, so this blocks until ReadStageData
		// finishes.
		yield return StartCoroutine(stageGenerate.ReadStageData());

		ChangeTimeSprites(TimeLimit);
		ChangeScoreSprites(DataManager.instance.ScoreNum,scoreImages);
		int life = PlayerPrefs.GetInt("Life", -1);

		// The item total is the count of Item components under all Cell-tagged objects;
		// ComputeScore decrements it, and reaching 0 triggers GameClear in the loop below.
		GameObject[] StageCell = GameObject.FindGameObjectsWithTag("Cell");
		foreach(GameObject cell in StageCell){
			itemCount += cell.GetComponentsInChildren<Item>().Length;
		}

		// A nonzero target already in DataManager is kept. Otherwise the stage's scoreOver is used
		// when positive, and ComputeTargetScore derives a target when it is not.
		if(DataManager.instance.targetScore == 0){
			if(stageGenerate.scoreOver > 0){
				DataManager.instance.targetScore = stageGenerate.scoreOver;
			}else{
				DataManager.instance.targetScore = ComputeTargetScore();
			}
		}

		// Freezing time holds the characters still during the ready screen. The waits below use
		// TimeUtils.WaitForSecondsIgnoreTimeScale because scaled waits would not advance at
		// timeScale 0.
		Time.timeScale = 0;

		// Child indices of the hundreds, tens and ones Images in the stage-number row.
		int onesIndex = 7;
		int tensIndex = 6;
		int hundsIndex = 5;
		
		string stageName = StageGenerate.FileName;
		string stageNumStr = stageName.Substring(5,3);
		int stageNum = 0;
		bool isNotDebug = Int32.TryParse(stageNumStr,out stageNum);

		if(isNotDebug){
			int notDebugStage = 1;
			GameObject notDebugStageObj = readyObject.transform.GetChild (notDebugStage).gameObject;
			// For example, stage 47 gives hundreds 0, tens 4 and ones 7.
			int onesPlace = stageNum / 1 % 10;
			int tensPlace = stageNum / 10 % 10;
			int hundredsPlace = stageNum / 100 % 10; 
			Image ones = notDebugStageObj.transform.GetChild (onesIndex).GetComponent<Image>();
			Image tens = notDebugStageObj.transform.GetChild (tensIndex).GetComponent<Image>();
			Image hunds = notDebugStageObj.transform.GetChild (hundsIndex).GetComponent<Image>();
			ones.sprite = Resources.Load<Sprite> (CapitalPath + onesPlace);
			tens.sprite = Resources.Load<Sprite> (CapitalPath + tensPlace);
			hunds.sprite = Resources.Load<Sprite> (CapitalPath + hundredsPlace);
			notDebugStageObj.SetActive(true);

			// Flags from earlier plays; each condition already earned gets a lit star and yellow
			// text on the ready screen.
			prevStarCount = (Star)PlayerPrefs.GetInt(stageName,0);
			
			if(prevStarCount > 0){
				int starIndex = 3;
				int clearConditionIndex = 4;
				GameObject readyStarObj = readyObject.transform.GetChild (starIndex).gameObject;
				GameObject readyClearConditions = readyObject.transform.GetChild (clearConditionIndex).gameObject;
				// The star Images run in reverse: child 2 is Clear, 1 is NoMiss and 0 is
				// ScoreOver, the same layout ShowResult uses for stars[].
				Image clearStarImage = readyStarObj.transform.GetChild(2).gameObject.GetComponent<Image>();
				Image noMissStarImage = readyStarObj.transform.GetChild(1).gameObject.GetComponent<Image>();
				Image scoreOverStarImage = readyStarObj.transform.GetChild(0).gameObject.GetComponent<Image>();
				if((prevStarCount & Star.Clear) == Star.Clear){
					GameObject clearObj = readyClearConditions.transform.FindChild("1").gameObject;
					GameObject starObj = clearObj.transform.FindChild(STAR).gameObject;
					GameObject textObj = clearObj.transform.FindChild(TEXT).gameObject;
					clearStarImage.sprite = Resources.Load<Sprite>(StarOnOffSprite + StarOn);
					starObj.GetComponent<Image>().sprite = Resources.Load<Sprite> (StarOnOffSprite + StarOn);
					Image[] textImages = textObj.GetComponentsInChildren<Image>();
					foreach(Image textImage in textImages){
						textImage.material = Resources.Load<Material>(YellowMaterial);
					}
				}
				
				if((prevStarCount & Star.NoMiss) == Star.NoMiss){
					GameObject noMissObj = readyClearConditions.transform.FindChild("2").gameObject;
					GameObject starObj = noMissObj.transform.FindChild(STAR).gameObject;
					GameObject textObj = noMissObj.transform.FindChild(TEXT).gameObject;
					noMissStarImage.sprite = Resources.Load<Sprite>(StarOnOffSprite + StarOn);
					starObj.GetComponent<Image>().sprite = Resources.Load<Sprite> (StarOnOffSprite + StarOn);
					Image[] textImages = textObj.GetComponentsInChildren<Image>();
					foreach(Image textImage in textImages){
						textImage.material = Resources.Load<Material>(YellowMaterial);
					}
				}
				
				//Scoreの処理			
				if((prevStarCount & Star.ScoreOver) == Star.ScoreOver){
					GameObject scoreOverObj = readyClearConditions.transform.FindChild("3").gameObject;
					
					GameObject starObj = scoreOverObj.transform.FindChild(STAR).gameObject;
					GameObject textObj = scoreOverObj.transform.FindChild(TEXT).gameObject;
					scoreOverStarImage.sprite = Resources.Load<Sprite>(StarOnOffSprite + StarOn);
					starObj.GetComponent<Image>().sprite = Resources.Load<Sprite> (StarOnOffSprite + StarOn);
					Image[] textImages = textObj.GetComponentsInChildren<Image>();
					foreach(Image textImage in textImages){
						textImage.material = Resources.Load<Material>(YellowMaterial);
					}
				}

			}
		}else{
			int debugStage = 0;
			GameObject debugStageObj = readyObject.transform.GetChild (debugStage).gameObject;
			debugStageObj.SetActive(true);
		}

		int score = 5;
		// Shows the target score on the ready screen.
		GameObject maxScore = readyObject.transform.GetChild (score).FindChild("Score").gameObject;
		Image[] maxScoreImages = maxScore.GetComponentsInChildren<Image>();
		ChangeScoreSprites(DataManager.instance.targetScore,maxScoreImages);

		blurObject.SetActive(true);
		readyObject.SetActive(true);

		// The ready jingle plays once, and its length sets the minimum duration of the wait loop
		// below.
		AudioSource readyAudioSource = readyObject.transform.parent.GetComponent<AudioSource>();
		AudioClip clip = readyAudioSource.clip;
		readyAudioSource.PlayOneShot(clip);

		// Taps are blocked until the ready and tutorial screens are done.
		Tap.tapAvail = false;
		yield return StartCoroutine (TimeUtils.WaitForSecondsIgnoreTimeScale(1f));

		// Elapsed time is measured in real time because Time.deltaTime stays 0 while timeScale is
		// 0.
		float initTimer = Time.realtimeSinceStartup;
		float audioTime = clip.length;
		while(true){
			float timer = Time.realtimeSinceStartup - initTimer;
			//アニメーション終了かつ一秒後
			if(!readyObject.activeSelf && timer - audioTime > 0){
				// Releases the characters. Mappy becomes visible; enemies on floor 5 start walking
				// on the normal layer, and enemies on other floors start in the up-down state on
				// the jump layer.
				foreach(Character character in characters){

					if(character.CompareTag("Mappy")){
						character.GetComponent<SpriteRenderer>().enabled = true;
					}else if(character.CompareTag("Mewkies") || character.CompareTag("Nyamco")){
						character.GetComponent<Animator>().SetTrigger("Start");
						if(character.floorYPosition == 5){
							character.presentState = character.charaStateFactory.Walk;
							character.ChangeLayer(Character.Layer.Normal);
						}else{
							character.presentState = character.charaStateFactory.Updown;
							character.ChangeLayer(Character.Layer.Jump);
						}
					}
				}
				break;
			}else if(Input.GetMouseButtonDown(0)){
				readyObject.SetActive(false);
				blurObject.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
			}

			yield return null;
		}

		if(isNotDebug){
			// Tutorial text is looked up for stage numbers below 5 and from 6 to 12; stage 5 and
			// stages above 12 skip the file read.
			if(stageNum < 5 || (stageNum > 5 && stageNum <= 12)){
				string stageFilePath = Application.streamingAssetsPath + "/StageText.txt";
				WWW www = new WWW(stageFilePath);
				yield return www;
				
				using(TextReader stageStream = new StringReader(www.text)){
					ReadStageTutorialText(stageStream);
				}
				www.Dispose();
			}


			// tutorialTextFlag is set only when a line in the text file names the current stage.
			if(tutorialTextFlag){
				yield return StartCoroutine (TimeUtils.WaitForSecondsIgnoreTimeScale(1f));
				
				// For Stage006 and Stage001 the prompt image is moved down 1.6 units, matching the
				// custom layouts ReadStageTutorialText gives those two stages.
				if(StageGenerate.FileName == "Stage006"){
					Vector2 position = SankakuImage.transform.position;
					position.y -= 1.6f;
					SankakuImage.transform.position = position;
				}else if(StageGenerate.FileName == "Stage001"){
					Vector2 position = SankakuImage.transform.position;
					position.y -= 1.6f;
					SankakuImage.transform.position = position;
				}
				SankakuImage.enabled = true;
				// Waits for one tap, then hides the message background, its text and the prompt.
				while(true){
					if(Input.GetMouseButtonDown(0)){
						Text messageText = MessageImage.transform.FindChild("MessageText").GetComponent<Text>();
						MessageImage.enabled = false;
						messageText.enabled = false;
						SankakuImage.enabled = false;
						break;
					}
					
					yield return null;
				}
			}
		}

		// Hides the blur and restores its dark tint (alpha 0.4), undoing the transparent colour a
		// ready-screen tap may have set.
		blurObject.SetActive(false);
		blurObject.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.4f);

		yield return StartCoroutine (TimeUtils.WaitForSecondsIgnoreTimeScale(1f));

		Tap.tapAvail = true;

		pauseButton.enabled = true;
		Time.timeScale = 1;
		GetComponent<AudioSource> ().Play ();

		// A limit already at or below HurryTime starts the hurry sequence at once, because the
		// loop below only triggers it when exactly 30 seconds remain.
		if (TimeLimit <= HurryTime) {
			//残り30秒になったら
			AudioSource bgmaAudioSource = GetComponent<AudioSource> ();
			bgmaAudioSource.Stop ();
			HurryTransform.gameObject.SetActive (true);

			AudioSource hurryAudioSource = HurryTransform.GetComponent<AudioSource>();
			AudioClip hurryClip = hurryAudioSource.clip;
			hurryAudioSource.PlayOneShot(hurryClip);

			hurryFlag = true;
			// Time stays frozen while the banner slides; HurryAnim restores timeScale 1 and the
			// pause button when the banner arrives.
			Time.timeScale = 0;
			pauseButton.enabled = false;
		}

		while(true){
			
			// timer uses scaled deltaTime, so pausing and the hurry freeze stop the clock. Its
			// whole-second part is compared with ealierTime so the display is redrawn once per
			// second.
			timer += Time.deltaTime;
			string timeStr = Math.Truncate(timer).ToString();
			int time = Int32.Parse(timeStr);

			//1秒進んだ
			if(time > ealierTime){

				// For example, TimeLimit 90 at 60 elapsed seconds leaves 30, which starts the
				// hurry sequence below.
				int timeOnNow = TimeLimit - time;
				
				ChangeTimeSprites (timeOnNow);

				//制限時間経過
				if (time == TimeLimit) {
					timeUpFlag = true;
					isAlive_ = false;
					yield return StartCoroutine (GameOver (time));
					break;
				}else if (timeOnNow == HurryTime) {
					//残り30秒になったら
					AudioSource bgmaAudioSource = GetComponent<AudioSource> ();
					bgmaAudioSource.Stop ();
					HurryTransform.gameObject.SetActive (true);

					AudioSource hurryAudioSource = HurryTransform.GetComponent<AudioSource>();
					AudioClip hurryClip = hurryAudioSource.clip;
					hurryAudioSource.PlayOneShot(hurryClip);

					hurryFlag = true;
					Time.timeScale = 0;
					pauseButton.enabled = false;
				}
				
				ealierTime = time;
			}
			
			// The item check comes first, so collecting the last item on the same frame the player
			// dies still counts as a clear.
			if (itemCount == 0) {
				yield return StartCoroutine (GameClear ());
				break;
			} else if(!isAlive_){
				yield return StartCoroutine (GameOver (time));
				break;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Runs every frame even at timeScale 0, so the hurry banner and the result-screen tap
	/// detection work while the game is frozen.
	/// </summary>
	void Update(){
		if (hurryFlag) {
			HurryAnim ();
		}

		if (resultTime) {
			if(Input.GetMouseButtonDown(0)){
				// Makes ShowResult skip its remaining 0.75-second pauses.
				resultTap = true;
			}
		}
	}

	/// <summary>
	/// Each line has the form "StageName,message", with '^' separating message lines. On a line
	/// that matches the current stage, each piece is appended to MessageText followed by a newline,
	/// so "A^B" gives "A\nB\n".
	/// </summary>
	private void ReadStageTutorialText(TextReader stageStream){
		
		string line;
		while((line = stageStream.ReadLine()) != null){
			
			string[] token = line.Split (',');
			string stageName = token [0];
			
			if (stageName == StageGenerate.FileName) {

				tutorialTextFlag = true;

				string[] messages =  token[1].Split('^');
				
				Text messageText = MessageImage.transform.FindChild("MessageText").GetComponent<Text>();
				foreach (string message in messages) {
					messageText.text += message+"\n";
				}

				// Stage006 and Stage001 swap in their own background sprite, resize it to native
				// size and place the text at fixed coordinates.
				if(StageGenerate.FileName == "Stage006"){
					MessageImage.sprite = Resources.Load<Sprite>("StageText/" + StageGenerate.FileName + "_text");
					MessageImage.SetNativeSize();
					Vector2 position = messageText.transform.position;
					position.x = 0.15f;
					position.y = 2.1f;
					messageText.transform.position = position;

				}else if (StageGenerate.FileName == "Stage001"){
					MessageImage.sprite = Resources.Load<Sprite>("TutorialText/tutorial_text_03");
					MessageImage.SetNativeSize();
					Vector2 position = messageText.transform.position;
					position.x = 0.15f;
					position.y = 2.25f;
					messageText.transform.position = position;
				}
				MessageImage.enabled = true;
				messageText.enabled = true;
			}
		}
		
	}

	/// <summary>
	/// Draws three digits of time into timeImages in hundreds, tens, ones order, so 125 becomes the
	/// sprites 1, 2 and 5. Any thousands digit is dropped.
	/// </summary>
	private void ChangeTimeSprites(int time){
		int onesPlace = time / 1 % 10;
		int tensPlace = time / 10 % 10;
		int hundredsPlace = time / 100 % 10;
		Sprite ones = Resources.Load<Sprite> (CapitalPath + onesPlace);
		Sprite tens = Resources.Load<Sprite> (CapitalPath + tensPlace);
		Sprite hunds = Resources.Load<Sprite> (CapitalPath + hundredsPlace);
		Sprite[] sprites = {hunds,tens,ones};
		for (int e = 0; e < timeImages.Length; e++) {
			timeImages [e].sprite = sprites [e];
		}
	}

	/// <summary>
	/// 現在のスコアを画像化する
	/// </summary>
	private static void ChangeScoreSprites(int score,Image[] scoreImages){
		// Splits the score into five decimal digits, so 4280 gives 0, 4, 2, 8, 0. The array is
		// written from the ten-thousands down, so scoreImages must be in that order and hold at
		// most five Images.
		int onesPlace = score / 1 % 10;
		int tensPlace = score / 10 % 10;
		int hundredsPlace = score / 100 % 10; 
		int thousandsPlace = score / 1000 % 10;
		int tenthousandsPlace = score / 10000 % 10; 
		Sprite ones = Resources.Load<Sprite> (CapitalPath + onesPlace);
		Sprite tens = Resources.Load<Sprite> (CapitalPath + tensPlace);
		Sprite hunds = Resources.Load<Sprite> (CapitalPath + hundredsPlace);
		Sprite thous = Resources.Load<Sprite> (CapitalPath + thousandsPlace);
		Sprite tenthous = Resources.Load<Sprite> (CapitalPath + tenthousandsPlace);
		Sprite[] sprites = {tenthous,thous,hunds,tens,ones};
		for (int e = 0; e < scoreImages.Length; e++) {
			scoreImages [e].sprite = sprites [e];
		}
	}

	/// <summary>
	/// ゲームクリアの際に使用するメソッド
	/// </summary>
	IEnumerator GameClear(){
		// Freezes play and silences the beams and BGM. If the Nyamco was found, it is replaced by
		// a 1000-point marker placed 0.2 above it and dropped from the character list.
		Tap.tapAvail = false;
		Time.timeScale = 0;
		pauseButton.enabled = false;

		GameObject[] beams = GameObject.FindGameObjectsWithTag("Beam");

		foreach(GameObject beam in beams){
			if(beam != null){
				beam.GetComponent<AudioSource>().Stop();
			}
		}

		this.GetComponent<AudioSource>().Stop();

		GameObject nyamcoObj = GameObject.FindWithTag("Nyamco");
		if(nyamcoObj !=null){
			Character character = nyamcoObj.GetComponent<Character>();
			if(character.wasFound){
				GameObject nyamco = Instantiate(Resources.Load(PrefabPath + "nyamco1000")) as GameObject;
				Vector2 position = character.transform.position;
				position.y += 0.2f;
				nyamco.transform.position = position;
				if(characters.Contains(character)){
					characters.Remove(character);
				}
				Destroy(nyamcoObj);
			}
		}

		yield return StartCoroutine (TimeUtils.WaitForSecondsIgnoreTimeScale(1f));

		// Mappy is taken from the static Mewkies.mappy and plays its clear animation during the
		// real-time waits.
		mappy = Mewkies.mappy;
		mappy.Cleared ();

		yield return StartCoroutine (TimeUtils.WaitForSecondsIgnoreTimeScale(3f));

		//星評価
		Star StarCount = EvalStarCount();


		//状態とClearした星の数を保存する
		SetStarCount(StarCount);

		//FadeOut
		while(true){
			// Raises the fade image alpha by 0.01 per frame until it exceeds 1; starting from
			// alpha 0 this takes about 101 frames.
			Color fadeColor = fadeImage.color;
			
			if(fadeColor.a > 1){
				break;
			}else{
				fadeColor.a += 0.01f;
				fadeImage.color = fadeColor;
			}
			
			yield return null;
		}

		//Tagで調べて破棄
		GameObject[] rounds = GameObject.FindGameObjectsWithTag ("Round");
		foreach (GameObject round in rounds) {
			Destroy (round);
		}

		GameObject[] floorHP = GameObject.FindGameObjectsWithTag ("floorHP");
		foreach (GameObject hp in floorHP) {
			Destroy (hp);
		}

		GameObject[] addScores = GameObject.FindGameObjectsWithTag ("AddScore");
		foreach (GameObject addScore in addScores) {
			Destroy (addScore);
		}

		GameObject[] bonuses = GameObject.FindGameObjectsWithTag ("Bonus");
		foreach (GameObject bonus in bonuses) {
			Destroy (bonus);
		}

		GameObject[] destroyScoreObjs = GameObject.FindGameObjectsWithTag(DestroyScorePath);
		foreach(GameObject dest in destroyScoreObjs){
			Destroy(dest);
		}

		foreach(Character chara in characters){
			Destroy(chara.gameObject);
		}

		GameObject nyam1000 = GameObject.FindWithTag("nyamco1000");
		if(nyam1000 != null){
			Destroy(nyam1000);
		}

		foreach (GameObject beam in beams) {
			Destroy(beam.gameObject);
		}

		//ステージを読み込み、その次のシーンに遷移するかどうか
		string stageFileName = StageGenerate.FileName;

		if(stageFileName != null){
			// Stages 5, 15, 25, 35, 45 and 55 load CoffeeBreak on top of this scene, and stage 60
			// loads StaffRoll. Any other stage, or a null file name, goes to ShowResult directly.
			var nextPlayScenes = new Dictionary<string, int>(7) {
				{"Stage005",0},
				{"Stage015",0},
				{"Stage025",0},
				{"Stage035",0},
				{"Stage045",0},
				{"Stage055",0},
				{"Stage060",1},
			};
			
			int StageNum;
			if(nextPlayScenes.TryGetValue(stageFileName,out StageNum)){
				switch(StageNum){
				case 0:
					SceneManager.LoadScene("CoffeeBreak",LoadSceneMode.Additive);
					blackOutObject.SetActive(false);
					break;
				case 1:
					SceneManager.LoadScene("StaffRoll",LoadSceneMode.Additive);
					blackOutObject.SetActive(false);
					break;
				}
			}else{
				StartCoroutine(ShowResult(StarCount));
			}
		}else{
			StartCoroutine(ShowResult(StarCount));
		}

		//リザルトの処理

		while(true){
			// After either path this waits for resultAvail, then starts ShowResult and resets the
			// flag.
			if(resultAvail){
				StartCoroutine(ShowResult(StarCount));
				resultAvail = false;
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// ゲームオーバーの際に実行するメソッド
	/// </summary>
	IEnumerator GameOver(int time){
		// Ends play after a death or time-up. It sets missFlag, which EvalStarCount checks before
		// awarding NoMiss, then picks the time-up or enemy-touch sequence.
		Tap.tapAvail = false;
		pauseButton.enabled = false;

		GameObject[] beams = GameObject.FindGameObjectsWithTag("Beam");
		foreach(GameObject beam in beams){
			beam.GetComponent<AudioSource>().Stop();
		}

		this.GetComponent<AudioSource>().Stop();

		mappy = Mewkies.mappy;
		DataManager.instance.missFlag = true;

		Time.timeScale = 0;

		//制限時間を理由にゲームオーバーになった場合
		if (time == TimeLimit) {
			yield return StartCoroutine (TimeUpProduction ());
		}else{
			//敵に当たった場合
			yield return StartCoroutine(EnemyTouched());
		}
	}


	/// <summary>
	/// Plays Mappy's death with its Animator on unscaled time, because timeScale is 0. It then
	/// shows the continue popup, with the TimeUp label after a time-up, and destroys every
	/// character and beam.
	/// </summary>
	IEnumerator EnemyTouched(){
		yield return StartCoroutine (TimeUtils.WaitForSecondsIgnoreTimeScale (1f));
		mappy.GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
		mappy.Died ();

		yield return StartCoroutine (TimeUtils.WaitForSecondsIgnoreTimeScale (2f));

		if(timeUpFlag){
			continueObject.transform.FindChild("TimeUp").gameObject.SetActive(true);
		}

		blurObject.SetActive(true);
		continueObject.SetActive(true);

		//Destroy処理
		foreach (Character character in characters) {
			Destroy (character.gameObject);
		}

		GameObject[] beams = GameObject.FindGameObjectsWithTag("Beam");
		foreach (GameObject beam in beams) {
			Destroy (beam.gameObject);
		}
	}

	/// <summary>
	/// Spawns the Gosenzo prefab above Mappy at y 6.2, passing Mappy's y and a target of -6.4
	/// through static fields. It waits for the prefab's mappyColFlag before starting the death
	/// sequence.
	/// </summary>
	IEnumerator TimeUpProduction(){
		Vector2 mappyPos = Mewkies.mappy.transform.position;
		Gosenzo.MappyPosition = mappyPos.y;
		Gosenzo.TargetPosition = -6.4f; 
 		GameObject gosenzoObj = Instantiate (Resources.Load(PrefabPath+GosenzoPath),
		                                     new Vector2(mappyPos.x, 6.2f), Quaternion.identity) as GameObject;
				
		Gosenzo gosenzo = gosenzoObj.GetComponent<Gosenzo>();

		while(true){
			if(gosenzo.mappyColFlag){
				break;
			}
			yield return null;
		}

		StartCoroutine(EnemyTouched());
	}

	/// <summary>
	/// Builds the result screen in stages, with 0.75-second real-time pauses that a tap skips
	/// through resultTap. The order is stage number, earlier stars, each condition earned now,
	/// current and target score, then collection panels and the buttons.
	/// </summary>
	IEnumerator ShowResult(Star StarCount){

		blackOutObject.SetActive(true);
		resultTime = true;

		AudioSource audioSource = this.GetComponent<AudioSource>();
		audioSource.clip = threeStarResultClip;
		audioSource.loop = false;
		audioSource.Play();

		GameObject resultChildStage = resultObject.transform.FindChild(StageScene).gameObject;
		GameObject resultChildMaxScore = resultObject.transform.FindChild ("MaxScore").gameObject;
		GameObject resultChildContents = resultObject.transform.FindChild ("contents").gameObject;
		GameObject contentsChildStar = resultChildContents.transform.FindChild (STAR).gameObject;
		GameObject contentsChildClearConditions = resultChildContents.transform.FindChild ("ClearConditions").gameObject;
		GameObject resultChildButtonGroup = resultObject.transform.FindChild ("ButtonGroup").gameObject;

		resultObject.SetActive(true);

		int onesIndex = 7;
		int tensIndex = 6;
		int hundsIndex = 5;

		string stageName = StageGenerate.FileName;
		string stageNumStr = stageName.Substring(5,3);
		int stageNum;
		bool isNotDebug = Int32.TryParse(stageNumStr,out stageNum);

		if(isNotDebug){
			int onesPlace = stageNum / 1 % 10;
			int tensPlace = stageNum / 10 % 10;
			int hundredsPlace = stageNum / 100 % 10; 
			Image ones = resultChildStage.transform.GetChild (onesIndex).GetComponent<Image>();
			Image tens = resultChildStage.transform.GetChild (tensIndex).GetComponent<Image>();
			Image hunds = resultChildStage.transform.GetChild (hundsIndex).GetComponent<Image>();
			ones.sprite = Resources.Load<Sprite> (CapitalPath + onesPlace);
			tens.sprite = Resources.Load<Sprite> (CapitalPath + tensPlace);
			hunds.sprite = Resources.Load<Sprite> (CapitalPath + hundredsPlace);
		}else{
			// Debug stages show the "Debug Stage" child instead of a numbered row.
			resultChildStage = resultObject.transform.FindChild ("Debug Stage").gameObject;
		}
		resultChildStage.SetActive (true);

		if(!resultTap){
			yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(0.75f));
		}

		// Passing true includes inactive children, so the star Images are found while hidden;
		// index 2 is Clear, 1 is NoMiss and 0 is ScoreOver.
		Image[] stars = starObject.GetComponentsInChildren<Image>(true);

		if((prevStarCount & Star.Clear) == Star.Clear){
			stars[2].sprite = Resources.Load<Sprite> (StarOnOffSprite + StarOn);
		}
		if((prevStarCount & Star.NoMiss) == Star.NoMiss){
			stars[1].sprite = Resources.Load<Sprite> (StarOnOffSprite + StarOn);
		}
		if((prevStarCount & Star.ScoreOver) == Star.ScoreOver){
			stars[0].sprite = Resources.Load<Sprite> (StarOnOffSprite + StarOn);
		}

		contentsChildStar.SetActive (true);
		contentsChildClearConditions.SetActive (true);

		if(!resultTap){
			yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(0.75f));
		}
		
		//星評価
		Star starCountInThisTime = StarCount | prevStarCount;

		// Each condition row lights its star and yellow text when the flag was earned this run,
		// and shows NEW only if that flag was absent from prevStarCount.
		GameObject clearObj = contentsChildClearConditions.transform.FindChild("1").gameObject;
		GameObject newTextObj = clearObj.transform.FindChild(NEW).gameObject;
		GameObject starObj = clearObj.transform.FindChild(STAR).gameObject;
		GameObject textObj = clearObj.transform.FindChild(TEXT).gameObject;
		clearObj.SetActive(true);
		if((StarCount & Star.Clear) == Star.Clear){
			starObj.GetComponent<Image>().sprite = Resources.Load<Sprite> (StarOnOffSprite + StarOn);
			Image[] textImages = textObj.GetComponentsInChildren<Image>();
			foreach(Image textImage in textImages){
				textImage.material = Resources.Load<Material>(YellowMaterial);
			}
			if((prevStarCount & Star.Clear) != Star.Clear) {
				newTextObj.SetActive(true);
			}

			if((starCountInThisTime & Star.Clear) == Star.Clear){
				stars [2].sprite = Resources.Load<Sprite> (StarOnOffSprite + StarOn);
			}
		}

		if(!resultTap){
			yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(0.75f));
		}

		GameObject noMissObj = contentsChildClearConditions.transform.FindChild("2").gameObject;
		newTextObj = noMissObj.transform.FindChild(NEW).gameObject;
		starObj = noMissObj.transform.FindChild(STAR).gameObject;
		textObj = noMissObj.transform.FindChild(TEXT).gameObject;
		noMissObj.SetActive(true);
		if((StarCount & Star.NoMiss) == Star.NoMiss){
			starObj.GetComponent<Image>().sprite = Resources.Load<Sprite> (StarOnOffSprite + StarOn);
			Image[] textImages = textObj.GetComponentsInChildren<Image>();
			foreach(Image textImage in textImages){
				textImage.material = Resources.Load<Material>(YellowMaterial);
			}
			if((prevStarCount & Star.NoMiss) != Star.NoMiss) {
				newTextObj.SetActive(true);
			}

			if((starCountInThisTime & Star.NoMiss) == Star.NoMiss){
				stars [1].sprite = Resources.Load<Sprite> (StarOnOffSprite + StarOn);
			}
		}

		if(!resultTap){
			yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(0.75f));
		}
		
		//Scoreの処理
		GameObject scoreOverObj = contentsChildClearConditions.transform.FindChild("3").gameObject;
		newTextObj = scoreOverObj.transform.FindChild(NEW).gameObject;
		starObj = scoreOverObj.transform.FindChild(STAR).gameObject;
		textObj = scoreOverObj.transform.FindChild(TEXT).gameObject;
		scoreOverObj.SetActive(true);
		if((StarCount & Star.ScoreOver) == Star.ScoreOver){
			starObj.GetComponent<Image>().sprite = Resources.Load<Sprite> (StarOnOffSprite + StarOn);
			Image[] textImages = textObj.GetComponentsInChildren<Image>();
			foreach(Image textImage in textImages){
				textImage.material = Resources.Load<Material>(YellowMaterial);
			}
			if((prevStarCount & Star.ScoreOver) != Star.ScoreOver) {
				newTextObj.SetActive(true);
			}

			if((starCountInThisTime & Star.ScoreOver) == Star.ScoreOver){
				stars [0].sprite = Resources.Load<Sprite> (StarOnOffSprite + StarOn);
		}
		}

		// Child indices under MaxScore for the five current-score digits, ten-thousands first;
		// indices 11–15 hold the target digits.
		List<int> presentScoreIndex = new List<int> {5,6,7,8,9};
		List<Image> images = ChangeScoreSprites(presentScoreIndex,DataManager.instance.ScoreNum,resultChildMaxScore);
		foreach(Image image in images){
			// All current-score digits turn yellow when the target is reached, and grey otherwise.
			if(DataManager.instance.ScoreNum >= DataManager.instance.targetScore){
				image.material = Resources.Load<Material>(YellowMaterial);
			}else{
				image.material = Resources.Load<Material>("Material/Grey");
			}
		}

		List<int> scoreIndex = new List<int> {11,12,13,14,15};
		ChangeScoreSprites(scoreIndex,DataManager.instance.targetScore,resultChildMaxScore);
		resultChildMaxScore.SetActive(true);

		if(!resultTap){
			yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(0.75f));
		}

		// The DataManager is destroyed here; nothing after this point reads it.
		if(DataManager.instance != null){
			DataManager.instance = null;
			GameObject dataManagerObject = GameObject.Find (GameController.DataManagerPrefab);
			Destroy (dataManagerObject);
		}

		// The collection panel appears only when all three flags are held, counting earlier plays
		// as well as this one.
		if(starCountInThisTime == (Star.Clear | Star.NoMiss | Star.ScoreOver)){
			GameObject contentsChildPanel = resultChildContents.transform.FindChild("Panel").gameObject;
			if(isNotDebug){
					int Stage1 = 15;
					int Stage2 = 30;
					int Stage3 = 45;
					int Stage4 = 60;
					int Stage5 = 75;
					int Stage6 = 90;
					int collectionNumber;
					// Stages map to collections in blocks of 15: 1–15 gives 1 and 16–30 gives 2,
					// up to 76–90, which gives 6; anything higher gives 7. For example, stage 37
					// gives collection 3.
					if(stageNum <= Stage1){
						collectionNumber = 1;
					}else if(stageNum <= Stage2){
						collectionNumber = 2;
					}else if(stageNum <= Stage3){
						collectionNumber = 3;
					}else if(stageNum <= Stage4){
						collectionNumber = 4;
					}else if(stageNum <= Stage5){
						collectionNumber = 5;
					}else if(stageNum <= Stage6){
						collectionNumber = 6;
					}else{
						collectionNumber = 7;
					}
					CollectionManage colMan = Resources.Load<CollectionManage>(CollectionPath + collectionNumber);
					GameObject collectionPanelObject = resultObject.transform.FindChild("CollectionPanel").gameObject;
					int index = -1;
			// This stage's sprite fills the result panel and its grid slot at (stageId − 1) % 15,
			// so stageId 37 goes to Panel6. Other stages of the collection already stored as 7 in
			// PlayerPrefs are lit as well.
			foreach(SpriteSetting spriteSetting in colMan.spriteSettings){
				if(spriteSetting.stageName == stageName){
					contentsChildPanel.GetComponent<Image>().sprite = spriteSetting.sprite;
							index = (spriteSetting.stageId - 1) % 15;
							Image panel = collectionPanelObject.transform.FindChild("Panel"+index).GetComponent<Image>();
							panel.enabled = true;
							panel.sprite = spriteSetting.sprite;
				}else{
							int star = PlayerPrefs.GetInt(spriteSetting.stageName,0);

							if(star == 7){
								int panelIndex = (spriteSetting.stageId - 1) % 15;
								Image panel = collectionPanelObject.transform.FindChild("Panel"+panelIndex).GetComponent<Image>();
								panel.enabled = true;
								panel.sprite = spriteSetting.sprite;
							}
				}
			}

					// A newly completed stage shows GET and plays the panel transition. When 16
					// enabled Images are counted under the collection panel, the complete button
					// appears and the coroutine ends before the button group is shown.
					if(starCountInThisTime != prevStarCount){
						GameObject getObj = resultChildContents.transform.FindChild("GET").gameObject;
						getObj.SetActive(true);
						contentsChildPanel.SetActive(true);
						collectionPanelObject.SetActive(true);
						Image panel = collectionPanelObject.transform.FindChild("Panel"+index).GetComponent<Image>();

						if(index >= 0){
							panel.enabled = true;
							panel.sprite = contentsChildPanel.GetComponent<Image>().sprite;
						}

						var collectionPanelImages = new List<Image> (collectionPanelObject.GetComponentsInChildren<Image>());

				int count = 0;
				foreach(Image collectionPanel in collectionPanelImages){
					if(collectionPanel.enabled){
						count++;
					}
				}

				Animator animator = panel.gameObject.GetComponent<Animator>();
						animator.SetTrigger("CollectionTransition");

				if(count == 16){
							GameObject completeButton = resultObject.transform.FindChild("CompleteButton").gameObject;
							CollectionPanel.CollectionNumber = collectionNumber;
							completeButton.SetActive(true);
							yield break;
					}
						yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(0.75f));
					}else{
						contentsChildPanel.SetActive(true);
						collectionPanelObject.SetActive(true);
					}
			}
		}

		// Next is disabled on stage 60 and whenever the combined flags are empty.
		if((isNotDebug == true && stageNum == 60)||
		   (int)starCountInThisTime < 1){
			int nextIndex = 2;
			GameObject nextButtonObj = resultChildButtonGroup.transform.GetChild (nextIndex).gameObject;
			Button nextButton = nextButtonObj.GetComponent<Button>();
			Image nextImage = nextButtonObj.GetComponent<Image> ();
			nextButton.enabled = false;
			nextImage.sprite = Resources.Load<Sprite> ("LRButton/NEXT_off");
		}

		resultChildButtonGroup.SetActive(true);
		
		// An interstitial ad is requested once the buttons are visible.
		AdfurikunUtility.instance.showIntersAd(this.gameObject, 0);
	}

	/// <summary>
	/// Writes score digits into changeObject's children at the given indices, ordered ten-thousands
	/// to ones. It returns the Images ones first so ShowResult can restyle them.
	/// </summary>
	private List<Image> ChangeScoreSprites(List<int> index,int score,GameObject changeObject){
		int onesPlace = score / 1 % 10;
		int tensPlace = score / 10 % 10;
		int hundredsPlace = score / 100 % 10; 
		int thousandsPlace = score / 1000 % 10;
		int tenthousandsPlace = score / 10000 % 10; 

		Image one = changeObject.transform.GetChild (index[4]).GetComponent<Image> ();
		Image ten = changeObject.transform.GetChild (index[3]).GetComponent<Image> ();
		Image hund = changeObject.transform.GetChild (index[2]).GetComponent<Image> ();
		Image thou = changeObject.transform.GetChild (index[1]).GetComponent<Image> ();
		Image tenThou = changeObject.transform.GetChild (index[0]).GetComponent<Image> ();

		one.sprite = Resources.Load<Sprite> (CapitalPath + onesPlace);
		ten.sprite = Resources.Load<Sprite> (CapitalPath + tensPlace);
		hund.sprite = Resources.Load<Sprite> (CapitalPath + hundredsPlace);
		thou.sprite = Resources.Load<Sprite> (CapitalPath + thousandsPlace); 
		tenThou.sprite = Resources.Load<Sprite> (CapitalPath + tenthousandsPlace);

		List<Image> images = new List<Image>{one,ten,hund,thou,tenThou};
		return images;
	}

	/// <summary>
	/// Awards 200 per defeated enemy, doubled when nyamcoFlag is set: 3 enemies give 600, or 1200.
	/// A popup spawns 4.2 units left or right of the camera at the defeat height and receives a
	/// step of the opposite sign; no popup appears for 0 enemies.
	/// </summary>
	public void EnemyDestroyScore(int enemyCount,bool nyamcoFlag,float destroyYPosition,ref bool isLeft){
		int score = MewkiesScore * enemyCount;
		/*
		 * 倒した時に出現する「 (enemyCount)×200点」の接続詞つきのスコア部分
		 */
		if(enemyCount > 0){
			float TargetPoint;
			float MovePoint;
			if(isLeft){
				TargetPoint = -ScoreTargetUnit;
				MovePoint = ScoreMoveUnit;
			}else{
				TargetPoint = ScoreTargetUnit;
				MovePoint = -ScoreMoveUnit;
			}

			Vector2 pos = new Vector2(MainCameraTranform.position.x+TargetPoint,destroyYPosition);
			GameObject scoreObj = Instantiate (Resources.Load(PrefabPath + DestroyScorePath),
			                                   pos, Quaternion.identity) as GameObject;

			DestroyScore destroy = scoreObj.GetComponent<DestroyScore>();
			destroy.ScoreMovePoint = MovePoint;
			destroy.nyamcoFlag = nyamcoFlag;
			destroy.destroyScore = score;
		}
		/*
		 * スコアの画像部分
		 */
		if (nyamcoFlag) {
			score *= 2;
		}
		print (score);
		AddedScore(score);
	}

	/// <summary>
	/// Adds to DataManager's score and redraws the HUD digits; it is static so the static scoring
	/// entry points can call it.
	/// </summary>
	private static void AddedScore(int score){
		DataManager.instance.ScoreNum += score;
		ChangeScoreSprites(DataManager.instance.ScoreNum,scoreImages);
	}

	/// <summary>
	/// アイテムを取る時に走るメソッド
	/// </summary>
	public static int ComputeScore(Item.Name itemKey){
		// Runs on each pickup. It scores with the combo rules, decrements the item count that
		// Start's loop watches for 0, and returns the multiplier sprite number.
		int tempScore = CheckAndComputeScore (itemKey);
		itemCount --;

		AddedScore(tempScore);
		return magnificationSpriteNum;
	}

	/// <summary>
	/// Finding the Nyamco adds a flat 1000 with no effect on the combo.
	/// </summary>
	public static void ComputeScoreForFoundNyamco(){
		AddedScore(NyamcoFoundScore);
	}

	/// <summary>
	/// Repeating the previous item type scores base × scoreMagnification, which rises by one on the
	/// second consecutive pickup of a type. It resets to 1 only when a type picked once is followed
	/// by a different type. Starting from 1: BoomBox 100, BoomBox 200, BoomBox 200, Television 200,
	/// Television 600.
	/// </summary>
	private static int CheckAndComputeScore(Item.Name itemKey){
		if(DataManager.instance.BeforeItemKey == itemKey){
			//2回目
			if(DataManager.instance.comboCount == 1){
				DataManager.instance.scoreMagnification ++;
				magnificationSpriteNum = DataManager.instance.scoreMagnification;
			}
			DataManager.instance.comboCount ++;
		}else{
			//1回目
			if(DataManager.instance.comboCount == 1){
				DataManager.instance.scoreMagnification = 1;
			}
			DataManager.instance.comboCount = 1;
			magnificationSpriteNum = DataManager.instance.comboCount;
		}

		DataManager.instance.BeforeItemKey = itemKey;
		int Score;
		if(DataManager.instance.comboCount > 1){
			Score = itemScore[itemKey] * DataManager.instance.scoreMagnification;
		}else{
			Score = itemScore[itemKey];
		}

		return Score;
	}

	/// <summary>
	/// Best case for one item type collected in a row: the first pickup scores the base and each
	/// later one base × magnification. The shared magnification then rises by one if more than one
	/// was counted, so base 100, count 3 and magnification 2 give 100 + 200 + 200 = 500 and leave
	/// 3.
	/// </summary>
	private int ComputeMaxItemScore(int itemScore,int itemCount,ref int magnification){
		var tempScore = 0;
		for(int i = 1; i <= itemCount; i++){
			if(i == 1){
				tempScore += itemScore;
			}else{
				tempScore += itemScore * magnification;
			}
		}

		if(itemCount > 1){
			magnification ++;
		}
		return tempScore;
	}

	/// <summary>
	///  星の取得に必要なスコアを計算するメソッド
	/// </summary>
	/// <returns>The target score.</returns>
	private int ComputeTargetScore(){
		//合計。
		var maxScore = 0;
		//最初の計算は倍率が"2"から計算されるため
		var maxMagnification = 2;
		//辞書型で保持しているItem.itemCountForScoreのデータをdp構造体でマッピングする
		//p.Keyは辞書型の[キー]を、p.Valueは辞書型の[要素]に入っているデータを
		//Select<dp<hoge,fuga>,dp<hoge,fuga>>でdp構造体をEnumerable.Selectに渡す
		var maxItemCounts = Item.itemCountForScore.Select (
			(v, i) => new dp< KeyValuePair<Item.Name,int>,int>(
				v,i
				)
			);
		// Each of the five scored item types adds its best-case run to the total. The
		// magnification starts at 2 and carries from one type to the next in the dictionary's
		// enumeration order.
		foreach(var dp in maxItemCounts){
			switch(dp.v.Key){
			//removeとかマジックナンバーで指定すると,列挙型の値が変わっただけでコードが読めなくなるかもしれない
			case Item.Name.BoomBox:
			case Item.Name.Television:
			case Item.Name.PC:
			case Item.Name.Picture:
			case Item.Name.CashBox:
				maxScore += ComputeMaxItemScore(itemScore[dp.v.Key],dp.v.Value,ref maxMagnification);
				break;
			default:
				break;
			}
		}

		return maxScore;
	}

	/// <summary>
	/// Clear is always set because the only caller is GameClear. NoMiss needs missFlag false, and
	/// ScoreOver needs ScoreNum at or above targetScore, so 5200 against 5000 with no miss gives 7.
	/// </summary>
	private Star EvalStarCount(){

		Star star = Star.Clear;

		//ノーミスボーナス
		if (DataManager.instance.missFlag == false) {
			star |= Star.NoMiss;
		}

		//スコアを取ったかどうか
		if (DataManager.instance.ScoreNum >= DataManager.instance.targetScore) {
			star |= Star.ScoreOver;
		}

		return star;
	}

	/// <summary>
	/// Merges the new flags into the stored value with OR, so earned stars are never removed, and
	/// writes only when the value changes. A stored 3 plus a new 5 saves 7; debug stages are never
	/// stored.
	/// </summary>
	private void SetStarCount(Star starCount){

		string stageName = StageGenerate.FileName;
		int currentState = PlayerPrefs.GetInt(stageName,0);

		string stageNumStr = stageName.Substring(5,3);
		int stageNum;
		bool isNotDebug = Int32.TryParse(stageNumStr,out stageNum);

		if(isNotDebug){
			int nextState = currentState | (int)starCount;
			if(currentState == nextState){

			}else{
				PlayerPrefs.SetInt (stageName, nextState);
				PlayerPrefs.Flush ();
			}
		}else{
			return;
		}
	
	}

	/// <summary>
	/// Moves the banner 0.08 left per call. Once x reaches -4.2 it switches the BGM to hurryBGM,
	/// clears hurryFlag, resumes time, re-enables pause and hides the banner.
	/// </summary>
	private void HurryAnim(){

		Vector2 hurryPos = HurryTransform.position;

		hurryPos.x -= HurryMoveUnit;
		HurryTransform.position = hurryPos;

		//ハヤクシロの画像が移動しきったとき
		if (hurryPos.x <= HurryTargetPoint) {
			AudioSource bgmaAudioSource = GetComponent<AudioSource>();
			bgmaAudioSource.clip = hurryBGM;

			bgmaAudioSource.Play ();

			hurryFlag = false;
			Time.timeScale = 1;
			pauseButton.enabled = true;
			HurryTransform.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// ここは引数の変数が大事なので、floorLimitの変数が存在するかどうかで、Tapを行ったかどうかを判断する
	/// </summary>
	public static void CheckTapCount(int floorCount){

		//floorLimitの値がない場合は、通る必要がないので、そのままメソッドを抜け出してよい
		if(floorLimit == 0) return;

		// A floorLimit of 0 returns early; otherwise TapOver is set only when the count equals the
		// limit exactly.
		if(floorCount == floorLimit){
			TapOver = true;
		}


	}

	/// <summary>
	/// 上記のコメント参照。制限移動数をどれくらい行ったかどうかの判断
	/// </summary>
	public static void CheckTrampolineCount(int TrampolineCount){
		// A moveLimit of 0 skips the check; otherwise MoveOver is set only when the trampoline
		// count equals the limit exactly.
		if(moveLimit == 0) return;

		if(TrampolineCount == moveLimit){
			MoveOver = true;
		}
	}

	/// <summary>
	/// 倒したミューキーズが生き返らないように
	/// </summary>
	/// <param name="EnemyNumber">Enemy number.</param>
	public void EnemyDestroyOnGamePlay(string EnemyNumber){
		// Marks this enemy's key in DataManager's enemyResurrection map as not to be revived.
		DataManager.instance.enemyResurrection [EnemyNumber] = false;
	}

	/// <summary>
	/// ライフの減算
	/// </summary>
	/// <param name="life">Life.</param>
	private void LifeSubstraction(ref int life){

		//事故処理。ライフの要素は0～5の間に収める
		if(life > LifeManage.LifeMax) life = LifeManage.LifeMax;
		// The stored life is clamped to LifeMax, reduced by one, then raised to LifeMin if it fell
		// below, so a stored LifeMax + 2 becomes LifeMax − 1.
		life -= 1;
		if(life < LifeManage.LifeMin) life = LifeManage.LifeMin;
		
		PlayerPrefs.SetInt ("Life", life);
		PlayerPrefs.Flush ();
		// lifeSpent stays true until the scene reloads, so the Continue and Next handlers ignore
		// any further presses.
		lifeSpent = true;
	}

	/// <summary>
	/// Polls LifeDummy.lifeAnimFinished each frame, then loads the Stage scene and clears the flag
	/// for its next use.
	/// </summary>
	private IEnumerator WaitFinishLifeAnim(){

		while(true){
			if(LifeDummy.lifeAnimFinished){
				SceneManager.LoadScene(StageScene);
				LifeDummy.lifeAnimFinished = false;
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// No action is taken when the interstitial closes or is not displayed; both handlers take the
	/// index the callback passes.
	/// </summary>
	private void AdfurikunIntersAdClose(int index) {
	}
	
	private void AdfurikunIntersAdNotDisplayed(int index) {
	}
}
