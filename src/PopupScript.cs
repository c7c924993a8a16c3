using UnityEngine;
using UnityEngine.UI;


public class PopupScript : MonoBehaviour
{
    /// <summary>
    /// Callback set through SetEvent and run on click; a null callback makes the click do nothing.
    /// </summary>
    private System.Action continueRes;

    public AudioClip center;
    public AudioClip ok;

    public void SetEvent(System.Action pos)
    {
        continueRes = pos;
    }
    public void OnClick()
    {
        if (continueRes != null)
        {
            continueRes();
        }
    }
}
