/*
 * When isHide is set, fires the Animator's "Hide" trigger and clears the flag; later Move calls do
 * nothing until isHide is set again.
 */
using UnityEngine;

public class HideState : State
{
    Character character;
    public override void Move(Character character)
    {
        if (this.character == null)
        {
            this.character = character;
        }
        if (character.isHide)
        {
            var animator = character.GetComponent<Animator>();
            animator.SetTrigger(GetStateName());
            character.isHide = false;
        }
    }

    //キャラクターのステート名を取得ためのメソッド
    public override string GetStateName()
    {
        return "Hide";
    }
}
