/*
 * Stores one callback through SetEvent, each call replacing the last, and invokes it on click if
 * one is set.
 */
using UnityEngine;

public class NextStageButton : MonoBehaviour
{
    private System.Action clickAction;

    public void SetEvent(System.Action action)
    {
        clickAction = action;
    }
    public void OnClick()
    {
        if (clickAction != null)
        {
            clickAction();
        }
    }
}
