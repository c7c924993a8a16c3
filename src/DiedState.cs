/*
 * Death state: whenever GameController.isAlive_ is false, Move fires the Animator's "Died" trigger
 * and sets the flag back to true, so the trigger fires once for each time the flag is cleared.
 */
using UnityEngine;

public class DiedState : State
{
    Character character;
    public override void Move(Character character)
    {
        if (this.character == null)
        {
            this.character = character;
        }
        if (GameController.isAlive_ == false)
        {
            var animator = character.GetComponent<Animator>();
            animator.SetTrigger(GetStateName());
            GameController.isAlive_ = true;
        }
    }

    //キャラクターのステート名を取得ためのメソッド
    public override string GetStateName()
    {
        return "Died";
    }
}
