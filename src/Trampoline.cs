/*
 * Handles trigger contacts on a trampoline. A Mappy-tagged contact is counted once per arming,
 * through static fields shared by all trampolines, and the count is reported to GameController. A
 * Foot-tagged contact plays the clip, fires the left or right animation and sends the trampoline's
 * side number to the foot object. The remaining methods shift the trampoline by 0.2 units or
 * restore its start position.
 */
using UnityEngine;

/// <summary>フットor鉄骨に衝突を検知するクラス。</summary>
[RequireComponent(typeof(BoxCollider2D))]
public class Trampoline : MonoBehaviour
{
    #region FIELD

    /// <summary>フットで接触時Func文字列</summary>
    private const string FootCollisionEnter = "TrampolineCollisionEnter";
    
    /// <summary>左側トランポリンアニメーション</summary>
    private const string LeftTrampolineAnim = "LeftTrampoline";
    
    /// <summary>右側トランポリンアニメーション</summary>
    private const string RightTrampolineAnim = "RightTrampoline";
    
    /// <summary>デフォルトアニメーション</summary>
    private const string DefaultAnim = "Default";

    /// <summary> アニメーションフィルド文字列 (bool)</summary>
    private const string animationFlag = "isLeft";

    /// <summary>フットの充填回数文字列.</summary>
    private const int UnLimit = 0;

    /// <summary>ステージ上の左トランポリン作成フラグ</summary>
    [SerializeField]
    private bool isLeft;

    /// <summary>ステージ上の中トランポリン作成フラグ</summary>
    [SerializeField]
    private bool isMiddle;

    /// <summary>
    /// Static, so one flag serves every trampoline: a counted Mappy contact clears it, and
    /// CountAvailFlag arms it again.
    /// </summary>
    private static bool isTrampoline;

    /// <summary>
    /// Also static, and reset to 0 in every trampoline's Start.
    /// </summary>
    private static int trampolineCount;

    /// <summary>左右足の判定フィールド文字列.</summary>
    public int LRflag;

    /// <summary>アニメーター</summary>
    private Animator animator;

    /// <summary>生成初期位置</summary>
    private Vector2 initPosition;

    #endregion

    #region METHODS

    /// <summary>初期設定。</summary>
    private void Start()
    {
        this.animator = this.GetComponent<Animator>();
        this.initPosition = this.transform.position;
        trampolineCount = 0;

        if (this.isLeft)
        {
            // Side number sent with the foot message: 1 for left, 2 for middle, 3 for right.
            this.LRflag = 1;
        }
        else if (this.isMiddle)
        {
            this.LRflag = 2;
        }
        else
        {
            this.LRflag = 3;
        }

        CountAvailFlag();
    }

    /// <summary>トランポリン進行阻止確認.</summary>
    /// <param name="c">衝突した二次元物理判定オブジェクト.</param>
    private void OnTriggerEnter2D(Collider2D c)
    {
        if (c.gameObject.CompareTag("Mappy") && isTrampoline)
        {
            trampolineCount++;
            // Reports the running total each time a Mappy contact is counted.
            GameController.CheckTrampolineCount(trampolineCount);
            isTrampoline = false;
        }
        if (c.gameObject.CompareTag("Foot"))
        {
            if(SEManager.isSeOnOff){
                AudioClip seTrampoline = GetComponent<AudioSource>().clip;
                GetComponent<AudioSource>().PlayOneShot(seTrampoline);
            }
            
            if (this.isLeft)
            {
                this.animator.SetTrigger(Trampoline.LeftTrampolineAnim);
            }
            else if (this.isMiddle)
            {
                // The middle trampoline plays the left animation.
                this.animator.SetTrigger(Trampoline.LeftTrampolineAnim);
            }
            else
            {
                this.animator.SetTrigger(Trampoline.RightTrampolineAnim);
            }

            // SendMessage calls TrampolineCollisionEnter on the foot object's components, passing
            // the side number.
            c.gameObject.SendMessage(Trampoline.FootCollisionEnter, this.LRflag);
        }
    }

    public static void CountAvailFlag(){
        isTrampoline = true;
    }

    /// <summary>アニメ開始時にPosition保存</summary>
    private void TrampolineStart(){
        // Restores the position saved in Start, undoing any earlier offsets.
        this.transform.position = this.initPosition;
    }

    /// <summary>アニメ最後に変位補正</summary>
    private void TrampolineFinish(){
        var Pos = this.transform.position;
        // Lowers the trampoline by 0.2, cancelling the 0.2 raise in AdjustFlipY.
        Pos.y -= 0.2f;
        this.transform.position = Pos;

        GetComponent<Animator>().SetTrigger(DefaultAnim);

    }

    /// <summary>アニメ開始後に開始位置から変位補正</summary>
    private void AdjustFlipY(){
        var Pos = this.transform.position;
        Pos.y += 0.2f;
        this.transform.position = Pos;
    }

    #endregion
}
