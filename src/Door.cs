/*
 * Holds what every door shares: resource path and sprite name constants, timing values, the State
 * enum with plain and power states, the current and previous state, and references to the renderer
 * and animator. ChangeDoorSprite is an empty virtual hook, so a plain Door changes nothing visible
 * until a subclass overrides it.
 */
using UnityEngine;

// ドアクラス(親クラス)
public class Door : MonoBehaviour
{
    public const string DoorSpritePath = "DoorSprite/";
    public const string OpenDoor = "door_0113";
    public const string LeftDoor = "door_closeL_0113";
    public const string RightDoor = "door_closeR_0113";
    public const string PrefabPath = "Prefabs/";
    public const string PowerOpenDoor = "powerdoor_open_0113";
    public const float OpenDoorInterval = 0.3f;
    public const float InitDoorPosition = 0.1f;
    public const float OpenAnimTrans = 0.35f;
    public const int OpenDoorSprite = 0;

    public enum State
    {
        None,
        // ドアが開いた状態
        Open,

        // ドアが閉じた状態
        Close,

        // パワードア
        PowerClose,
        PowerOpen,
        PowerOpenToClose,
    }

    // SpriteRenderer
    public SpriteRenderer sRenderer;

    // 開始位置
    public Vector2 startPosition;

    // 直前のドアの状態
    public Door.State prevPresentState;

    // 現在のドアの状態
    public Door.State presentState;

    public Animator animator;

    // オーバーライドされる変わりにドアのスプライトの状態を変更する
    // @param state ドアの状態
    public virtual void ChangeDoorSprite(Door.State state)
    {
    }



}
