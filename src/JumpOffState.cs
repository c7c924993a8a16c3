/*
 * Moves a character in an arc to a fixed x target and then hands it to the UpDown state. On the
 * first Move while isFirstJumpOff is true, it fires the "Jump" trigger and sets the target x to
 * stageXPosition plus 1.2 × mostTrigger; both values are set beforehand through
 * StateFactory.SetJumpOff. Each later call steps x by 0.05 toward the facing side. y rises during
 * the first 0.5 units of x travel and falls after that.
 */
using UnityEngine;

public class JumpOffState : State
{
    Vector2 startPosition;
    Vector2 presentPosition;
    Vector2 endPosition;

    public int mostTrigger;
    float direction;

    const float stageInterval = 1.2f;
    float targetX = 1f;
    const float BranchPoint = 0.5f;
    const float DX = 0.05f;
    float dx = DX;
    const float MinusDX = -0.05f;
    float dy = DX;
    public float stageXPosition;
    Character character;

    System.Func<bool> CheckPosition;

    public float TargetX
    {
        get
        {
            return targetX;
        }

        set
        {
            targetX = value;
        }
    }

    public override void Move(Character character)
    {
        if (this.character == null)
        {
            this.character = character;
        }

        if (character.isFirstJumpOff)
        {
            var animator = character.GetComponent<Animator>();
            animator.SetTrigger(GetStateName());
            JumpOffInit();
        }
        JumpOff();
    }

    //キャラクターのステート名を取得ためのメソッド
    public override string GetStateName()
    {
        return "Jump";
    }

    void JumpOffInit()
    {
        startPosition = character.transform.position;
        presentPosition = startPosition;
        // Example: stageXPosition 2.0 and mostTrigger -1 give an end x of 0.8.
        var offsetX = stageInterval * mostTrigger;
        // Facing left steps x by -0.05 and facing right by +0.05; with an x scale of 0, dx keeps
        // the value from the previous jump.
        if (character.LeftDirection())
        {
            dx = MinusDX;
        }
        else if (character.RightDirection())
        {
            dx = DX;
        }

        // stageXPosition is set through SetJumpOff. End y is 0, but only x is checked.
        endPosition = new Vector2(stageXPosition + offsetX, 0);
        character.isFirstJumpOff = false;

        // The direction of the test depends on where the target lies relative to the start; the
        // check is true once x reaches or passes the end x.
        CheckPosition = () =>
        {
            var determinantX = endPosition.x - startPosition.x;
            if (determinantX > 0)
            {
                return presentPosition.x >= endPosition.x;
            }
            else
            {
                return presentPosition.x <= endPosition.x;
            }
        };
    }

    void JumpOff()
    {
        presentPosition.x += dx;
        float distanceX = presentPosition.x - startPosition.x;
        // Example for a 1.2 unit jump: about 10 rising steps (+0.5) and 14 falling steps (-0.7),
        // so it ends about 0.2 below its starting height.
        if (Mathf.Abs(distanceX) <= BranchPoint)
        {
            presentPosition.y += dy;
        }
        else
        {
            presentPosition.y -= dy;
        }
        character.transform.position = presentPosition;
        if (CheckPosition())
        {
            // Snaps x exactly onto the target, because the 0.05 steps can overshoot it.
            var position = character.transform.position;
            position.x = endPosition.x;
            character.transform.position = position;
            // Re-arms the one-time setup for the next jump before the switch to UpDown on the Jump
            // layer.
            character.isFirstJumpOff = true;
            character.ChangeState(character.charaStateFactory.Updown);
            character.ChangeLayer(Character.Layer.Jump);
        }
    }
}
