/*
 * Trampoline launch. On the first Move while isFirstJumpOn is true, it notifies Trampoline, fires
 * the "Jump" trigger, clears isJumping and sets an end point 1.2 units toward the facing side and
 * targetY up. Later calls climb straight up by dy until that height is reached, then move sideways
 * by 0.05 per call along an arc. When x reaches the end, it re-arms itself and switches to UpDown
 * on the Jump layer.
 */
using UnityEngine;

public class JumpOnState : State
{
    Vector2 startPosition;
    Vector2 presentPosition;
    Vector2 endPosition;

    float direction;

    const float BranchPoint = 0.6f;
    float targetX;
    const float TargetX = 1.2f;
    const float MinusTargetX = -1.2f;
    /// <summary>
    /// targetY and dy can be replaced through StateFactory.SetJumpOn; targetY is read only at
    /// setup, while dy is read on every step.
    /// </summary>
    public float targetY = 0.3f;
    public float dy = 0.05f;
    float dx = 0.05f;
    Character character;

    public override void Move(Character character)
    {
        if (this.character == null)
        {
            this.character = character;
        }
        if (character.isFirstJumpOn)
        {
            Trampoline.CountAvailFlag();
            var animator = character.GetComponent<Animator>();
            animator.SetTrigger(GetStateName());
            character.isJumping = false;
            JumpOnInit();
        }
        JumpOn();
    }

    //キャラクターのステート名を取得ためのメソッド
    public override string GetStateName()
    {
        return "Jump";
    }

    void JumpOnInit()
    {
        startPosition = character.transform.position;
        presentPosition = startPosition;

        direction = character.transform.localScale.x;
        if (character.LeftDirection())
        {
            // Only the sign of dx is forced to match facing; its size stays 0.05.
            targetX = MinusTargetX;
            if (dx > 0)
            {
                dx = -dx;
            }
        }
        else if (character.RightDirection())
        {
            targetX = TargetX;
            if (dx < 0)
            {
                dx = -dx;
            }
        }
        // Example: a start of (0, 0) facing right with targetY 0.3 gives an end of (1.2, 0.3).
        endPosition = startPosition + new Vector2(targetX, targetY);
        character.isFirstJumpOn = false;
    }

    void JumpOn()
    {
        // Once y reaches the end height, JumpUp turns false and later calls move sideways instead
        // of straight up.
        if (presentPosition.y >= endPosition.y)
        {
            character.JumpUp = false;
        }

        // && binds tighter than ||, so each x comparison is paired with its own facing check.
        if (presentPosition.x >= endPosition.x && character.RightDirection() ||
        presentPosition.x <= endPosition.x && character.LeftDirection())
        {
            // Sets isFirstJumpOn and JumpUp back to true so the next trampoline jump starts with
            // setup and the straight climb.
            character.JumpOnEnableDelegate(true);
            character.ChangeState(character.charaStateFactory.Updown);
            character.ChangeLayer(Character.Layer.Jump);
            return;
        }

        if (character.JumpUp)
        {
            presentPosition.y += dy;
        }
        else
        {
            presentPosition.x += dx;
            float distanceX = presentPosition.x - startPosition.x;
            // Example with the defaults: the sideways phase rises for about 12 steps (+0.6) and
            // falls for about 12 (-0.6), ending near the height where that phase began.
            if (Mathf.Abs(distanceX) <= BranchPoint)
            {
                presentPosition.y += dy;
            }
            else
            {
                presentPosition.y -= dy;
            }
        }
        character.transform.position = presentPosition;
    }
}
