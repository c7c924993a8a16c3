/*
 * Abstract base for moving characters. It holds the flags that State objects read and write, the
 * current state and a StateFactory; subclasses decide how ChangeState and ChangeLayer work. Facing
 * is stored in the sign of localScale.x, where positive means left and negative means right, and
 * ReverseDirection flips it. The direction checks and the jump re-arm delegate are built in Awake,
 * so they are null before Awake runs. BoolExtensions adds a negating helper for bool.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(BoxCollider2D))]

public abstract class Character : MonoBehaviour
{
    #region 定数
    //方向指示定数
    public const int LEFT_DIRECTION = 1;
    /// <summary>
    /// These values match the scale sign used by LeftDirection and RightDirection.
    /// </summary>
    public const int RIGHT_DIRECTION = -1;

    //最大速度定数
    public const float MAXFALL = -3.9f;
    /// <summary>
    /// The lowest and highest y of the up-down bounce, where UpDownState turns round.
    /// </summary>
    public const float MAXJUMP = 3.1f;

    public const float footXMove = 0.175f;
    public const float footYMove = -0.232f;
    public const int REVERSE = -1;

    //アタッチされたオブジェクトのレイヤー
    public const string Body_Layer = "CharaBody";
    public const string Foot_Layer = "CharaFoot";
    #endregion

    #region 列挙型
    public enum Name
    {
        Mappy,
        Mewkies,
        Nyamco
    }
    public enum Layer
    {
        Normal,
        Jump,
        Damage,
        Lying,
        Hide,
        HideFinish,
        Found,
        Died
    }
    #endregion

    #region publicメンバ変数
    public bool onFloor;
    public bool onWall;
    public bool isHide;
    public bool wasFound;
    public bool isHeadButt;
    public bool isFallen;
    public Vector2 initPosition;
    public int floorYPosition;
    public float floorFallPoint;
    public StateFactory charaStateFactory;
    public State presentState;
    public GameObject myBody;
    public GameObject myFoot;
    #endregion

    #region フラグ・速度
    /// <summary>
    /// isJumping starts true here, but FlagInit sets it to false.
    /// </summary>
    public bool isJumping = true;
    public bool JumpUp = true;

    /// <summary>
    /// These flags tell JumpOnState and JumpOffState to run their one-time setup; each state clears
    /// its flag at the start of a jump and sets it back to true on landing.
    /// </summary>
    public bool isFirstJumpOn = true;
    public bool isFirstJumpOff = true;

    public bool isLying = true;
    public bool isNotLying = true;

    public float jumpSpeed = 0.1f;
    public float moveSpeed = 0.05f;
    #endregion

    #region デリゲート
    public Action<bool> JumpOnEnableDelegate;
    public Func<bool> LeftDirection;
    public Func<bool> RightDirection;
    #endregion

    #region abstractメソッド
    //レイヤー切り替えメソッド
    public abstract void ChangeLayer(Layer presentLayer);

    //状態を変更するメソッド
    public abstract void ChangeState(State state);
    #endregion

    //反転するメソッド
    public void ReverseDirection()
    {
        Vector2 scaleChanger = transform.localScale;
        // Multiplying by -1 mirrors the sprite, and it also swaps the results of LeftDirection and
        // RightDirection.
        scaleChanger.x *= REVERSE;
        transform.localScale = scaleChanger;
    }

    //初期化メソッド
    public void FlagInit()
    {
        // Resets the movement and visibility flags for a fresh start; isNotLying, isHeadButt and
        // isFallen keep their values.
        onFloor = false;
        onWall = false;
        isHide = false;
        wasFound = false;
        isJumping = false;
        JumpUp = true;
        isFirstJumpOff = true;
        isFirstJumpOn = true;
        isLying = true;
    }

    protected virtual void Awake()
    {
        // JumpOnState calls this with true on landing, which sets both isFirstJumpOn and JumpUp so
        // the next trampoline jump runs its setup and starts with the straight climb.
        JumpOnEnableDelegate = (bool enable) =>
          {
              isFirstJumpOn = enable;
              JumpUp = enable;
          };
        // With an x scale of 0, both this check and RightDirection return false.
        LeftDirection = () =>
         {
             return transform.localScale.x > 0;
         };
        RightDirection = () =>
         {
             return transform.localScale.x < 0;
         };
    }
}

static class BoolExtensions
{
    /// <summary>
    /// value is a copy, so the caller's variable is unchanged; only the negated value is returned.
    /// </summary>
    public static bool BoolReverse(this bool value)
    {
        value = !value;
        return value;
    }
}
