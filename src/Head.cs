/*
 * Head trigger: touching anything while jumping ends the jump, and for a character tagged "Nyamco"
 * it also reverses movingClockwise, which relies on that character being a Nyamco.
 */
using UnityEngine;

public class Head : MonoBehaviour
{
    [SerializeField]
    Character character;

    void OnTriggerEnter2D(Collider2D c)
    {
        if (character.isJumping)
        {
            character.isJumping = false;
            if (character.CompareTag("Nyamco"))
            {
                Nyamco nyamco = character as Nyamco;
                nyamco.movingClockwise = !nyamco.movingClockwise;
            }
        }
    }
}
