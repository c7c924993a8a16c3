/*
 * Runs the tutorial stage. Awake resets the static game state and passes the blur and the comment
 * frame to CommentDisplay. The Start coroutine then loads the stage, draws time and hearts, counts
 * items, computes a target score and pauses for the opening comment. After that Start loops once
 * per frame: it counts seconds, redraws the countdown, spawns enemies at the hurry time, ends the
 * tutorial when no items remain and revives the player after a death. Other classes call the
 * static ComputeScore path, which applies item combos and redraws the score digits.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// ゲーム進行を司るクラス
/// </summary>
public class TutorialController : MonoBehaviour
{

	/// <summary> キャピタル用のスプライトが格納されたパス </summary>
	const string CapitalPath = "CapitalBase/capital";
	/// <summary>
	/// Points per enemy in ComputeTargetScore; it is also targetScore's value until Start
	/// recomputes it.
	/// </summary>
	const int MewkiesScore = 200;
	/// <summary>
	/// Added by ComputeScoreForFoundNyamco, and counted once per lower-floor item in the target
	/// score.
	/// </summary>
	const int NyamcoFoundScore = 1000;
	/// <summary>
	/// Stage file name handed to TutorialGenerate in Start.
	/// </summary>
	const string Tutorial = "Tutorial";

	public static bool	tutorialFlag;

	/// <summary>
	/// ステージクリアしたときにもらえるスター
	/// </summary>
    [Flags]
	public enum Star
	{
		/// <summary>
		/// A bit set, so one result can hold several stars: Clear|NoMiss is 3 and all three is 7.
		/// </summary>
		Clear   = 1 << 0,
		NoMiss  = 1 << 1,
		ScoreOver = 1 << 2
	}

	/// <summary>
	/// Saved star bits, read in SetStarCount before the new result is merged in.
	/// </summary>
	private int prevStar;

	/// <summary> ポーズ時に活性化されるブラー </summary>
	[SerializeField]private GameObject blurObject;
	/// <summary> 情報を表示するByCommentDisplayの枠 </summary>
	[SerializeField]private Image commentObject;

	/// <summary> 残り時間を示す画像のプレハブ </summary>
	[SerializeField] GameObject TimeObject;
	/// <summary> 残り時間を示す画像を格納する配列 </summary>
	private Image[] timeImages;
	/// <summary> スコアを示す画像のプレハブ </summary>
	[SerializeField] GameObject ScoreObject;
	/// <summary> スコアを示す画像を格納する配列 </summary>
	private static Image[] scoreImages;

	/// <summary> ステージに設置されたアイテムの数 </summary>
	public static int itemCount;

	/// <summary> 画面右に表示される、残りライフ分を示すハートのスプライト </summary>
	public Sprite HeartSprite;
	/// <summary> ライフが減ってゆく際にハートが変化するスプライト </summary>
	public Sprite EmptyHeartSprite;
	/// <summary> ハートオブジェクトのプレハブ </summary>
	[SerializeField] GameObject lifeObject;
	/// <summary> ハートオブジェクトの配列 </summary>
	private Image[] lifeObjects;
	/// <summary> プレイヤーのライフの数 </summary>
	private static int life;
	/// <summary> ミスフラグ </summary>
	private static bool missFlag;
	/// <summary>
	/// Score needed for the ScoreOver star.
	/// </summary>
	private static int targetScore = MewkiesScore;
	/// <summary> 敵を倒した時に表示するスコアのプレハブ </summary>
	[SerializeField] Transform ScoreTransform;


	/// <summary> 時間を計測する変数 </summary>
	private float timer;

	/// <summary> 残り時間が何秒になったらゲームが加速するか </summary>
	private static int hurryTime;
	/// <summary> ゲームを加速させたらtrueにするフラグ </summary>
	private bool hurryFlag;
	private static int timeLimit;
	/// <summary> Updateで何度も呼ばれるのを防ぐために、時間を格納する変数 </summary>
	private int ealierTime;

	/// <summary> ゲーム加速時に追加するNyamco(ギャラガ)の数 </summary>
	private static int mewkiesAddNum;
	/// <summary> ギャラガが湧くマス </summary>
	private static Cell AddMewkiesByCell;
	/// <summary> 追加されるギャラガ </summary>
	[SerializeField]
	private GameObject mewkies;
	/// <summary> 何回目のプレイか　</summary>
	private static int playCount = 1;

	/// <summary>
	/// プレイヤーが生きているか
	/// </summary>
	public static bool isAlive_;

	/// <summary>
	/// プレイヤーが死んでからドロップアイテムを拾わずにステージに復帰した場合にtrue
	/// </summary>
	public static Dictionary<string, bool> enemyResurrection = new Dictionary<string, bool>();

	/// <summary>
	/// アイテムの点数
	/// </summary>
	public static Dictionary<Item.Name, int> itemScore = new Dictionary<Item.Name, int>
	{
		{Item.Name.BoomBox, 100},
		{Item.Name.Television, 200},
		{Item.Name.PC, 300},
		{Item.Name.Picture, 400},
		{Item.Name.CashBox, 500}
	};

	/// <summary> ステージから取ったアイテムを加算して現在のスコアが格納される変数 </summary>
	private static int ScoreNum;

	/// <summary> アイテム連続取得数に応じて足されるスコアを増やす変数 </summary>
	private static int comboCount;
	/// <summary> 前のアイテムの名前 </summary>
	private static Item.Name beforeItemKey;
	/// <summary> パワードアを取った直後かどうか </summary>
	public static bool isBeingPowerDoor;
	/// <summary> 下の階へ続くドアの前にあるアイテム数 </summary>
	public static int itemCountOnLowerFloor;

	/// <summary>
	/// ステージ生成クラス
	/// </summary>
	[SerializeField]
	private TutorialGenerate tutorialGenerate;

	/// <summary>
	/// ホーム画面からステージ生成を行った場合はtrueに設定する
	/// </summary>
	public static bool fromHome = false;

	//アイテム連続取得数500/1000達成フラグ
	private static bool magnificationFlag = false;


	/// <summary>
	/// These static accessors let other classes set the countdown and spawn settings that Start and
	/// AddMewkies read.
	/// </summary>
	public static int HurryTime{
		get{ return hurryTime; } 
		set{ hurryTime = value; }
	}
	public static int TimeLimit{
		get{ return timeLimit; } 
		set{ timeLimit = value; }
	}
	public static int MewkiesAddNum{
		get{ return mewkiesAddNum; }
		set{ mewkiesAddNum = value; }
	}
	public static Cell MewkiesAddCell{
		get{ return AddMewkiesByCell; }
		set{ AddMewkiesByCell = value; }
	}
	public static int PlayCount{
		get{ return playCount; } 
		set{ playCount = value; } 
	}
	public static Item.Name BeforeItemKey{
		get{ return beforeItemKey ;}
		set{ beforeItemKey = value;}
	}


	//何かするならAwake
	void Awake()
	{
		// Statics outlive the scene, so Awake resets them; otherwise values from an earlier play
		// would carry over.
		tutorialFlag = true;
		Time.timeScale = 1;
		isBeingPowerDoor = false;
		//アイテムの取得数カウント変数の初期化
		Item.itemCountForScore = new Dictionary<Item.Name, int>
		{
			{Item.Name.BoomBox, 0},
			{Item.Name.Television, 0},
			{Item.Name.PC, 0},
			{Item.Name.Picture, 0},
			{Item.Name.CashBox, 0}
		};
		isAlive_ = true;
		// Starting at 1 means a first item scores its base value.
		comboCount = 1;
		playCount = 1;
		itemCount = 0;
		ScoreNum = 0;
		itemCountOnLowerFloor = 0;
		beforeItemKey = Item.Name.None;
		hurryFlag = false;

		// Images come back in hierarchy order and are filled most significant digit first.
		timeImages = TimeObject.GetComponentsInChildren<Image> ();
		scoreImages = ScoreObject.GetComponentsInChildren<Image> ();

		//CommentDisplayに生成したObjectを登録
		CommentDisplay.commentImage = commentObject;
		CommentDisplay.blurObject = blurObject;
	}

	//コルーチンを使う場合はStart
	IEnumerator Start()
	{
		life = LifeManage.LifeMax;
		TutorialGenerate.FileName = Tutorial;
		// Waits for the stage data so the stage child, cells and items searched for below exist.
		yield return StartCoroutine( tutorialGenerate.ReadStageData() );
		// The generator's first child is taken as the stage CommentDisplay works with.
		Stage stageLeft = tutorialGenerate.transform.GetChild (0).GetComponent<Stage> ();
		CommentDisplay.stageLeft = stageLeft;

		ChangeTimeSprites (TimeLimit);

		lifeObjects = lifeObject.GetComponentsInChildren<Image> ();
		// Hearts below life are full and the rest empty; life 2 with three images gives full,
		// full, empty.
		for(int i = 0; i < lifeObjects.Length; i++){
			if (i < life) {
				lifeObjects[i].sprite = HeartSprite;
			} else {
				lifeObjects[i].sprite = EmptyHeartSprite;
			}
		}

		GameObject[] StageCell = GameObject.FindGameObjectsWithTag ("Cell");
		foreach (var cell in StageCell) {
			// Sums the Item components under every cell; each pickup lowers this, and 0 ends the
			// tutorial.
			itemCount += cell.GetComponentsInChildren<Item> ().Length;
		}
		targetScore = ComputeTargetScore ();

		//Mappyを表示
		GameObject mappyObj = GameObject.FindWithTag("Mappy");
		mappyObj.GetComponent<SpriteRenderer>().enabled = true;
		Mappy mappy = mappyObj.GetComponent<Mappy>();
		// ブラーをかける
		blurObject.SetActive( true );
		CommentDisplay commentDisplay = commentObject.GetComponent<CommentDisplay>();
		commentDisplay.OnOffWindowAndText(true);
		// With timeScale at 0 play is frozen, so every wait in this coroutine uses unscaled time.
		Time.timeScale = 0;

		// コルーチンでゲーム開始最初のコメント
		yield return StartCoroutine( TimeUtils.WaitForSecondsIgnoreTimeScale(2f) );

        commentDisplay.triangleImage.enabled = true;

        CommentDisplay.startTutorial = true;


        while (true)
		{
            // Time.deltaTime is 0 while timeScale is 0, so the timer stands still during comment
            // pauses.
            timer += Time.deltaTime;

            // Truncating gives whole elapsed seconds: 12.7 becomes 12.
            string timeStr = Math.Truncate(timer).ToString();
			int time = int.Parse (timeStr);
			// Once ealierTime reaches TimeLimit the countdown stops changing.
			if (ealierTime == TimeLimit) {

			}else if (time > ealierTime) {
				// Remaining seconds: TimeLimit 60 at time 45 gives 15, and when that equals
				// HurryTime the extra enemies start spawning.
				int timeOnNow = (TimeLimit - time);
				if (timeOnNow == HurryTime) {
					hurryFlag = true;
					StartCoroutine (AddMewkies ());
				}

				ChangeTimeSprites (timeOnNow);


				ealierTime = time;
			}
			// After the hurry point HurryAnim is called on every frame.
			if (hurryFlag) {
				HurryAnim ();
			}

			// ゲームシーン終了判定
			if (itemCount == 0)
			{
				// On a clear, time and music stop, Mappy's clear plays after one second, and three
				// seconds later control passes to CommentDisplay and the loop ends.
				Time.timeScale = 0f; 
				GetComponent<AudioSource>().Stop();
				yield return StartCoroutine( TimeUtils.WaitForSecondsIgnoreTimeScale( 1f ) );
				mappy.Cleared();
				yield return StartCoroutine( TimeUtils.WaitForSecondsIgnoreTimeScale( 3f ) );
				commentDisplay.CallStartTutorial();
				break;
			}

			if (!isAlive_)
			{
				// A death breaks the combo, so the flag and count return to their starting values.
				magnificationFlag = false;
				comboCount = 1;

				Time.timeScale = 0f;
				GetComponent<AudioSource>().Stop();
				yield return StartCoroutine( TimeUtils.WaitForSecondsIgnoreTimeScale( 1f ) );
				// The Animator is switched to unscaled time; otherwise the death animation would
				// stay frozen at timeScale 0.
				mappy.GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
				mappy.Died();
				yield return StartCoroutine( TimeUtils.WaitForSecondsIgnoreTimeScale( 2f ) );


				//マッピーを生き返らせる
				isAlive_ = true;
				GetComponent<AudioSource>().Play();
				// Revival leaves timeScale at 0 and shows the comment frame and blur again.
				CommentDisplay.commentImage.enabled=true;
				CommentDisplay.blurObject.SetActive(true);
			}
			// Waits one frame before the next pass.
			yield return null;
		}
	}

	public static void SetFirstPlayFlag()
	{

	}

	public void PopupClose()
	{


	}

	/// <summary>
	/// 表示中の時間の値を変更
	/// </summary>
	/// <param name="time">Time.</param>
	private void ChangeTimeSprites(int time){
		// Digits come from dividing and taking the value mod 10: 125 gives 1, 2, 5. Values of 1000
		// or more lose their upper digits.
		int oneDigitVal = (int)(time / Math.Pow (10, 0)) % 10;
		int tenDigitVal = (int)(time / Math.Pow (10, 1)) % 10;
		int hundredDigitVal = (int)(time / Math.Pow (10, 2)) % 10;

		// Each digit's sprite is loaded from Resources by CapitalPath plus the digit.
		Sprite oneDigit = Resources.Load<Sprite>(CapitalPath + oneDigitVal);
		Sprite tenDigit = Resources.Load<Sprite>(CapitalPath + tenDigitVal);
		Sprite hundredDigit = Resources.Load<Sprite>(CapitalPath + hundredDigitVal);

		Sprite[] selectedItem = { hundredDigit, tenDigit, oneDigit };

		// timeImages may hold at most three images, or selectedItem is indexed out of range.
		for(int i = 0; i < timeImages.Length; i++)
			timeImages[i].sprite = selectedItem[i];
	}



	private static void ChangeScoreSprites(int score){
		// Five digits are taken the same way: 4600 gives 0, 4, 6, 0, 0. Scores of 100000 or more
		// wrap.
		int firstDigitVal = (int)(score / Math.Pow (10, 0)) % 10;
		int sedDigitVal = (int)(score / Math.Pow (10, 1)) % 10;
		int thirdDigitVal = (int)(score / Math.Pow (10, 2)) % 10;
		int fourthDigitVal = (int)(score / Math.Pow (10, 3)) % 10;
		int fifthDigitVal = (int)(score / Math.Pow (10, 4)) % 10;

		Sprite firstDigit = Resources.Load<Sprite>(CapitalPath + firstDigitVal);
		Sprite sedDigit = Resources.Load<Sprite>(CapitalPath + sedDigitVal);
		Sprite thirdDigit = Resources.Load<Sprite>(CapitalPath + thirdDigitVal);
		Sprite fourthDigit = Resources.Load<Sprite>(CapitalPath + fourthDigitVal);
		Sprite fifthDigit = Resources.Load<Sprite>(CapitalPath + fifthDigitVal);

		Sprite[] selectedItem = { fifthDigit, fourthDigit, thirdDigit, sedDigit, firstDigit };

		// scoreImages may hold at most five images.
		for(int i = 0; i < scoreImages.Length; i++)
			scoreImages[i].sprite = selectedItem[i];
	}



	private static void ChangeDestroyScoreSprite(int score){
	}

	/// <summary>
	/// ゲームクリアした際にスターを付与
	/// </summary>
	/// <returns>The clear.</returns>
	IEnumerator GameClear(){
		// コルーチンでゲームシーン終了時にスターのカウント、GameClearを表示。
		Time.timeScale = 0;
		// After three unscaled seconds the earned stars are evaluated and merged into saved
		// progress.
		yield return StartCoroutine( TimeUtils.WaitForSecondsIgnoreTimeScale( 3f ) );
		Star StarCount = EvalStarCount();
		SetStarCount(StarCount);
	}

	/// <summary>
	/// ゲームオーバー時に呼ばれるメソッド
	/// </summary>
	private void GameOver()
	{
		Time.timeScale = 0;

	}

    /// <summary>
    /// 敵を倒して獲得したスコアを表示
    /// </summary>
    private void DestroyScoreAnim(){

	}


	public static void EnemyDestroyScore(int enemyCount, bool nyamcoFlag, float destroyPosition){

	}

	/// <summary>
	/// スコアを加算してゲーム画面上に表示する
	/// </summary>
	/// <param name="score">スコア</param>
	private static void AddScore(int score)
	{
		// A running total, with every digit redrawn after each addition.
		ScoreNum += score;
		ChangeScoreSprites (ScoreNum);


	}
	/// <summary>
	/// スコアを計算
	/// </summary>
	/// <returns>スコア(アイテム更新の場合はコンボ数)</returns>
	/// <param name="itemKey">Itemのスプライトの名前</param>
	public static int ComputeScore(Item.Name itemKey)
	{
		// The score is added before itemCount drops, so the Start loop sees 0 only after the last
		// item's points are in.
		int score = CheckAndComputeScore(itemKey);
		itemCount--;

		AddScore(score);
		// Returns the combo multiplier, 1 to 3, not the points.
		return comboCount;
	}

	/// <summary>
	/// ゲーム開始からゴールまでに獲得した合計スコアを追加して返す
	/// </summary>
	public static void ComputeScoreForFoundNyamco()
	{
		AddScore(NyamcoFoundScore);
	}


	/// <summary>
	/// コンボ成立を、前に取得したアイテムIDで判断
	/// </summary>
	/// <returns>コンボ数</returns>
	/// <param name="itemKey">Item key.</param>
	private static int CheckAndComputeScore(Item.Name itemKey)
	{
		// Repeating the last item raises the multiplier to 2, or to 3 once magnificationFlag is
		// set. A different item drops it to 1, and breaking a combo of exactly 2 sets the flag.
		// PC, PC, BoomBox, PC, PC therefore scores 300, 600, 100, 300, 900.
		if (BeforeItemKey == itemKey) {
			//フラグがあればコンボを上げる
			if (magnificationFlag) {
				comboCount = 3;
			} else {
				//フラグがない場合は達成させる
				comboCount = 2;
			}
		}
		//コンボでない場合や、コンボが中断した場
		else {
			if (comboCount == 2) {
				magnificationFlag = true;
			}
			comboCount = 1;
		}
		//取得したアイテムを直前に取得したものとして保存
		BeforeItemKey = itemKey;

		// The dictionary lookup throws for a key missing from itemScore, such as Item.Name.None.
		int score = itemScore[itemKey] * comboCount;
		return score;

	}

	/// <summary>
	/// ステージ内の最大の取得スコアを計算
	/// </summary>
	/// <returns>The max item score.</returns>
	/// <param name="itemScore">Item score.</param>
	/// <param name="itemCount">Item count.</param>
	private int ComputeMaxItemScore(int itemScore, int itemCount)
	{
		// Adds itemScore times 1 up to itemCount, as if each repeat raised the multiplier: 100 and
		// 3 give 100+200+300 = 600. Zero items give 0.
		int totalScore = 0;
		for (int counter = 1; counter <= itemCount; counter++)
		{
			totalScore += itemScore * counter;
		}
		return totalScore;
	}

	/// <summary>
	/// StageGenerateから、ステージの最大取得スコアを取得
	/// </summary>
	/// <returns>The target score.</returns>
	private int ComputeTargetScore()
	{
		int totalScore;
		//まずはアイテムの取得スコア
		int itemScores = 0;
		// Only the five listed item kinds add points; any other key matches no case.
		foreach (KeyValuePair<Item.Name, int> pair in Item.itemCountForScore)
		{
			switch (pair.Key)
			{
				case Item.Name.BoomBox:
				case Item.Name.Television:
				case Item.Name.PC:
				case Item.Name.Picture:
				case Item.Name.CashBox:
					// Base points per kind are read from GameController.itemScore.
					itemScores += ComputeMaxItemScore(GameController.itemScore[pair.Key], pair.Value);
					break;
			}
		}

		//次にミューキーズの取得スコア
		int mewkiesScore = 0;
		// Enemy points count only while isBeingPowerDoor is true.
		if (isBeingPowerDoor)
		{

			int nyamcoCount = Nyamco.nyamcoCountForScore;
			int mewkiesCount = Mewkies.mewkiesCountForScore;

			Func<int, bool> nyamcoExist = (NyamcoCount) => NyamcoCount > 0;

			if(nyamcoExist(nyamcoCount))
			{
				// With any Nyamco present every enemy counts double: one Nyamco and three Mewkies
				// give 200 × 4 × 2 = 1600.
				mewkiesScore = MewkiesScore * (nyamcoCount + mewkiesCount) * 2;
			}
			else
			{
				mewkiesScore = MewkiesScore * mewkiesCount;
			}

		}

		//最後にギャラガの取得スコア
		int nyamcoIntentionScore = 0;

			// Each item before the lower-floor door is worth NyamcoFoundScore, so 2 items give
			// 2000.
			nyamcoIntentionScore = itemCountOnLowerFloor * NyamcoFoundScore;

		//取得スコアの合計
		totalScore = itemScores + mewkiesScore + nyamcoIntentionScore;

		return totalScore;
	}

	/// <summary>
	/// スターの数を判定
	/// </summary>
	/// <returns>The star count.</returns>
	Star EvalStarCount()
	{
		// Clear is always set; a run with no miss but a low score gives Clear|NoMiss = 3.
		Star StarCount = Star.Clear;
		if (!missFlag) StarCount |= Star.NoMiss;
		if (ScoreNum >= targetScore) StarCount |= Star.ScoreOver;
		return StarCount;
	}

	/// <summary>
	/// スターの数を保存
	/// </summary>
	/// <param name="starCount">Star count.</param>
	void SetStarCount(Star starCount)
	{
		//現在のステージのファイル名
		string stage = StageGenerate.FileName;
		// Stars are saved under the stage file name, with 0 when no entry exists.
		int getStar = PlayerPrefs.GetInt(stage, 0);
		//つぎの進化判定のため、現在のスターの獲得数を登録
		prevStar = getStar;

		//Palyerprefsのファイル名からステージの数字の部分を取り出してint型に変換
		string stages = stage.Substring (5, 3);
		int stagesInt = int.Parse (stages);

		// If the new stars add no bit, nothing is saved: saved 3 and new 1 give 3|1 = 3.
		if ((getStar | (int)starCount) == getStar) {
			return;
		}

		getStar |= (int)starCount;

		PlayerPrefs.SetInt (stage, getStar);
	}

	/// <summary>
	/// ゲーム加速時に追加するNyamco
	/// </summary>
	private IEnumerator AddMewkies()
	{
		print (MewkiesAddNum);
		// Spawns one enemy per second at MewkiesAddCell. WaitForSeconds uses scaled time, so
		// spawning pauses while timeScale is 0.
		for (int i = 0; i < MewkiesAddNum; i++) {
			//ミューキーズ出現エフェクトなどが入る際はここに追加
			Instantiate(mewkies, MewkiesAddCell.transform.position, Quaternion.identity);
			yield return new WaitForSeconds (1f);
		}
	}

	/// <summary>
	/// ゲーム加速
	/// </summary>
	private void HurryAnim(){

	}

	public static void EnemyDestroyOnGamePlay(string EnemyNumber){
		// Marks the enemy's key as not to be resurrected; the indexer adds the key or overwrites
		// it.
		enemyResurrection [EnemyNumber] = false;
	}


}
