/*
 * Decides when a walking character drops through a missing floor in this trigger's column.
 * CheckFallen computes a fall point from the stage's x position and the column, and marks the
 * character as falling while it approaches that point over an empty slot. OnTriggerStay keeps
 * re-checking. Once the marked character crosses the point with the slot still empty, it is
 * snapped onto the point and switched to the Updown state on the Jump layer.
 */
using UnityEngine;

// 台の上に立った際に判定をとって落下状態になるか調べるトリガー.
public class FloorCheckForFall : MonoBehaviour
{
    // キャラクターが台にいないときの位置
    private const int Base = 5;

    private const int FloorLeft = 1;

    private const int FloorMiddle = 2;

    private const int FloorRight = 3;

    /// <summary>
    /// Horizontal distance from the stage's x position to the fall point of columns 1 and 3.
    /// </summary>
    private const float FloorFallOffSet = 1.2f;

    // 落下判定を行う床
    [SerializeField]
    private Stage stage;

    // x位置
    [SerializeField]
    private int x;

    void OnTriggerEnter2D(Collider2D c)
    {
        Character.Name name;
        // Only objects whose tag parses as a Character.Name are checked, and only while they are
        // in the Walk state.
        if (EnumCommon.TryParse<Character.Name>(c.gameObject.tag, out name))
        {
            Character character = c.GetComponent<Character>();
            if (character.presentState.GetStateName() == "Walk")
            {
                CheckFallen(character);
            }
        }
    }

    void OnTriggerStay2D(Collider2D c)
    {
        Character.Name name;
        if(EnumCommon.TryParse<Character.Name>(c.gameObject.tag, out name))
        {
            Character character = c.GetComponent<Character>();

            int floorYPosition = character.floorYPosition;
            // A character that is on no floor row is skipped before any table lookup.
            if (floorYPosition == Base) return;
            if (character.presentState.GetStateName() == "Walk")
            {
                CheckFallen(character);

                // Example, moving left with fall point 8.8: a frame at x = 9.0 over an empty slot
                // sets isFallen. The next frame at x = 8.7 leaves it set inside CheckFallen,
                // because the character is no longer right of the point, so the test below passes
                // and the character is placed at 8.8.
                if (character.isFallen)
                {
                    float characterXPosition = character.transform.position.x;
                    if (character.LeftDirection())
                    {
                        // The slot is tested again here, so a floor that appears before the
                        // crossing cancels the drop.
                        if (characterXPosition <= character.floorFallPoint &&
                            !stage.floorTable[x, floorYPosition].IsBeing &&
                            !stage.floorTable[x, floorYPosition].IsFirstBeing &&
                            !stage.floorTable[x, floorYPosition].IsFlashing)
                        {
                            // The x position is snapped to the exact fall point, so the drop
                            // starts from the same place however far the last frame's step
                            // overshot it.
                            character.isFallen = false;
                            Vector2 localPosition = character.transform.position;
                            localPosition.x = character.floorFallPoint;
                            character.transform.position = localPosition;
                            character.ChangeState(character.charaStateFactory.Updown);
                        character.ChangeLayer(Character.Layer.Jump);
                    }
                    }
                    else if (character.RightDirection())
                    {
                        if (characterXPosition >= character.floorFallPoint &&
                            !stage.floorTable[x, floorYPosition].IsBeing &&
                            !stage.floorTable[x, floorYPosition].IsFirstBeing &&
                            !stage.floorTable[x, floorYPosition].IsFlashing)
                        {
                            character.isFallen = false;
                            Vector2 localPosition = character.transform.position;
                            localPosition.x = character.floorFallPoint;
                            character.transform.position = localPosition;
                            character.ChangeState(character.charaStateFactory.Updown);
                        character.ChangeLayer(Character.Layer.Jump);
                    }
                }
                }
            }
        } else
        {
            return;
        }
    }

    private void CheckFallen(Character character)
    {
        // キャラクターが台にいなかったら落下しない.
        int cellYPosition = character.floorYPosition;
        if (cellYPosition == Base) return;

        // 台の端っこの端位置を取得.
        float stageXPosition, floorSideFallPosition, characterXPosition;
        Vector3 stagePosition; 
        stagePosition = stage.transform.position;
        stageXPosition = stagePosition.x;
        floorSideFallPosition = 0.0f;

        // Columns 1, 2 and 3 give offsets of -1.2, 0 and +1.2, and any other x keeps 0; with the
        // stage at x = 10, column 3 falls at 11.2.
        if (x == FloorLeft)
        {
            floorSideFallPosition = -FloorFallOffSet;
        }
        else if (x == FloorMiddle)
        {
            floorSideFallPosition = 0.0f;
        }
        else if (x == FloorRight)
        {
            floorSideFallPosition = FloorFallOffSet;
        }

        character.floorFallPoint = stageXPosition + floorSideFallPosition;
        characterXPosition = character.transform.position.x;
        // The flag is rewritten only while the character is still short of the point in its
        // walking direction. Past the point it keeps its earlier value, and a character facing
        // neither way is left unchanged.
        if (character.LeftDirection())
        {
            if (characterXPosition > character.floorFallPoint)
            {
                // A slot counts as empty only when it has no floor now, had none at start and is
                // not flashing.
                if (!stage.floorTable[x, cellYPosition].IsBeing &&
                    !stage.floorTable[x, cellYPosition].IsFirstBeing &&
                    !stage.floorTable[x, cellYPosition].IsFlashing)
                {
                    character.isFallen = true;
                }
                else
                {
                    character.isFallen = false;
                }
            }
        }
        else if (character.RightDirection())
        {
            if (characterXPosition < character.floorFallPoint)
            {
                if (!stage.floorTable[x, cellYPosition].IsBeing &&
                    !stage.floorTable[x, cellYPosition].IsFirstBeing &&
                    !stage.floorTable[x, cellYPosition].IsFlashing)
                {
                    character.isFallen = true;
                }
                else
                {
                    character.isFallen = false;
                }
            }
        }
    }
}
