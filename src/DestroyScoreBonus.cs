/*
 * Cycles the material of its first two child sprites through green, yellow and orange for as long
 * as the object lives. Between changes it waits 0.01 seconds of scaled time and then one more
 * frame.
 */
using UnityEngine;
using System.Collections;

// ゲーム上の敵キャラやMewkiesを破壊した時に映るScoreの数値
public class DestroyScoreBonus : MonoBehaviour
{
    public enum Color
    {
        Green,
        Yellow,
        Orange,
    }

    private Color presentColor;

    /// <summary>
    /// Both children are recoloured in the same step, so they always share one material.
    /// </summary>
    private SpriteRenderer x, n;

    // Use this for initialization
    IEnumerator Start()
    {
        x = transform.GetChild(0).GetComponent<SpriteRenderer>();
        n = transform.GetChild(1).GetComponent<SpriteRenderer>();

        // Set explicitly, so the first pass applies green and the sequence matches the score
        // popup's loop.
        presentColor = Color.Green;

        while (true)
        {
            switch (presentColor)
            {
                case Color.Green:
                    x.material = Resources.Load<Material>("Material/G");
                    n.material = Resources.Load<Material>("Material/G");
                    presentColor = Color.Yellow;
                    break;
                case Color.Yellow:
                    x.material = Resources.Load<Material>("Material/yellow");
                    n.material = Resources.Load<Material>("Material/yellow");
                    presentColor = Color.Orange;
                    break;
                case Color.Orange:
                    x.material = Resources.Load<Material>("Material/Orange");
                    n.material = Resources.Load<Material>("Material/Orange");
                    presentColor = Color.Green;
                    break;
            }
            yield return new WaitForSeconds(0.01f);
            yield return null;
        }
    }



}
