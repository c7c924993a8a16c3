/*
 * Holds one callback set through SetEvent, each call replacing the previous one, and runs it on
 * click when set.
 */
using UnityEngine;
using UnityEngine.UI;


public class PopupScript : MonoBehaviour
{
    private System.Action clickAction;

    public AudioClip center;
    public AudioClip ok;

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
