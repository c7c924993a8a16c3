/*
 * Shows the floating score for a destroyed enemy. A coroutine waits until other code writes a
 * positive destroyScore, then sets the hundreds and thousands digit sprites, turns on sideways
 * movement and loops the material colour through green, yellow and orange. Once movement is on,
 * Update shifts the popup every frame and destroys it after it passes a fixed distance from the
 * main camera.
 */
using UnityEngine;
using System.Collections;

// ゲーム上の敵キャラやMewkiesを破壊した時に映るScoreの数値
public class DestroyScore : MonoBehaviour
{

    public enum Color
    {
        Green,
        Yellow,
        Orange,
    }

    private Color presentColor;

    /// <summary>
    /// The first four children's renderers, cached in Start; the colour loop recolours all four
    /// together.
    /// </summary>
    private SpriteRenderer n1, n2, n3, n4;

    // スコアを横に移動する移動距離
    public float ScoreMovePoint;

    // スコアを格納する変数
    public int destroyScore;

    // ニャムコフラグ
    public bool nyamcoFlag;

    // 移動フラグ
    private bool moveScoreFlag;

    // Use this for initialization
    IEnumerator Start()
    {
        n1 = transform.GetChild(0).GetComponent<SpriteRenderer>();
        n2 = transform.GetChild(1).GetComponent<SpriteRenderer>();
        n3 = transform.GetChild(2).GetComponent<SpriteRenderer>();
        n4 = transform.GetChild(3).GetComponent<SpriteRenderer>();

        // Polls once per frame because destroyScore is a public field written from outside after
        // the object exists; a value of zero or less keeps the popup waiting, uncoloured and
        // still.
        while (true)
        {
            if (destroyScore > 0)
            {
                ChangeDestroyScoreSprite(destroyScore, nyamcoFlag);
                moveScoreFlag = true;
                break;
            }
            yield return null;
        }

        while (true)
        {
            // presentColor starts at Green, the enum default, and each pass applies the current
            // colour and then advances it, so the order repeats green, yellow, orange.
            switch (presentColor)
            {
                case Color.Green:
                    n1.material = Resources.Load<Material>("Material/G");
                    n2.material = Resources.Load<Material>("Material/G");
                    n3.material = Resources.Load<Material>("Material/G");
                    n4.material = Resources.Load<Material>("Material/G");
                    presentColor = Color.Yellow;
                    break;
                case Color.Yellow:
                    n1.material = Resources.Load<Material>("Material/yellow");
                    n2.material = Resources.Load<Material>("Material/yellow");
                    n3.material = Resources.Load<Material>("Material/yellow");
                    n4.material = Resources.Load<Material>("Material/yellow");
                    presentColor = Color.Orange;
                    break;
                case Color.Orange:
                    n1.material = Resources.Load<Material>("Material/Orange");
                    n2.material = Resources.Load<Material>("Material/Orange");
                    n3.material = Resources.Load<Material>("Material/Orange");
                    n4.material = Resources.Load<Material>("Material/Orange");
                    presentColor = Color.Green;
                    break;
            }
            // WaitForSeconds runs on scaled time, and the extra yield adds one more frame, so each
            // colour lasts at least 0.01 seconds plus a frame.
            yield return new WaitForSeconds(0.01f);
            yield return null;
        }
    }

    // 毎フレーム
    void Update()
    {
        // ScoreMovePoint is added once per frame; its sign picks which camera edge ends the popup,
        // and at zero neither check runs, so the popup is never destroyed here.
        if (moveScoreFlag)
        {
            Vector2 currentPosition = transform.position;
            currentPosition.x += ScoreMovePoint;
            transform.position = currentPosition;

            float cameraXPosition = Camera.main.transform.position.x;

            // Example: with the camera at x = 0 and ScoreMovePoint = -0.1, the popup is destroyed
            // on the first frame its x reaches -3.6 or less.
            if (ScoreMovePoint < 0)
            {
                if (currentPosition.x <= cameraXPosition - 3.6f)
                {
                    Destroy(gameObject);
                }
            } else if(ScoreMovePoint > 0)
            {
                if(currentPosition.x >= cameraXPosition + 3.6f)
                {
                    Destroy(gameObject);
                }
            }
        }
    }

    // destroyScoreによってスプライトを変更する.
    void ChangeDestroyScoreSprite(int score, bool nyamcoFlag)
    {
        // hundredのスプライト
        SpriteRenderer[] sRenderers = GetComponentsInChildren<SpriteRenderer>();
        // Integer division picks single digits: 1200 gives hundred = 2 and thousand = 1, and 300
        // gives hundred = 3 and thousand = 0; the tens and units are not read.
        int hundred = (score / 100) % 10;
        int thousand = (score / 1000) % 10;

		Sprite hundredSprite = Resources.Load<Sprite>("CapitalBase/capital" + hundred);

		Sprite thousandSprite = Resources.Load<Sprite>("CapitalBase/capital" + thousand);

		Sprite[] sprites = { thousandSprite, hundredSprite };

        // Index 0 of sRenderers takes the thousands digit and index 1 the hundreds; a zero
        // thousands digit hides renderer 0 instead of showing a leading zero.
        for(int i = 0;i < sprites.Length;i++)
        {
            if (thousand == 0 && i == 0)
            {
                sRenderers[i].enabled = false;
            } else
            {
                sRenderers[i].sprite = sprites[i];
            }
        }

        // The leftmost visible digit gets its vertical scale set to 1 and is raised by 0.05 in
        // world position.
        if (thousand == 0)
        {
            Vector2 localScale = sRenderers[1].transform.localScale;
            localScale.y = 1.0f;
            sRenderers[1].transform.localScale = localScale;
            Vector2 localPos = sRenderers[1].transform.position;
            localPos.y += 0.05f;
            sRenderers[1].transform.position = localPos;
        } else
        {
            Vector2 localScale = sRenderers[0].transform.localScale;
            localScale.y = 1.0f;
            sRenderers[0].transform.localScale = localScale;
            Vector2 localPos = sRenderers[0].transform.position;
            localPos.y += 0.05f;
            sRenderers[0].transform.position = localPos;
        }

        if (nyamcoFlag)
        {
            transform.FindChild("Bonus").gameObject.SetActive(true);
        }
    }
}
