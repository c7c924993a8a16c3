/*
 * Places one floor slot in the stage grid and keeps its sprite, collider and tap collider in step
 * with whether a floor is there. Awake reads the column from the parent's tag and the row from its
 * own tag, then registers the slot in stage.floorTable. Start sets the ride flag from the wall
 * table and applies the initial presence. After that, Update mirrors isBeing onto the renderer and
 * collider every frame, except for slots that had a floor from the start.
 */
using UnityEngine;

// 床クラス
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(Animator))]
public class Floor : MonoBehaviour
{
    // 床の位置
    public enum FloorXPos
    {
        rootMostFloorLeft,
        rootFloorLeft,
        rootFloorMiddle,
        rootFloorRight,
        rootMostFloorRight
    }

    // 床のY位置
    public enum FloorYPos
    {
        // ステージにある床
        left1,
        left2,
        left3,
        left4,
        left5,

        right1,
        right2,
        right3,
        right4,
        right5

    }

    private const string CollisionEnter = "RedirectedFloorCollisionEnter";

    private const string CollisionStay = "RedirectedFloorCollisionStay";

    private const string CollisionExit = "RedirectedFloorCollisionExit";

    /// <summary>
    /// Columns whose side walls VerificationWall checks; the outermost columns 0 and 4 and the
    /// middle column 2 are not checked.
    /// </summary>
    private const int Left = 1;

    private const int Right = 3;

    private const int Error = -1;

    public Stage stage;

    // X位置
    public int X
    {
        get
        {
            return x;
        }

        set
        {
            x = value;
        }
    }

    // Y位置
    public int Y
    {
        get
        {
            return y;
        }

        set
        {
            y = value;
        }
    }

    // 点滅フラグかどうか
    public bool IsFlashing
    {
        get
        {
            return isFlashing;
        }

        set
        {
            isFlashing = value;
        }
    }

    // floorがあるかどうか
    public bool IsBeing
    {
        get
        {
            return isBeing;
        }

        set
        {
            isBeing = value;
        }
    }

    // 一番初期のfloorがあるかどうか
    public bool IsFirstBeing
    {
        get
        {
            return isFirstBeing;
        }

        set
        {
            isFirstBeing = value;
        }
    }

    // 作らないかどうか
    public bool NotMakeFlag
    {
        get
        {
            return notMakeFlag;
        }

        set
        {
            notMakeFlag = value;
        }
    }

    // 乗れるかどうか
    public bool CanRide
    {
        get
        {
            return canRide;
        }
    }


    // SpriteRendererを取得.
    public SpriteRenderer SRenderer
    {
        get
        {
            return sRenderer;
        }
    }

    // X位置
    private int x;

    // Y位置
    private int y;

    // 点滅フラグかどうかの判定
    private bool isFlashing;

    // ゲームスタート時からいるかどうか
    public bool isBeing;

    // ゲーム開始時にあるかどうか
    public bool isFirstBeing;

    // 作らないかどうか
    private bool notMakeFlag;

    // 乗ることができるかどうか
    public bool canRide;

    // SpriteRenderer.
    private SpriteRenderer sRenderer;

    // 当たり判定.
    private BoxCollider2D boxCollider;

    private BoxCollider2D tapCollider;

    private System.Action<bool> FloorEnableDelegate;

    private System.Action<bool> FloorEnableFirstDelegate;

    private System.Action<int,int> FloorSideWallCheckAndRideFlagSetDelegate;

    private System.Action<Collision2D, string> FloorCollisionDelegate;

    private void Awake()
    {
        sRenderer = GetComponent<SpriteRenderer>();
        boxCollider = GetComponent<BoxCollider2D>();
        // The tap collider is the parent object's BoxCollider2D, separate from the floor's own
        // collider.
        tapCollider = transform.parent.GetComponent<BoxCollider2D>();
        // セルの配列にセルを入れる.
        X = setXPos();
        Y = setYPos();
        // A tag that fails to parse leaves -1 in X or Y and skips the table write, so the slot
        // cannot be found by index.
        if (X == Error || Y == Error)
        {
            return;
        }
        stage.floorTable[X, Y] = this;
    }


    // Use this for initialization
    void Start()
    {
        // At start the floor's sprite and collider follow presence, while the tap collider does
        // the opposite: it is enabled only where no floor exists, and never in columns 0 and 4 or
        // when notMakeFlag is set.
        FloorEnableFirstDelegate = (bool being) =>
        {
            sRenderer.enabled = being;
            boxCollider.enabled = being;
            if (X == 0 || X == 4 || notMakeFlag)
            {
                tapCollider.enabled = false;
            } else
            {
                tapCollider.enabled = !being;
            }
        };

        // While flashing, only the sprite follows isBeing and the collider keeps its last state,
        // so a flashing floor can blink without its collision toggling.
        FloorEnableDelegate = (bool being) =>
        {
            if (IsFlashing)
            {
                sRenderer.enabled = being;
            }
            else
            {
                sRenderer.enabled = being;
                boxCollider.enabled = being;
            }

        };

        // A floor is rideable only when the wall at the given index was not present at game start.
        FloorSideWallCheckAndRideFlagSetDelegate = (int x, int y) =>
        {
                canRide = !stage.wallTable[x, y].GetComponent<Wall>().IsFirstBeing;
        };

        FloorCollisionDelegate = (Collision2D c, string callMethodName) =>
        {
            Character.Name name;
            if (!EnumCommon.TryParse<Character.Name>(c.gameObject.tag, out name))
            {
                return;
            }
            switch (name)
            {
                case Character.Name.Mappy:
                case Character.Name.Mewkies:
                case Character.Name.Nyamco:
                    c.gameObject.SendMessage(callMethodName, Y);
                    break;
            }
            
        };
        // Bottom-row floors (Y = 0) are never rideable; higher rows take canRide from the wall
        // table at row Y - 1, read in Start after every Awake in the scene has run.
        if (Y > 0)
        {
            VerificationWall();
        } else
        {
            canRide = false;
        }

        // Presence is applied before isBeing is copied from it; from then on Update only touches
        // slots that were empty at start.
        FloorEnableFirstDelegate(isFirstBeing);
        isBeing = isFirstBeing;
    }

    // 毎フレーム.
    void Update()
    {
        // Slots that had a floor from the start return here, so later changes to their isBeing do
        // not reach their sprite or collider.
        if (IsFirstBeing)
        {
            return;
        }
        FloorEnableDelegate(isBeing);

    }

    /// <summary>
    /// 列の設定.
    /// </summary>
    int setXPos()
    {
        int x = 0;
        FloorXPos floorXPosition;
        if (!EnumCommon.TryParse<FloorXPos>(this.gameObject.transform.parent.tag, out floorXPosition))
        {
            return Error;
        }
        // Parent tags map left to right to 0 to 4; for example, rootFloorRight gives X = 3.
        switch (floorXPosition)
        {
            case FloorXPos.rootMostFloorLeft:
                x = 0;
                break;
            case FloorXPos.rootFloorLeft:
                x = 1;
                break;
            case FloorXPos.rootFloorMiddle:
                x = 2;
                break;
            case FloorXPos.rootFloorRight:
                x = 3;
                break;
            case FloorXPos.rootMostFloorRight:
                x = 4;
                break;
        }

        return x;
    }

    /// <summary>
    /// 列の設定.
    /// </summary>
    int setYPos()
    {
        int y = 0;
        FloorYPos floorYPosition;
        if (!EnumCommon.TryParse<FloorYPos>(this.gameObject.tag, out floorYPosition))
        {
            return Error;
        }
        // Left and right tags share row numbers, so left3 and right3 both give Y = 2.
        switch (floorYPosition)
        {
            case FloorYPos.left1:
            case FloorYPos.right1:
                y = 0;
                break;
            case FloorYPos.left2:
            case FloorYPos.right2:
                y = 1;
                break;
            case FloorYPos.left3:
            case FloorYPos.right3:
                y = 2;
                break;
            case FloorYPos.left4:
            case FloorYPos.right4:
                y = 3;
                break;
            case FloorYPos.left5:
            case FloorYPos.right5:
                y = 4;
                break;
        }

        return y;
    }

    private void VerificationWall()
    {
        // Example: a floor at X = 1, Y = 2 reads wallTable[0, 1], and one at X = 3, Y = 2 reads
        // wallTable[3, 1]; other columns keep canRide's serialized value.
        switch (x)
        {
            case Left:
                FloorSideWallCheckAndRideFlagSetDelegate(x - 1, y - 1);
                break;
            case Right:
                FloorSideWallCheckAndRideFlagSetDelegate(x, y - 1);
                break;
        }
    }

    // 床の上にキャラクターがいる時
    void OnCollisionStay2D(Collision2D c)
    {
    }

    // 当たり判定を抜けたオブジェクトを情報を取得する
    void OnCollisionExit2D(Collision2D c)
    {
    }
}
