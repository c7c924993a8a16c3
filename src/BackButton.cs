/*
 * Stores one callback through SetEvent, replacing any earlier one, and runs it on OnClick.
 */
using System;
using UnityEngine;

public class BackButton : MonoBehaviour
{
    private Action clickAction = null;

    public void SetEvent(Action action)
    {
        clickAction = action;
    }

    public void OnClick()
    {
        if (clickAction != null) clickAction();
    }
}
