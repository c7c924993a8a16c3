/*
 * Builds a tutorial stage from a comma-separated text file in StreamingAssets. ReadStageData
 * downloads the file named by the static FileName and hands it to StageReadLine, which first reads
 * key/value settings into TutorialController statics, speed fields and Tap.WaitTime. Each stage
 * key instantiates a map segment prefab, parents it here and switches to grid mode, where every
 * later line goes to SetStageData to fill the segment's floor, wall and cell tables and spawn
 * items and enemies. Awake must run first because SetStageData looks prefab names up in
 * itemOrGimmick.
 */
using System;  
using System.Collections;  
using System.Collections.Generic;  
using UnityEngine;  
using System.IO;  
using System.Linq;  
using System.Text.RegularExpressions;
	public class TutorialGenerate : MonoBehaviour
	{

	//StageGenerateとスクリプトの役割は同じです

	//プレハブが保存されているフォルダの相対パス

	private string Prefabs = "Prefabs/";

	//ステージのプレハブの名前

	private string StageOfNonScroll = "Stage_Tutorial_of_non_scroll";
	private string StageLeft = "Stage_Tutorial_Left";
	private string StageMiddle = "Stage_Middle";
	private string StageRight = "Stage_Tutorial_Right";

	//アイテムやギミックのプレハブの名前

	private string BoomBox = "target_radio";
	private string Television = "TV";
	private string Pc = "PC";
	private string Picture = "Mona Lisa";
	private string CashBox = "CashBox";

	private string NormalDoorLeft = "close_left";
	private string NormalDoorRight = "close_right";
	private string PowerDoorLeft = "powerdoor_left";
	private string PowerDoorRight = "powerdoor_right";

	private string MappyPrefab = "mappy";
	private string MewkiesPrefab = "mewkies";
	private string NyamcoPrefab = "nyamco";

	//ファイル名

	private const string StageFolder = "/Stage/Galaxian/";
	/// <summary>
	/// Static, so a value set through FileName before this component loads is what ReadStageData
	/// reads.
	/// </summary>
	private static string ResourceFile;

	public static string FileName
	{
		get { return ResourceFile; }
		set { ResourceFile = value; }
	}

	/// <summary>
	/// X offset of the latest segment; middle and right segments add STAGE_INTERVAL first, so sl,
	/// sm, sm, sr places the last three at 4.8, 9.6 and 14.4, while left and single keep the
	/// prefab's own position.
	/// </summary>
	private float nowPosition;
	private Dictionary<string, string> itemOrGimmick;


	//ステージ内の文字列

	private const string STAGE_MATCH_STR = "s[slmr]";
	private const string STAGE_SINGLE = "ss";
	private const string STAGE_LEFT = "sl";
	private const string STAGE_MIDDLE = "sm";
	private const string STAGE_RIGHT = "sr";

	private const string hurry = "hurry";
	private const string enemy = "enemy";
	private const string time = "time";
	private const string limitTime = "limit_time";
	private const string limitFloor = "limit_floor";
	private const string limitTrampoline = "limit_trampoline";

	private const string moveSpeedEnemy = "moveSpeed_enemy";
	private const string jumpSpeedEnemy = "jumpSpeed_enemy";

	private const string moveSpeedMewkies = "moveSpeed_mewkies";
	private const string jumpSpeedMewkies = "jumpSpeed_mewkies";

	private const string moveSpeedNyamco = "moveSpeed_nyamco";
	private const string jumpSpeedNyamco = "jumpSpeed_nyamco";

	private const string moveSpeedMappy = "moveSpeed_mappy";
	private const string jumpSpeedMappy = "jumpSpeed_mappy";

	private const string floorVisible = "floor";

	private const string NOT_MAKE_FLOOR = "y0";
	private const string STATIC_FLOOR = "y1";
	private const string DYNAMIC_FLOOR = "y2";

	private const string NONE_WALL = "k0";
	private const string YES_WALL = "k1";

	private const string NONE_ITEM = "d0";
	private const string PL = "pl";
	private const string PR = "pr";
	private const string D1 = "d1";
	private const string D2 = "d2";
	private const string D3 = "d3";
	private const string D4 = "d4";
	private const string D5 = "d5";
	private const string Mappy = "mp";
	private const string MewkiesPattern = @"m[1-9]";
	private const string MewkiesAddPoint = "m0";
	private const string Nyamco = "mn";
	public int mewkiesNum;

	//ステージ全体の配置で必要な変数

	private const float STAGE_INTERVAL = 4.8f;

	//制御等の変数

	private const int STAGE_KEY = 0;
	private const int STAGE_VALUE = 1;
	private const int MEWKIES_ADD_NUM = 2;

	private Stage stage;
	private int floorColumn;
	private int wallColumn;

	/// <summary>
	/// File speeds are scaled by this, so the default 50 gives a factor of 1.0 and a file value of
	/// 75 makes a prefab speed 1.5 times larger.
	/// </summary>
	private const float VelocityAdj = 0.02f;
	private float EnemyMoveSpeed = 50.0f;
	private float EnemyJumpSpeed = 50.0f;

	/// <summary>
	/// Left at 0 unless the file sets them; SetStageData then falls back to the enemy speeds.
	/// </summary>
	private float MewkiesMoveSpeed;
	private float MewkiesJumpSpeed;

	private float NyamcoMoveSpeed;
	private float NyamcoJumpSpeed;

	private float MappyMoveSpeed = 50.0f;
	private float MappyJumpSpeed = 50.0f;
	

	/// <summary>
	/// Fills the token-to-prefab table; its keys are what the default branch of SetStageData
	/// accepts as items.
	/// </summary>
	void Awake()
	{
		nowPosition = 0f;

		itemOrGimmick = new Dictionary<string, string>
		{
			{"dr",NormalDoorRight},
			{"dl",NormalDoorLeft},
			{"pr",PowerDoorRight},
			{"pl",PowerDoorLeft},
			{"d1",BoomBox},
			{"d2",Television},
			{"d3",Pc},
			{"d4",Picture},
			{"d5",CashBox},
			{Mappy,MappyPrefab},
			{Nyamco,NyamcoPrefab},
		};
	}

	public IEnumerator ReadStageData()
	{
		string stageFilePath = Application.streamingAssetsPath + "/" + FileName + ".txt";
		MonoBehaviour.print(stageFilePath);

		WWW www = new WWW(stageFilePath);
		yield return www;

		using (TextReader stageStream = new StringReader(www.text))
		{
			StageReadLine(stageStream);
		}
		www.Dispose();
		// PlayCount rises only after parsing, so the PlayCount == 1 test in SetStageData sees the
		// count from before this read.
		TutorialController.PlayCount++;
	}

	private void StageReadLine(TextReader stageStream)
	{
		string line;
		string mapId = "";
		// Once the first stage key is read this stays true for the rest of the file, so settings
		// must come before any stage line and every later non-stage line is a grid row.
		bool becomeFloorAndWallMode = false;

		while ((line = stageStream.ReadLine()) != null)        
		{ 
			string[] val = line.Split(',');  
			string key = val[0];
			string str;
			if(Regex.IsMatch(key , STAGE_MATCH_STR ))
			{
				this.floorColumn= 0;
				this.wallColumn = 0;
				GameObject map = null;
				if (key == STAGE_SINGLE){
					map = Instantiate(Resources.Load(Prefabs + StageOfNonScroll)) as GameObject;
				}
				else if (key == STAGE_LEFT){
					map = Instantiate(Resources.Load(Prefabs + StageLeft)) as GameObject;
				}
				else if (key == STAGE_MIDDLE){
					nowPosition += STAGE_INTERVAL;
					map = Instantiate(Resources.Load(Prefabs + StageMiddle), new Vector2(nowPosition,0), Quaternion.identity) as GameObject;
				}
				else if (key == STAGE_RIGHT){
					nowPosition += STAGE_INTERVAL;
					map = Instantiate(Resources.Load(Prefabs + StageRight), new Vector2(nowPosition,0), Quaternion.identity) as GameObject;
				}
				//生成したステージの親オブジェクトをTutorialController内のオブジェクトにする

				map.transform.parent = this.transform;

				stage = map.GetComponent<Stage>();
				mapId = key;
				becomeFloorAndWallMode = true;
			}
			else{
				if(becomeFloorAndWallMode){
					SetStageData(val);
				}
				else{
					// Settings lines need a second field, and int.Parse throws FormatException on
					// non-integer text; limit_floor, limit_trampoline and unknown keys change
					// nothing.
					str = val[1];
						
					if(key == limitTime || key == time){
						TutorialController.TimeLimit = int.Parse (str);
					}
					else if(key == limitFloor){

					}	
					else if (key == hurry){
						TutorialController.HurryTime = int.Parse (str);
					}	                
					else if (key == enemy) {
						mewkiesNum = int.Parse (str);
						// The enemy line needs a third field: the count goes to mewkiesNum and the
						// third value to TutorialController.MewkiesAddNum.
						string addNum = val[2];
						TutorialController.MewkiesAddNum = int.Parse (addNum);
					}		
					else if(key == limitTrampoline){

					}	
					else if (key == floorVisible) {
						Tap.WaitTime = int.Parse (str);
						}			
					else if (key == moveSpeedEnemy) {
						EnemyMoveSpeed = int.Parse (str);
					}			
					else if (key == jumpSpeedEnemy) {
						EnemyJumpSpeed = int.Parse (str);
					}		
					else if (key == moveSpeedMewkies) {
						MewkiesMoveSpeed = int.Parse (str);
					}			
					else if (key == jumpSpeedMewkies) {
						MewkiesJumpSpeed = int.Parse (str);
					}
					else if (key == moveSpeedNyamco) {
						NyamcoMoveSpeed = int.Parse (str);
					}			
					else if (key == jumpSpeedNyamco) {
						NyamcoJumpSpeed = int.Parse (str);
					}
					else if (key == moveSpeedMappy) {
						MappyMoveSpeed = int.Parse (str);
					}			
					else if (key == jumpSpeedMappy) {
						MappyJumpSpeed = int.Parse (str);
					}

				}
			}
		}
	}

	//１行10列のステージ構築（bルール担当）

	private void SetStageData(string[] tokens)
	{		
		// Each row's tokens are visited with their index. y tokens set floors at floorTable[index,
		// floorColumn]; k tokens set walls and all other tokens fill cells, both in wallColumn.
		// wallDiff counts walls and diff counts cells seen so far, so each kind gets its own
		// index: in k1,d0,k0,d1,k1 the walls go to 0, 1, 2 and the cells to 0, 1.
		int wallDiff = 0;
		int diff = 0;

		foreach(var pair in tokens.Select((v, i) => new dp<string, int>(v, i)))
		{
			Debug.Log(pair.v);
			//配置するアイテムやギミックの値を参照を格納→オブジェクトを生成する（アイテム、ギミック担当）

			switch(pair.v){

			case NOT_MAKE_FLOOR:
				// y0 sets IsFirstBeing false and also NotMakeFlag; y1 sets IsFirstBeing true and
				// y2 false.
				Floor floor = stage.floorTable[pair.i,floorColumn];
				floor.IsFirstBeing = false;
				floor.NotMakeFlag = true;
				break;
			case STATIC_FLOOR:
				stage.floorTable[pair.i,floorColumn].IsFirstBeing = true;
				break;
			case DYNAMIC_FLOOR:
				stage.floorTable[pair.i,floorColumn].IsFirstBeing = false;
				break;
			case YES_WALL:
				wallDiff = pair.i - diff;						
				stage.wallTable[wallDiff,wallColumn].IsFirstBeing = true;
				wallDiff++;
				break;
			case NONE_WALL:
				wallDiff = pair.i - diff;	
				stage.wallTable[wallDiff,wallColumn].IsFirstBeing = false;
				wallDiff++;
				break;
			case NONE_ITEM:
				diff = pair.i - wallDiff;
				diff++;
				break;
			case MewkiesAddPoint:
				diff = pair.i - wallDiff;
				// m0 spawns nothing; it stores the cell as TutorialController.MewkiesAddCell.
				TutorialController.MewkiesAddCell = stage.cellTable[diff,wallColumn];
				diff++;
				break;
			case Mappy:
				diff = pair.i - wallDiff;
				GameObject mappy = Instantiate (Resources.Load (Prefabs+itemOrGimmick [pair.v]), stage.cellTable [diff, wallColumn].transform.position, Quaternion.identity) as GameObject;
				Mappy mappyController = mappy.GetComponent<Mappy>();
				Vector2 mp_Pos = stage.cellTable[diff, wallColumn].transform.position;
				// Start positions are rounded to one decimal with halves away from zero, so 1.25
				// becomes 1.3 and -1.25 becomes -1.3.
				mp_Pos.x = (float)System.Math.Round(mp_Pos.x, 1, System.MidpointRounding.AwayFromZero);
				mp_Pos.y = (float)System.Math.Round(mp_Pos.y, 1, System.MidpointRounding.AwayFromZero);
				mappyController.initPosition = mp_Pos;
				// Multiplies the prefab's own speed, by 50 × 0.02 = 1.0 with the defaults.
				mappyController.moveSpeed *= MappyMoveSpeed * VelocityAdj;
				mappyController.jumpSpeed *= MappyJumpSpeed * VelocityAdj;
				diff++;
				break;
			case Nyamco:
				diff = pair.i - wallDiff;
				// mn is registered only while the dictionary is empty, and Nyamco spawns whether
				// or not the key is there.
				if(TutorialController.enemyResurrection.Count == 0){
					TutorialController.enemyResurrection.Add (pair.v, true);
				}
				GameObject nyamco = Instantiate(Resources.Load(Prefabs + itemOrGimmick[pair.v]),stage.cellTable[diff, wallColumn].transform.position, Quaternion.identity) as GameObject;
				Nyamco nyamcoController = nyamco.GetComponent<Nyamco>();
				Vector2 ny_Pos = stage.cellTable[diff, wallColumn].transform.position;
				ny_Pos.x = (float)System.Math.Round(ny_Pos.x, 1, System.MidpointRounding.AwayFromZero);
				ny_Pos.y = (float)System.Math.Round(ny_Pos.y, 1, System.MidpointRounding.AwayFromZero);
				nyamcoController.initPosition = ny_Pos;
				// A Nyamco speed of 0 means unset, so the enemy speed is used; the fallback is
				// stored and reused for later Nyamco tokens.
				if (NyamcoMoveSpeed == 0) {
					NyamcoMoveSpeed = EnemyMoveSpeed;
				}				
				if (NyamcoJumpSpeed == 0) {
					NyamcoJumpSpeed = EnemyJumpSpeed;
				}
				nyamcoController.moveSpeed *= NyamcoMoveSpeed * VelocityAdj;
				nyamcoController.jumpSpeed *= NyamcoJumpSpeed * VelocityAdj;
				nyamcoController.MyNumber = pair.v;
				diff++;
				break;
			default:
				diff = pair.i - wallDiff;
				if (Regex.IsMatch(pair.v, MewkiesPattern)) {
					
					// Keys are added only while PlayCount is 1; in other reads the m token must
					// already be in enemyResurrection or the indexer throws KeyNotFoundException.
					if (TutorialController.PlayCount == 1) {
						if (!TutorialController.enemyResurrection.ContainsKey (pair.v)) {
							TutorialController.enemyResurrection.Add (pair.v, true);
						}
					}
					// A false value keeps that Mewkies from spawning, though the cell index still
					// advances.
					if (TutorialController.enemyResurrection [pair.v]) {
						GameObject mewkies = Instantiate(Resources.Load(Prefabs + MewkiesPrefab),stage.cellTable[diff, wallColumn].transform.position, Quaternion.identity) as GameObject;
						Mewkies mewkiesController = mewkies.GetComponent<Mewkies>();
						Vector2 mk_Pos = stage.cellTable [diff, wallColumn].transform.position;
						mk_Pos.x = (float)System.Math.Round (mk_Pos.x, 1, System.MidpointRounding.AwayFromZero);
						mk_Pos.y = (float)System.Math.Round (mk_Pos.y, 1, System.MidpointRounding.AwayFromZero);
						mewkiesController.initPosition = mk_Pos;
						if (MewkiesMoveSpeed == 0) {
							MewkiesMoveSpeed = EnemyMoveSpeed;
						}				
						if (MewkiesJumpSpeed == 0) {
							MewkiesJumpSpeed = EnemyJumpSpeed;
						}
						mewkiesController.moveSpeed *= MewkiesMoveSpeed * VelocityAdj;
						mewkiesController.jumpSpeed *= MewkiesJumpSpeed * VelocityAdj;
						mewkiesController.MyNumber = pair.v;                                                
					}
				}
				else if (itemOrGimmick.ContainsKey(pair.v))
				{
					if(pair.v == PR || pair.v == PL){
						TutorialController.isBeingPowerDoor = true;
					}
					// Target items d1 to d5 on cells whose Y is 4 are counted in
					// itemCountOnLowerFloor.
					if (pair.v == D1 || pair.v == D2 || pair.v == D3 || pair.v == D4 || pair.v == D5) {	                       
						if(stage.cellTable[diff, wallColumn].Y == 4){
							TutorialController.itemCountOnLowerFloor++;
						}
					}
					GameObject item = Instantiate(Resources.Load(Prefabs + itemOrGimmick[pair.v]), stage.cellTable[diff, wallColumn].transform.position, Quaternion.identity) as GameObject;
					item.transform.parent = stage.cellTable[diff, wallColumn].transform;
				}
				// Tokens matching neither the pattern nor the table still use up a cell index.
				diff++;
				break;
			}
		}

		// From 0,0 the first row advances floorColumn and the next wallColumn, giving 1,0 then 1,1
		// then 2,1, so odd rows write floor columns 0, 1, … and even rows write wall and cell
		// columns 0, 1, ….
		if(floorColumn == wallColumn){
			floorColumn++;
		}
		else if(floorColumn > wallColumn){
			wallColumn++;
		}

	}

}
