/*
 * Handles characters reaching a floor-edge trigger. When a character's own collider enters, a
 * column is picked from the trigger's tag and the walking direction. The character keeps walking
 * if that floor slot is filled and starts a jump-off if it is empty. When a body collider enters
 * instead, the slot the character is leaving is checked, and the character switches to Updown if
 * that slot is empty.
 */
using UnityEngine;

// キャラクターの移動判定用のトリガー
public class FloorCheckTrigger : MonoBehaviour
{
    private const int Left = 1;

    private const int Middle = 2;

    private const int Right = 3;

    // キャラクターが台にいないときの位置
    private const int Base = 5;

    private System.Action<Character> CheckTriggerAndDirectionDelegate;

    [SerializeField]
    private Stage stage;

    private float stagePosition;

    private void Awake()
    {
        // Characters on no floor row are ignored. A filled, initial or flashing slot in column x
        // keeps the character walking on the Normal layer. Otherwise SetJumpOff receives the stage
        // x and mostTrigger (-1, 0 or 1) before the JumpOff state on the Jump layer.
        System.Action<int, int, Character> CheckFloorAndChangeCharaStateDelegate = (int x, int mostTrigger, Character character) =>
        {
            // キャラクターが台にいなかったらジャンプオフしない.
            int cellYPosition = character.floorYPosition;
            if (cellYPosition == Base) return;

            // ジャンプオフする床の位置.
            if (stage.floorTable[x, cellYPosition].IsBeing
                || stage.floorTable[x, cellYPosition].IsFirstBeing
                || stage.floorTable[x, cellYPosition].IsFlashing)
            {
                character.ChangeState(character.charaStateFactory.Walk);
                character.ChangeLayer(Character.Layer.Normal);
            }
            else
            {
                character.charaStateFactory.SetJumpOff(stagePosition, mostTrigger);
                character.ChangeState(character.charaStateFactory.JumpOff);
                character.ChangeLayer(Character.Layer.Jump);
            }
        };

        // A LeftTrigger met while moving left uses column 1 with -1, and any other trigger met
        // while moving right uses column 3 with 1. Every other case, including moving against the
        // trigger's side, uses column 2 with 0.
        CheckTriggerAndDirectionDelegate = (Character character) =>
        {
            bool isLeftTrigger = gameObject.CompareTag("LeftTrigger");
            if (character.LeftDirection() && isLeftTrigger == true)
            {
                CheckFloorAndChangeCharaStateDelegate(Left, -1, character);
            }
            else if (character.RightDirection() && isLeftTrigger == false)
            {
                CheckFloorAndChangeCharaStateDelegate(Right, 1, character);
            }
            else
            {
                CheckFloorAndChangeCharaStateDelegate(Middle, 0, character);
            }

        };
        

    }

    void Start()
    {
        // Read in Start but used by the lambda built in Awake; the lambda reads the field when it
        // is called, so it sees this value.
        stagePosition = stage.transform.position.x;
    }

    // 判定に入ったとき.
    void OnTriggerEnter2D(Collider2D c)
    {
        // Body colliders sit on a child of the character, so the Character is taken from the
        // parent, and the return keeps the body from also running the jump-off check.
        if (c.gameObject.CompareTag("MappyBody") || c.gameObject.CompareTag("MewkiesBody") || c.gameObject.CompareTag("NyamcoBody"))
        {
            Character character = c.transform.parent.GetComponent<Character>();
            CheckFallen(character);
            return;
        }

        Character.Name name;
        if (!EnumCommon.TryParse<Character.Name>(c.gameObject.tag, out name))
        {
            return;
        }
        Character character2 = c.GetComponent<Character>();
        CheckTriggerAndDirectionDelegate(character2);
    }

    private void CheckFallen(Character character)
    {
        // キャラクターが台にいなかったらジャンプオフしない.
        int cellYPosition = character.floorYPosition;
        if (cellYPosition == Base) return;

        // ジャンプオフする床の位置.
        int yMostPosition;

        // yMostPosition holds a column index, chosen the same way as in
        // CheckTriggerAndDirectionDelegate.
        bool isLeftTrigger = gameObject.CompareTag("LeftTrigger");
        if (character.LeftDirection() && isLeftTrigger == true)
        {
            yMostPosition = Left;
        }
        else if (character.RightDirection() && isLeftTrigger == false)
        {
            yMostPosition = Right;
        }
        else
        {
            yMostPosition = Middle;
        }

        // 左方向にキャラクターが動いているとき.
        if (character.LeftDirection())
        {
            // キャラクターが左向きの時.
            if (!stage.floorTable[yMostPosition + 1, cellYPosition].IsBeing
                && !stage.floorTable[yMostPosition + 1, cellYPosition].IsFirstBeing
                && !stage.floorTable[yMostPosition + 1, cellYPosition].IsFlashing)
            {
                // Reached when the column to the right of the chosen one is empty: a LeftTrigger
                // gives column 1 and checks column 2, while any other trigger gives column 2 and
                // checks column 3.
                character.ChangeState(character.charaStateFactory.Updown);
                character.ChangeLayer(Character.Layer.Jump);
            }
        }

        // 右方向にキャラクターが動いているとき.
        else if (character.RightDirection())
        {
            // キャラクターが右向きの時.
            if (!stage.floorTable[yMostPosition - 1, cellYPosition].IsBeing
                && !stage.floorTable[yMostPosition - 1, cellYPosition].IsFirstBeing
                && !stage.floorTable[yMostPosition - 1, cellYPosition].IsFlashing)
            {
                // Mirror case: moving right past a non-left trigger gives column 3 and checks
                // column 2. A character moving neither way matches no branch and keeps its state.
                character.ChangeState(character.charaStateFactory.Updown);
                character.ChangeLayer(Character.Layer.Jump);
            }
        }
    }
}
