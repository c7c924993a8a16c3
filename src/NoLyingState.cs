/*
 * Ends lying by placing the character 1.2 units from cellPosition, which is set through
 * CellPosition beforehand. On the same call it switches to UpDown on the Jump layer.
 */
using UnityEngine;

public class NoLyingState : State
{
    Character character;
    float cellPosition;

    public float CellPosition
    {
        set
        {
            cellPosition = value;
        }
    }
    public override void Move(Character character)
    {
        if (this.character == null)
        {
            this.character = character;
        }
        // Facing left puts the character at cellPosition + 1.2; any other facing, including a
        // scale of 0, puts it at cellPosition - 1.2. For example, cell 3.0 facing left gives x
        // 4.2.
        if (character.LeftDirection())
        {
            var position = character.transform.position;
            position.x = cellPosition + 1.2f;
            character.transform.position = position;
        }
        else
        {
            var position = character.transform.position;
            position.x = cellPosition - 1.2f;
            character.transform.position = position;
        }
        character.ChangeState(character.charaStateFactory.Updown);
        character.ChangeLayer(Character.Layer.Jump);
    }

    //キャラクターのステート名を取得ためのメソッド
    public override string GetStateName()
    {
        return "NotLying";
    }
}
