/*
 * Lets the player secure a floor tile by touching it. On a click while tapAvail is true, every Tap
 * instance subscribes a UniRx stream. Each frame until the touch count leaves 1, that stream turns
 * touch 0 into a world point and looks up the RayColl-layer collider there. The tile that owns
 * that collider counts the tap, reports the count to GameController outside the tutorial, and
 * starts FloorCreate. FloorCreate marks the child Floor as held, plays its sound, and may spawn a
 * gauge or run the tutorial prompt. After WaitTime it releases the tile, flashing during the last
 * second unless Gaugeflag is set.
 */
using System.Collections;
using System.Linq;
using UniRx;
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class Tap : MonoBehaviour
{
    private const int Unlimit = 0;           // 制限時間の上限。
    private const int floorIndex = 0;        // スプライト表示のための子オブジェクトのインデックス番号。
    private static int TapCount;             // 現在までの、プレイヤーがタップした回数。
    private string CHECK_TAPPED = "RedirectedCheckTapped";
    /// <summary>
    /// Static, so every tile shares one wait; 0 keeps secured tiles held for good.
    /// </summary>
    private static float waitTime = 2f;      // 床確保待機時間、初期値2。
    /// <summary>
    /// Set to this tile while it is held and cleared on release, so taps on a tile that is already
    /// held are ignored.
    /// </summary>
    private GameObject BeforeColObj;         // 直前に接触したゲームオブジェクトを記録する変数。
    public  static bool tutorialTapFlag;     // チュートリアル時、二回目以上のタップを受け付けないようするフラグ。
    public  static bool tapAvail;            // タッチ可能か、true のときにタッチ有効。
    public  static bool Gaugeflag;           // 床確保待機時間をチュートリアル用の見た目に近づけるフラグ。
    private bool flashingFlag;               // あと一秒で床解放を意味する点滅を行うフラグ。
    
    public static float WaitTime { 
        get { return waitTime; }
        set { waitTime = value; }
    }
    
    private void Start() {
        TapCount           = 0;  // タップ回数をリセットする。
        tutorialTapFlag    = false;
    }

    private void Update() {
        if ((tapAvail == true) && (Input.GetMouseButtonDown(0) == true))    { // タップ有効 かつ マウスによるタッチ  
            // Bit mask for the RayColl layer, so OverlapPoint only considers colliders on that
            // layer.
            int floorLayer = 1 << LayerMask.NameToLayer("RayColl");
            // 連続したタップを受け付けないようにする
            var touchDownStream = Observable
                .EveryUpdate()
                .Select(pos => { return Input.GetTouch (0).position; });

            // Completes on the first frame the touch count is not 1, which ends touchDownStream
            // through TakeUntil; lifting the finger or adding a second one both end it.
            var touchReleased = Observable
                .EveryUpdate()
                .Where(_ => Input.touchCount != 1)
                .First();

            // AddTo ties the subscription to this object, so it is disposed when the object is
            // destroyed.
            touchDownStream.TakeUntil(touchReleased)
                .Subscribe(colPos => {
                    Vector2 worldPoint = Camera.main.ScreenToWorldPoint(colPos);
                    Collider2D col = Physics2D.OverlapPoint(worldPoint, floorLayer);
                    // 既存オブジェクトに接触する場合が存在するので、それをいったん排除する。
                    if (col == null) {
                        return;
                    }
                    GameObject cObject = col.gameObject;
                    // While one touch is held the stream fires every frame, and BeforeColObj stops
                    // the same tile from being counted again.
                    if (cObject == gameObject && cObject != BeforeColObj) {// タグ Floor に接触している間は床確保待機時間分ミョールが落ちてこないように今あるオブジェクトが重なってないかの判定
                        TapCount++;     // タップ回数を加算する。
                        // チュートリアル編か否かで異なる処理動作を行うため、一応チュートリアルフラグを確認しておく。
                        if (TutorialController.tutorialFlag == false) {
                            // チュートリアル編でないなら、タップ終了後タップ回数チェックを行い、ゲームの進行具合を確認し制限時間更新等を行う。
                            GameController.CheckTapCount(TapCount);
                        }
                  
                        StartCoroutine(FloorCreate(cObject));
                        BeforeColObj = cObject;
                    }
                }).AddTo(gameObject);
        }
    }

    private IEnumerator FloorCreate(GameObject cObject) {
        Transform floorTransform = cObject.transform.GetChild(floorIndex);    // 表示スプライト用の子オブジェクトを取得する。
        Floor floor = floorTransform.GetComponent<Floor>();    // 床コンポーネントを取得する。
        // 必要コンポーネント取得。
        AudioSource audioSource = floor.GetComponent<AudioSource>();
        // オーディオ設定。
        audioSource.PlayOneShot (audioSource.clip);   // 音を一度だけ鳴らす。

        // ”確保中”とする。
        floor.IsBeing = true;    // true とすると、倒してもフロアが消滅しなくなる。 
        
        // Example: floor.X 2 on a stage at x 4.8 places the gauge at x 4.3, and floor.Y 3 places
        // it at y -1.5; X or Y values outside the listed ones fall to the last branch.
        if (Tap.Gaugeflag == true) {
            float floorHPXpos;
            if (floor.X == 1) {
                floorHPXpos = floor.stage.transform.position.x + -1.7f;
            } else if (floor.X == 2) {
                floorHPXpos = floor.stage.transform.position.x + -0.5f;
            } else {
                floorHPXpos = floor.stage.transform.position.x +  0.7f;
            }
            float floorHPYpos;
            if (floor.Y == 1) {
                floorHPYpos = 1.3f;
            } else if (floor.Y == 2) {
                floorHPYpos = -0.1f;
            } else if (floor.Y == 3) {
                floorHPYpos = -1.5f;
            } else {
                floorHPYpos = -2.9f;
            }
            Instantiate(Resources.Load ("Prefabs/floor_hitpoint"), new Vector2(floorHPXpos, floorHPYpos), Quaternion.identity);
        }
        
        if (TutorialController.tutorialFlag == true)  {
            if (tutorialTapFlag == false) {
                // Runs once per tutorial: tutorialTapFlag is set, the game is paused, and the wait
                // below uses real time so it still ends.
                if (CommentDisplay.stageLeft.floorTable[1, 3].IsBeing == true)
                {
                    var commentObject = GameObject.FindWithTag("CommentDisplay");
                    CommentDisplay commentDisplay = commentObject.GetComponent<CommentDisplay>();
                    tutorialTapFlag = true;
                    Time.timeScale = 0;
                    commentDisplay.trampolinePanelImage.enabled = true;
                    commentDisplay.tutorialText.enabled = true;
                    CommentDisplay.blurObject.SetActive(true);
                    yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(2));
                    commentDisplay.triangleImage.enabled = true;
                    CommentDisplay.startTutorial = true;
                }
            }
        }

        // 待機時間ゼロ、つまり消さないなら固定化処理終了。
        if ((WaitTime == Unlimit)) {
            yield break;
        }

        if (Tap.Gaugeflag == true) {
            // 待機時間を設け、時間が来たなら床の確保を不完全とする。
            yield return new WaitForSeconds(Tap.WaitTime);
            floor.isBeing = false;
            BeforeColObj = null;
        } else {   
            // 最後の一秒手前で、床消去を知らせるための点滅を開始し、さらに最後の一秒中に点滅を継続させる。
            yield return new WaitForSeconds(Tap.WaitTime - 1.0f);
            flashingFlag = true;         //点滅開始。
            SpriteRenderer sRenderer = floor.GetComponent<SpriteRenderer>();   // スプライトレンダラー。
            StartCoroutine(FlashingOneSeconds());
            floor.IsFlashing = true;

            while (flashingFlag == true) { 
            // Each toggle waits 0.05 seconds and one more frame, so there are roughly ten toggles
            // in the final second.
            sRenderer.enabled = !sRenderer.enabled;   // true、false を交互に入れ替えて点滅を表現する。
            yield return new WaitForSeconds(0.05f);
            yield return null;
            }
            floor.IsFlashing = false;
            // 待機時間が過ぎたので、床の確保を不完全とする。
            floor.isBeing = false;
            BeforeColObj = null;
        }
    }

    private IEnumerator FlashingOneSeconds() { 
        yield return new WaitForSeconds(1);
        flashingFlag = false;
    }
}
