/*
 * While a character is hit by a beam, stops its Animator on the first Move and then shifts it 0.06
 * units along x on each call. The shift is opposite in sign to direction (negative moves it right,
 * positive moves it left), and a direction of 0 leaves it in place.
 */
using UnityEngine;

public class BeamHitState : State
{
    Character character;
    public int direction;

    public override void Move(Character character)
    {
        if (this.character == null)
        {
            this.character = character;
            var animator = character.GetComponent<Animator>();
            animator.Stop();
        }
        Damage();
    }

    //キャラクターのステート名を取得ためのメソッド
    public override string GetStateName()
    {
        return "BeamHit";
    }

    void Damage()
    {
        var position = character.transform.position;
        if (direction < 0)
        {
            position.x += 0.06f;
        }
        else if (direction > 0)
        {
            position.x += -0.06f;
        }
        character.transform.position = position;
    }
}
