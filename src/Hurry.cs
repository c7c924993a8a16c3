/*
 * Flashes its own sprite by cycling the material through yellow, orange and green, starting on
 * yellow, for as long as the object exists. Between colours it waits through
 * TimeUtils.WaitForSecondsIgnoreTimeScale(0.01f), run as a nested coroutine, then one more frame.
 */
using UnityEngine;
using System.Collections;

public class Hurry : MonoBehaviour
{
    private Hurry.Color presentColor;

    private SpriteRenderer hurrySprite;

    public enum Color
    {
        Green,
        Yellow,
        Orange,
    }

    // Use this for initialization
    IEnumerator Start()
    {
        hurrySprite = transform.GetComponent<SpriteRenderer>();
        // Starting on yellow makes the first colour differ from the score popups, which begin on
        // green.
        presentColor = Color.Yellow;

        while (true)
        {
            switch (presentColor)
            {
                case Color.Green:
                    hurrySprite.material = Resources.Load<Material>("Material/G");
                    presentColor = Color.Yellow;
                    break;
                case Color.Yellow:
                    hurrySprite.material = Resources.Load<Material>("Material/yellow");
                    presentColor = Color.Orange;
                    break;
                case Color.Orange:
                    hurrySprite.material = Resources.Load<Material>("Material/Orange");
                    presentColor = Color.Green;
                    break;
            }
            yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale (0.01f));
            yield return null;
        }
    }
}
