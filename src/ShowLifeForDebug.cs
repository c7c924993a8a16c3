using UnityEngine;
using UnityEngine.UI;

public class ShowLifeForDebug : MonoBehaviour {

    private const string LifeSpritePath = "LifeOnOffSprite/";

    public static bool recoveryLife;

    void Start () {

        // Stored lives are clamped to 0..5 to fit the five heart images; e.g. 7 shows five hearts
        // and -1 shows none.
        var life = PreviewLabs.PlayerPrefs.GetInt("Life", 0);

        if (life < 0)
        {

            life = 0;
        }
        else if (life > 5)
        {

            life = 5;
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

    /// <summary>
    /// recoveryLife is a one-shot signal: it fills the first five hearts and then clears itself.
    /// </summary>
    void Update()
    {
        if(recoveryLife)
        {
            var image = GetComponentsInChildren<Image>();
            for (int i = 0; i < image.Length; i++)
            {
                if (i < 5)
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
