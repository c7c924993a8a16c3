/*
 * Stores a single callback via SetEvent, replacing any earlier one, and runs it on click; with
 * none set, a click does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class QuitButton : MonoBehaviour
{
    private const string HomeScene = "Home";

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
