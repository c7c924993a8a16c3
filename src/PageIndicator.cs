/*
 * Marks the current page in a row of child images by swapping between the page_on and page_off
 * sprites. Start loads both sprites and the images into static fields and lights the image at
 * ScrollRectSnap.hIndex. ChangePageSprite then turns off the old index and lights the new one.
 * Before Start runs, it only records the index.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageIndicator : MonoBehaviour {

	private const string pageSpritePath = "Page/";
	private const string pageOnPath = "page_on";
	private const string pageOffPath = "page_off";

    private static Image[] pages;

    private static Sprite pageOn;
    private static Sprite pageOff;

    private static int nowIndex;

	// Use this for initialization
	void Start () {

        pageOn = Resources.Load<Sprite>(pageSpritePath + pageOnPath);
		pageOff = Resources.Load<Sprite>(pageSpritePath + pageOffPath);

		pages = GetComponentsInChildren<Image> ();

        nowIndex = ScrollRectSnap.hIndex;
        pages [nowIndex].sprite = pageOn;
	}

    /** ページインジケーターを更新 
     *  IndexChangedから呼ばれる */
    public static void ChangePageSprite(ref int newIndex)
    {
        if (pages != null){

            pages[nowIndex].sprite = pageOff;
    		pages[newIndex].sprite = pageOn;
        }
        nowIndex = newIndex;
    }
}
