/*
 * Builds a level from a comma-separated text file in streaming assets. ReadStageData fetches the
 * file named by the static FileName, and StageReadLine walks it line by line. Lines before the
 * first stage divider are header settings written to GameController, Tap and the speed fields. A
 * divider instantiates a stage prefab and switches every later line to SetStageData, which turns
 * each token of a row into floor and wall visibility flags or into characters and items placed in
 * the current stage's cells. SetStageData consults DataManager for enemies, door states and
 * destroyed items kept across loads. Awake must run first, because it builds the token-to-prefab
 * dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>ファイルの内容読み取りからフィールド未起動の流れ</summary>
public class StageGenerate : MonoBehaviour
{
    /// <summary>プレハブパス</summary>
    public const string Prefabs = "Prefabs/";
    /// <summary>ステージプレハブ格納ディレクトリ</summary>
    private const string StageFolder = "/Stage/Galaxian/";

    #region 文字列

    #region stage文字列

    /// <summary>ステージ区切り文字列</summary>
    private const string STAGE_MATCH_STR = "s[slmr]";

    /// <summary>ステージ区切り(単)文字列</summary>
    private const string STAGE_SINGLE = "ss";

    /// <summary>ステージ区切り(左)文字列</summary>
    private const string STAGE_LEFT = "sl";

    /// <summary>ステージ区切り(中)文字列</summary>
    private const string STAGE_MIDDLE = "sm";

    /// <summary>ステージ区切り(右)文字列</summary>
    private const string STAGE_RIGHT = "sr";

    #endregion

    #region ファイルヘッダー文字列

    /// <summary>ファイルヘッダー文字列_点滅開始時間</summary>
    private const string hurry = "hurry";

    /// <summary>ファイルヘッダー文字列_敵キャラクタ配置情報</summary>
    private const string enemy = "enemy"; 

    /// <summary>ファイルヘッダー文字列_制限時間(新)</summary>
    private const string time = "time";

    /// <summary>ファイルヘッダー文字列_制限時間(旧)</summary>
    private const string limitTime = "limit_time";

    /// <summary>ファイルヘッダー文字列_制限フロア数</summary>
    private const string limitFloor = "limit_floor";

    /// <summary>ファイルヘッダー文字列_制限トランポリン数</summary>
    private const string limitTrampoline = "limit_trampoline";

    /// <summary>ファイルヘッダー文字列_スコア上限値/// スコア加算上限値（付け忘れた時用、ファイルに記載なかったらデフォルト値を入れる:00006666）</summary>

    private const string ScoreOver = "score_over";

    /// <summary>ファイルヘッダー文字列_キャラクタ左右移動速度（敵）</summary>
    private const string moveSpeedEnemy = "moveSpeed_enemy";

    /// <summary>ファイルヘッダー文字列_キャラクタジャンプ速度（敵）</summary>
    private const string jumpSpeedEnemy = "jumpSpeed_enemy";

    /// <summary>ファイルヘッダー文字列_キャラクタ左右移動速度（ネズ）</summary>
    private const string moveSpeedMewkies = "moveSpeed_mewkies";

    /// <summary>ファイルヘッダー文字列_キャラクタジャンプ速度（ネズ）</summary>
    private const string jumpSpeedMewkies = "jumpSpeed_mewkies";

    /// <summary>ファイルヘッダー文字列_キャラクタ左右移動速度（ニャームコ）</summary>
    private const string moveSpeedNyamco = "moveSpeed_nyamco";

    /// <summary>ファイルヘッダー文字列_キャラクタジャンプ速度（ニャームコ）</summary>
    private const string jumpSpeedNyamco = "jumpSpeed_nyamco";

    /// <summary>ファイルヘッダー文字列_キャラクタ左右移動速度（マーフィー）</summary>
    private const string moveSpeedMappy = "moveSpeed_mappy";

    /// <summary>ファイルヘッダー文字列_キャラクタジャンプ速度（マーフィー）</summary>
    private const string jumpSpeedMappy = "jumpSpeed_mappy";

    /// <summary>ファイルヘッダー文字列_フロア表示時間</summary>
    private const string floorVisible = "floor";

    #endregion

    #region フロア壁アイテム列文字列

    /// <summary>ファイルフロア壁アイテム列文字列_表示しない</summary>
    private const string NOT_MAKE_FLOOR = "y0";

    /// <summary>ファイルフロア壁アイテム列文字列_-1頂点の開始地点StaticMeshFloor</summary>
    private const string STATIC_FLOOR = "y1";

    /// <summary>ファイルフロア壁アイテム列文字列_-1頂点以外の開始地点DynamicMeshFloor</summary>
    private const string DYNAMIC_FLOOR = "y2";

    /// <summary>ファイルフロア壁アイテム列文字列_壁あり</summary>
    private const string NONE_WALL = "k0";

    /// <summary>ファイルフロア壁アイテム列文字列_壁なし</summary>
    private const string YES_WALL = "k1";

    /// <summary>ファイルフロア壁アイテム列文字列_アイテムなし</summary>
    private const string NONE_ITEM = "d0";

    /// <summary>ファイルフロア壁アイテム列文字列_通常ドア左</summary>
    private const string DL = "dl";

    /// <summary>ファイルフロア壁アイテム列文字列_通常ドア右</summary>
    private const string DR = "dr";

    /// <summary>ファイルフロア壁アイテム列文字列_パワードア左</summary>
    private const string PL = "pl";

    /// <summary>ファイルフロア壁アイテム列文字列_パワードア右</summary>
    private const string PR = "pr";

    /// <summary>アイテム置けないブロック文字列_ラジオ</summary>
    private const string D1 = "d1"; // target_radio

    /// <summary>アイテム置けないブロック文字列_Tv</summary>
    private const string D2 = "d2"; // TV

    /// <summary>アイテム置けないブロック文字列_Pc</summary>
    private const string D3 = "d3"; // PC

    /// <summary>アイテム置けないブロック文字列_モナリザ</summary>
    private const string D4 = "d4"; // Mona Lisa

    /// <summary>アイテム置けないブロック文字列_金庫</summary>
    private const string D5 = "d5"; // CashBox

    /// <summary>ファイルヘッダー文字列_マーフィー</summary>
    private const string Mappy = "mp";

    /// <summary>ファイルヘッダー文字列_ネズ</summary>
    private const string MewkiesPattern = "m[1-9]";

    /// <summary>ファイルヘッダー文字列_ネズ加点用</summary>
    private const string MewkiesAddPoint = "m0";

    /// <summary>ファイルヘッダー文字列_ニャームコ</summary>
    private const string Nyamco = "mn";

    #endregion

    #endregion

    #region 定数

    /// <summary>ステージの間隔</summary>
    private const float STAGE_INTERVAL = 4.8f;

    /// <summary>ステージ種類識別用キー値</summary>
    private const int STAGE_KEY = 0;

    /// <summary>ステージ種類識別用出力指定値</summary>
    private const int STAGE_VALUE = 1;

    /// <summary>ネズ加算実行可能ネズ値</summary>
    private const int MEWKIES_ADD_NUM = 2;

    /// <summary>Unity空間(ステージの見た目)にある程度近づける値</summary>
    const float VelocityAdj = 0.02f;

    #endregion

    #region フィールドメンバ

    /// <summary>Stage</summary>
    private Stage stage;

    // Change the file path from Edit Page
    private static string ResourceFile;

    /// <summary>次のステージ生成位置</summary>
    private float nowPosition;

    /// <summary>アイテム・ギミック辞書</summary>
    private Dictionary<string, string> itemOrGimmick;

    /// <summary>Mewkiesの数</summary>
    public int mewkiesNum;

    /// <summary>キャラクタ移動用変数（フロアの列数記憶用）</summary>
    private int floorColumn;

    /// <summary>キャラクタ移動用変数（壁の列数記憶用）</summary>
    private int wallColumn;

    /// <summary>ネズの左右移動速度</summary>
    private float MewkiesMoveSpeed;

    /// <summary>ネズのジャンプ速度</summary>
    private float MewkiesJumpSpeed;

    /// <summary>ネズ(New)の左右移動速度</summary>
    private float NyamcoMoveSpeed;

    /// <summary>ネズ(New)のジャンプ速度</summary>
    private float NyamcoJumpSpeed;

    /// <summary>スコア上限値/// スコア加算上限値（付け忘れた時用、ファイルに記載なかったらデフォルト値を入れる:00006666）</summary>
    public int scoreOver;

    #endregion

    #region メソッド

    /// <summary>
    /// Unityイベント変数参照付与
    /// </summary>
    private void Awake()
    {
        // 次のステージ生成位置
        this.nowPosition = 0f;

        // アイテム・ギミック辞書
        this.itemOrGimmick = new Dictionary<string, string>
        {
            {DR, this.NormalDoorRight},
            {DL, this.NormalDoorLeft},
            {PR, this.PowerDoorRight},
            {PL, this.PowerDoorLeft},
            {D1, this.BoomBox},
            {D2, this.Television},
            {D3, this.Pc},
            {D4, this.Picture},
            {D5, this.CashBox},
            {Mappy, this.MappyPrefab},
            {StageGenerate.Nyamco, this.NyamcoPrefab}
        };
    }

    /// <summary>
    /// Static, so the value survives scene loads; CommentDisplay sets it before loading the Stage
    /// scene.
    /// </summary>
    public static string FileName
    {
        get { return ResourceFile; }
        set { ResourceFile = value; }
    }

    /// <summary>
    /// ステージファイルを読み込む
    /// </summary>
    /// <returns>コルーチンの戻り値</returns>
    public IEnumerator ReadStageData()
    {
        // ファイル名が設定されていない場合、Stage1をロードする
        if (FileName == null)
        {
            // A null name falls back to Stage001.
            FileName = "Stage001";
        }

        // WebGL対応
        string stageFilePath = Application.streamingAssetsPath + "/" + FileName + ".txt";

        // The file is fetched through WWW and parsed only after the request completes.
        WWW www = new WWW(stageFilePath);
        yield return www;

        using (TextReader stageStream = new StringReader(www.text))
        {
            // 一行ずつステージデータを読み込む
            this.StageReadLine(stageStream);
        }
        www.Dispose();

        // Incremented only after the whole file is parsed, so the PlayCount == 1 checks in
        // SetStageData see the count from before this load.
        DataManager.instance.PlayCount++;
    }

    /// <summary>
    /// 一行ずつ読み込んで処理を実行
    /// </summary>
    /// <param name="stageStream">ロードしたファイルストリーム</param>
    private void StageReadLine(TextReader stageStream)
    {
        string fileLine;
        char separateChar = ',';
        // Once a divider has been seen, this stays true for the rest of the file. Any header key
        // that appears after the first divider is therefore handed to SetStageData as a row.
        bool becomeFloorAndWallMode = false;
        string stageHeader = string.Empty;

        // テキストデータを一行ずつ読み込み終了条件がnullの場合に終了
        while ((fileLine = stageStream.ReadLine()) != null)
        {
            // 指定文字で文字列配列を作成
            string[] data = fileLine.Split(separateChar);
            // The first field decides the line's role; a header line needs at least two fields.
            string key = data[0];
            string value;

            // The pattern is not anchored, so any key containing "ss", "sl", "sm" or "sr" anywhere
            // counts as a divider, and it has to be one of the four exact strings.
            if (Regex.IsMatch(key, STAGE_MATCH_STR))
            {
                // メンバ初期化メソッドを実行（共通の初期化処理）
                this.floorColumn = 0;
                this.wallColumn = 0;

                // 取得した区切りの情報に合わせてステージ構造を生成
                GameObject obj = null;

                // ss and sl prefabs keep their own positions and leave nowPosition unchanged. sm
                // and sr are each placed 4.8 units further right, so sl, sm, sr starting from 0
                // put the middle stage at x 4.8 and the right stage at x 9.6.
                if (key == STAGE_SINGLE)
                {
                    obj = Instantiate(Resources.Load(Prefabs + this.StageOfNonScroll)) as GameObject;
                } else if (key == STAGE_LEFT)
                {
                    obj = Instantiate(Resources.Load(Prefabs + this.StageLeft)) as GameObject;
                }
                else if (key == STAGE_MIDDLE)
                {
                    this.nowPosition += STAGE_INTERVAL;
                    obj = Instantiate(Resources.Load(Prefabs + this.StageMiddle),
                                        new Vector2(this.nowPosition, 0), Quaternion.identity) as GameObject;
                }
                else if (key == STAGE_RIGHT)
                {
                    this.nowPosition += STAGE_INTERVAL;
                    obj = Instantiate(Resources.Load(Prefabs + this.StageRight),
                                        new Vector2(this.nowPosition, 0), Quaternion.identity) as GameObject;
                }

                // 生成したステージをキャンパスの子としてHierarchyにぶら下げる
                obj.transform.parent = this.transform;

                // アタッチされているステージスクリプトのコンポーネントを取得する
                this.stage = obj.GetComponent<Stage>();

                // key＝ステージ区切りの場合の処理
                stageHeader = key;
                // From here on, each row line applies to the stage just created, since this.stage
                // now points to it.
                becomeFloorAndWallMode = true;
            }
            else
            {
                // Rows are applied only after a divider has created a stage; before that
                // this.stage is not set.
                if (becomeFloorAndWallMode)
                {
                    // key＝ステージ区切りの処理完了後から移動してきた処理
                    this.SetStageData(data);
                }
                else
                {
                    // Header keys are matched exactly. A key not listed below is ignored, and
                    // int.Parse throws on a non-numeric value.
                    value = data[1];

                    // ファイルヘッダーの記述はキーを見る
                    if (key == limitTime || key == time)
                    {
                        // Both the old and the new time key set the same static limit.
                        GameController.TimeLimit = int.Parse(value);
                        continue;
                    }
                    else if (key == limitFloor)
                    {
                        // limit_floor and limit_trampoline lines are accepted and skipped.
                        continue;
                    }
                    else if (key == enemy)
                    {
                        this.mewkiesNum = int.Parse(value);
                        // The enemy line needs a third field. The second field goes to mewkiesNum
                        // and the third to GameController.MewkiesAddNum.
                        string mewkiesAdd = data[2];
                        GameController.MewkiesAddNum = int.Parse(mewkiesAdd);
                        continue;
                    }
                    else if (key == limitTrampoline)
                    {
                        continue;
                    }
                    else if (key == floorVisible)
                    {
                        Tap.WaitTime = int.Parse(value);
                        continue;
                    }
                    else if (key == ScoreOver)
                    {
                        this.scoreOver = int.Parse(value);
                        continue;
                    }
                    else if (key == moveSpeedEnemy)
                    {
                        // Speeds are parsed as whole numbers into float fields. They are scaled by
                        // VelocityAdj only when characters are spawned.
                        this.EnemyMoveSpeed = int.Parse(value);
                        continue;
                    }
                    else if (key == jumpSpeedEnemy)
                    {
                        this.EnemyJumpSpeed = int.Parse(value);
                        continue;
                    }
                    else if (key == moveSpeedMewkies)
                    {
                        this.MewkiesMoveSpeed = int.Parse(value);
                        continue;
                    }
                    else if (key == jumpSpeedMewkies)
                    {
                        this.MewkiesJumpSpeed = int.Parse(value);
                        continue;
                    }
                    else if (key == moveSpeedNyamco)
                    {
                        this.NyamcoMoveSpeed = int.Parse(value);
                        continue;
                    }
                    else if (key == jumpSpeedNyamco)
                    {
                        this.NyamcoJumpSpeed = int.Parse(value);
                        continue;
                    }
                    else if (key == moveSpeedMappy)
                    {
                        this.MappyMoveSpeed = int.Parse(value);
                        continue;
                    }
                    else if(key == jumpSpeedMappy)
                    {
                        this.MappyJumpSpeed = int.Parse(value);
                        continue;
                    }
                }
            }
        }
    }

    /// <summary>
    /// ステージ生成
    /// </summary>
    /// <param name="tokens">取得したステージ情報</param>
    private void SetStageData(string[] tokens)
    {
        // wallDiff counts the wall tokens seen and diff counts the cell tokens seen; each is
        // derived from the token index minus the other count. For "k1,d0,k0,d0,k1": k1 at 0 sets
        // wall 0, d0 at 1 is cell 0, k0 at 2 is wall 1, d0 at 3 is cell 1, k1 at 4 is wall 2.
        int wallDiff = 0;
        int diff = 0;
        GameObject obj = null;
        // The Select pairs each token with its position in the line, read below as d.i.
        foreach (dp<string, int> d in tokens.Select((v, i) => new dp<string, int>(v, i)))
        {
            switch (d.v)
            {
                case NOT_MAKE_FLOOR:
                    // y tokens index the floor table directly by token position and change neither
                    // diff nor wallDiff.
                    Floor noFloor = this.stage.floorTable[d.i, this.floorColumn];
                    // y0 hides the floor and marks it as not made; y1 and y2 differ only in
                    // IsFirstBeing.
                    noFloor.IsFirstBeing = false;
                    noFloor.NotMakeFlag = true;

                    break;
                case STATIC_FLOOR:
                    this.stage.floorTable[d.i, this.floorColumn].IsFirstBeing = true;

                    break;
                case DYNAMIC_FLOOR:
                    this.stage.floorTable[d.i, this.floorColumn].IsFirstBeing = false;

                    break;
                case YES_WALL:
                    wallDiff = d.i - diff;
                    this.stage.wallTable[wallDiff, this.wallColumn].IsFirstBeing = true;
                    wallDiff++;

                    break;
                case NONE_WALL:
                    wallDiff = d.i - diff;
                    this.stage.wallTable[wallDiff, this.wallColumn].IsFirstBeing = false;
                    wallDiff++;

                    break;
                case NONE_ITEM:
                    // d0 leaves the cell empty but still advances the cell count.
                    diff = d.i - wallDiff;
                    diff++;

                    break;
                case MewkiesAddPoint:
                    diff = d.i - wallDiff;
                    // Records this cell for GameController without spawning anything; the cell
                    // still counts toward diff.
                    GameController.MewkiesAddCell = this.stage.cellTable[diff, this.wallColumn];
                    diff++;

                    break;
                case Mappy:
                    diff = d.i - wallDiff;
                    obj = (GameObject)Instantiate(Resources.Load(Prefabs + this.itemOrGimmick[d.v]),
                            this.stage.cellTable[diff, this.wallColumn].transform.position, Quaternion.identity);
                    Mappy charMappy = obj.GetComponent<Mappy>();
                    GameController.characters.Add(charMappy);

                    Vector2 initVel = this.stage.cellTable[diff, this.wallColumn].transform.position;
                    // The start position is rounded to one decimal with halves away from zero, so
                    // 1.25 becomes 1.3 and -1.25 becomes -1.3.
                    initVel.x = (float)Math.Round(initVel.x, 1, MidpointRounding.AwayFromZero);
                    initVel.y = (float)Math.Round(initVel.y, 1, MidpointRounding.AwayFromZero);
                    charMappy.initPosition = initVel;

                    // With the default 50, 50 × 0.02 = 1, so the prefab speed is kept; a header
                    // value of 100 doubles it.
                    charMappy.moveSpeed *= MappyMoveSpeed * VelocityAdj;
                    charMappy.jumpSpeed *= MappyJumpSpeed * VelocityAdj;
                    diff++;
                    break;
                case StageGenerate.Nyamco:
                    diff = d.i - wallDiff;
                    // Enemies are keyed by their token in enemyResurrection. An entry is added as
                    // true only when PlayCount is 1, so on other loads the entry must already
                    // exist or the indexer below throws KeyNotFoundException. An entry set to
                    // false keeps that enemy from spawning.
                    if (DataManager.instance.PlayCount == 1 // game has started the first time
                        && !DataManager.instance.enemyResurrection.ContainsKey(d.v))
                    {
                        DataManager.instance.enemyResurrection.Add(d.v, true);
                    }
                    if (DataManager.instance.enemyResurrection[d.v])
                    {
                        obj = (GameObject)Instantiate(Resources.Load(Prefabs + this.itemOrGimmick[d.v]),
                                this.stage.cellTable[diff, this.wallColumn].transform.position, Quaternion.identity);
                        Nyamco charNyamco = obj.GetComponent<Nyamco>();
                        GameController.characters.Add(charNyamco);

                        Vector2 initVel_n = this.stage.cellTable[diff, this.wallColumn].transform.position;
                        initVel_n.x = (float)Math.Round(initVel_n.x, 1, MidpointRounding.AwayFromZero);
                        initVel_n.y = (float)Math.Round(initVel_n.y, 1, MidpointRounding.AwayFromZero);
                        charNyamco.initPosition = initVel_n;

                        // A speed left at 0 by the header falls back to the enemy speed. The field
                        // keeps that value for later nyamco tokens.
                        if (NyamcoMoveSpeed == 0f)
                        {
                            NyamcoMoveSpeed = EnemyMoveSpeed;
                        }
                        if (NyamcoJumpSpeed == 0f)
                        {
                            NyamcoJumpSpeed = EnemyJumpSpeed;
                        }
                        charNyamco.moveSpeed *= NyamcoMoveSpeed * VelocityAdj;
                        charNyamco.jumpSpeed *= NyamcoJumpSpeed * VelocityAdj;
                        // Stores the token on the character; it is the same key used in
                        // enemyResurrection.
                        charNyamco.MyNumber = d.v;
                    }
                    // The cell is counted even when the enemy is not spawned, so later tokens keep
                    // their positions.
                    diff++;
                    break;
                default:
                    diff = d.i - wallDiff;

                    // The pattern is unanchored, so any token containing m followed by a digit
                    // from 1 to 9, such as m3 or m12, spawns a mewkies.
                    if (Regex.IsMatch(d.v, MewkiesPattern))
                    {
                        if (DataManager.instance.PlayCount == 1 // game has started the first time
                            && !DataManager.instance.enemyResurrection.ContainsKey(d.v))
                        {
                            DataManager.instance.enemyResurrection.Add(d.v, true);
                        }
                        if (DataManager.instance.enemyResurrection[d.v])
                        {
                            obj = (GameObject)Instantiate(Resources.Load(Prefabs + this.MewkiesPrefab),
                                    this.stage.cellTable[diff, this.wallColumn].transform.position, Quaternion.identity);
                            Mewkies charMewkies = obj.GetComponent<Mewkies>();
                            GameController.characters.Add(charMewkies);

                            Vector2 initVel_p = this.stage.cellTable[diff, this.wallColumn].transform.position;
                            initVel_p.x = (float)Math.Round(initVel_p.x, 1, MidpointRounding.AwayFromZero);
                            initVel_p.y = (float)Math.Round(initVel_p.y, 1, MidpointRounding.AwayFromZero);
                            charMewkies.initPosition = initVel_p;

                            // EnemyMoveSpeed
                            if (MewkiesMoveSpeed == 0f)
                            {
                                MewkiesMoveSpeed = EnemyMoveSpeed;
                            }

                            // EnemyJumpSpeed
                            if (MewkiesJumpSpeed == 0f)
                            {
                                MewkiesJumpSpeed = EnemyJumpSpeed;
                            }
                            charMewkies.moveSpeed *= MewkiesMoveSpeed * VelocityAdj;
                            charMewkies.jumpSpeed *= MewkiesJumpSpeed * VelocityAdj;
                            charMewkies.MyNumber = d.v;
                        }
                    }
                    else if (this.itemOrGimmick.ContainsKey(d.v))
                    {
                        if (d.v == PR || d.v == PL)
                        {
                            // Any power door in the file sets this flag; nothing here clears it.
                            GameController.isBeingPowerDoor = true;
                        }

                        bool isDoor = false;
                        if (d.v == PR || d.v == PL
                            || d.v == DR || d.v == DL)
                        {
                            isDoor = true;
                        }

                        if (d.v == D1 ||
                            d.v == D2 ||
                            d.v == D3 ||
                            d.v == D4 ||
                            d.v == D5)
                        {
                            // Radio, TV, PC, picture and cash box tokens in row 4 of the cell
                            // table are also counted in itemCountOnLowerFloor.
                            if (stage.cellTable[diff, this.wallColumn].Y == 4)
                            {
                                GameController.itemCountOnLowerFloor++;
                            }
                        }

                        // Get present state from DataManager.
                        Door.State presentState = Door.State.None;
                        // Looks up the door state saved for the same cell and stage offset; if
                        // several entries match, the last one wins.
                        foreach (DataManager.DoorStatus ds in DataManager.instance.doorStatusList)
                        {
                            // stagePosition is compared with nowPosition. That value is 0 for both
                            // ss and sl stages, then 4.8, 9.6 and so on for later ones.
                            if (ds.x == diff &&
                                    ds.y == this.wallColumn && ds.stagePosition == this.nowPosition)
                            {
                                presentState = ds.presentState;
                                print(presentState);
                            }
                        }

                        // Get destroy object from DataManager.
                        bool destroyFlag = false;

                        // An item recorded as destroyed at this cell and stage is not recreated.
                        foreach (DataManager.DestroyItemPos ds in DataManager.instance.destroyItemList)
                        {
                            if (ds.x == diff
                                && ds.y == this.wallColumn && ds.stagePosition == this.nowPosition)
                            {
                                destroyFlag = true;
                            }
                        }

                        if (!destroyFlag)
                        {
                            var item = (GameObject)Instantiate(Resources.Load(Prefabs + this.itemOrGimmick[d.v]),
                                        this.stage.cellTable[diff, this.wallColumn].transform.position, Quaternion.identity);
                            if (isDoor)
                            {
                                Door door = item.GetComponent<Door>();

                                // A door with no saved state gets its closed state from its tag:
                                // leftDoor and rightDoor start as Close, PowerDoor as PowerClose.
                                if (presentState == Door.State.None)
                                {
                                    if (door.CompareTag("leftDoor") || door.CompareTag("rightDoor"))
                                    {
                                        door.prevPresentState = Door.State.Close;
                                    }
                                    else if (door.CompareTag("PowerDoor"))
                                    {
                                        door.prevPresentState = Door.State.PowerClose;
                                    }
                                }
                                else
                                {
                                    door.prevPresentState = presentState;
                                }
                            }
                            // Parented to the cell, so it follows the cell's transform.
                            item.transform.parent = this.stage.cellTable[diff, this.wallColumn].transform;
                        }
                    }
                    // Every token that reaches the default branch takes a cell slot, including
                    // tokens that match nothing.
                    diff++;

                    break;
            }
        }

        // 次の行へ
        if (this.floorColumn == this.wallColumn)
        {
            this.floorColumn++;
        }
        else if (this.floorColumn > this.wallColumn)
        {
            this.wallColumn++;
        }
    }

    #region ステージ情報

    /// <summary>ステージ情報_フィルド</summary>
    private string StageOfNonScroll = "Stage_of_non_scroll";
    /// <summary>ステージ情報_左ステージ</summary>
    private string StageLeft = "Stage_Left";
    /// <summary>ステージ情報_中央ステージ</summary>
    private string StageMiddle = "Stage_Middle";
    /// <summary>ステージ情報_右ステージ</summary>
    private string StageRight = "Stage_Right";

    #endregion

    #region アイテム等

    /// <summary>
    /// Prefab names under the Prefabs resource folder, reached through the dictionary built in
    /// Awake. Field initializers run before Awake, so the dictionary receives these values.
    /// </summary>
    private string BoomBox = "target_radio";
    private string Television = "TV";
    private string Pc = "PC";
    private string Picture = "Mona Lisa";
    private string CashBox = "CashBox";
    private string NormalDoorLeft = "door_closeL";
    private string NormalDoorRight = "door_closeR";
    private string PowerDoorLeft = "powerdoorL";
    private string PowerDoorRight = "powerdoorR";
    private string MappyPrefab = "mappy";
    /// <summary>
    /// Not in the dictionary, because mewkies tokens are matched by pattern rather than by exact
    /// key.
    /// </summary>
    private string MewkiesPrefab = "mewkies";
    private string NyamcoPrefab = "nyamco";

    #endregion

    #region 速度系

    /// <summary>
    /// Defaults used when the header gives no value; 50 × VelocityAdj 0.02 = 1 leaves the prefab
    /// speeds unchanged.
    /// </summary>
    private float EnemyMoveSpeed = 50f;
    private float EnemyJumpSpeed = 50f;
    private float MappyMoveSpeed = 50f;
    private float MappyJumpSpeed = 50f;

    #endregion

    #endregion
}
