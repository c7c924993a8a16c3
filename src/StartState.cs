/*
 * Initial state: Move only caches the character and changes nothing, and the state's name is
 * "Start".
 */
using UnityEngine;

public class StartState : State
{
    Character character;
    public override void Move(Character character)
    {
        if (this.character == null)
        {
            this.character = character;
        }
    }

    //キャラクターのステート名を取得ためのメソッド
    public override string GetStateName()
    {
        return "Start";
    }
}
