/*
 * When the character's wasFound flag is set, fires the "Found" trigger and spawns the Resources
 * prefab "Prefabs/nyamco1000" 0.2 units above the character. It then clears the flag, so this
 * happens once for each time wasFound is set.
 */
using UnityEngine;

public class FoundState : State
{
    Character character;
    Foot foot;
    public override void Move(Character character)
    {
        if (this.character == null)
        {
            this.character = character;
        }
        if (character.wasFound)
        {
            var animator = character.GetComponent<Animator>();
            animator.SetTrigger(GetStateName());
            var score = Instantiate(Resources.Load("Prefabs/nyamco1000", typeof(GameObject))) as GameObject;
            var position = character.transform.position;
            position.y += 0.2f;
            score.transform.position = position;
            character.wasFound = false;
        }
    }

    //キャラクターのステート名を取得ためのメソッド
    public override string GetStateName()
    {
        return "Found";
    }
}
