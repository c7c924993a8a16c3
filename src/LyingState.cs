/*
 * On the first Move after isLying is set, clears the flag and fires the "Lying" Animator trigger;
 * further calls do nothing until isLying is set again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LyingState : State
{
    Character character;
    public override void Move(Character character)
    {
        if (this.character == null)
        {
            this.character = character;
        }
        if (character.isLying)
        {
            character.isLying = false;
            var animator = character.GetComponent<Animator>();
            animator.SetTrigger(GetStateName());
        }
    }

    //キャラクターのステート名を取得ためのメソッド
    public override string GetStateName()
    {
        return "Lying";
    }

    IEnumerator Lying()
    {
        Transform trans = character.transform;
        Vector2 presentPosition = trans.position;
        Vector2 startPosition = presentPosition;
        Vector2 endPosition = presentPosition;
        if (character.LeftDirection())
            endPosition.x += 1;
        else if (character.RightDirection())
            endPosition.x += -1;

        while (true)
        {
            presentPosition.x += 0.1f;
            var moveX = Mathf.Abs(presentPosition.x - startPosition.x);
            if (moveX >= 0.5f)
            {
            }
            yield return null;
        }
    }
}
