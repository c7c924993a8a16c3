/*
 * Draws stored lives as heart sprites on the child Image components. Start fills the first images
 * up to the life count, clamped to LifeManage's range. Update redraws them once other code sets
 * recoveryLife.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowLifeForDebug : MonoBehaviour {

    private const string LifeSpritePath = "LifeOnOffSprite/";

    public static bool recoveryLife;

    void Start () {

        var life = PreviewLabs.PlayerPrefs.GetInt("Life", 0);

        // Clamping keeps the count in range; for example, a missing key reads 0 and is raised to
        // LifeMin if LifeMin is higher.
        if (life < LifeManage.LifeMin)
        {

            life = LifeManage.LifeMin;
        }
        else if (life > LifeManage.LifeMax)
        {

            life = LifeManage.LifeMax;
        }

        var image = GetComponentsInChildren<Image>();
        for (int i = 0; i < image.Length; i++)
        {
            if (i < life)
            {
                image[i].sprite = Resources.Load<Sprite>(LifeSpritePath + "Heart");
            }
            else
            {
                image[i].sprite = Resources.Load<Sprite>(LifeSpritePath + "emptyHeart");
            }
        }
    }

    void Update()
    {
        // One-shot flag: after the first LifeMax images are filled it is cleared, so each request
        // triggers a single redraw.
        if(recoveryLife)
        {
            var image = GetComponentsInChildren<Image>();
            for (int i = 0; i < image.Length; i++)
            {
                if (i < LifeManage.LifeMax)
                {
                    image[i].sprite = Resources.Load<Sprite>(LifeSpritePath + "Heart");
                }
                else
                {
                    image[i].sprite = Resources.Load<Sprite>(LifeSpritePath + "emptyHeart");
                }
            }

            recoveryLife = false;
        }
    }
}
