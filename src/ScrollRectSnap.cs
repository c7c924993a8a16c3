/*
 * Scrolls a ScrollRect carousel one page at a time in response to the Transition events of
 * LeftButton and RightButton, which it subscribes to while enabled and leaves when disabled. The
 * page lives in the static hIndex, so it outlives this object, and Start scrolls back to it when
 * the object is built again.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// コレクション画面のカルーセル。LeftButton と RightButton の Transition で一ページずつ移動する。
/// </summary>
[RequireComponent(typeof(ScrollRect))]
public class ScrollRectSnap : MonoBehaviour
{
    // 最後のページの番号。
    private const int LastPage = 3;

    /// <summary>
    /// Page shown now, 0 to LastPage.
    /// </summary>
    public static int hIndex;

    private ScrollRect scrollRect;

    void Awake()
    {
        scrollRect = GetComponent<ScrollRect>();
    }

    void OnEnable()
    {
        LeftButton.Transition += IndexChanged;
        RightButton.Transition += IndexChanged;
    }

    void OnDisable()
    {
        LeftButton.Transition -= IndexChanged;
        RightButton.Transition -= IndexChanged;
    }

    void Start()
    {
        scrollRect.horizontalNormalizedPosition = (float)hIndex / LastPage;
    }

    /** ページを移動して、ページインジケーターを更新 */
    void IndexChanged(int step)
    {
        int newIndex = hIndex + step;
        // A step that would leave the range 0 to 3 is dropped with no change. Page 2, for example,
        // maps to a normalized position of 2/3, about 0.667.
        if (newIndex < 0 || newIndex > LastPage)
        {
            return;
        }
        hIndex = newIndex;
        scrollRect.horizontalNormalizedPosition = (float)hIndex / LastPage;
        PageIndicator.ChangePageSprite(ref hIndex);
    }
}
