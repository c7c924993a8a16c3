using UnityEngine;
using UnityEngine.SceneManagement;

public class QuitButton : MonoBehaviour
{
    private const string HomeScene = "Home";

    private System.Action continueRes;

    public void SetEvent(System.Action pos)
    {
        continueRes = pos;
    }
    /// <summary>
    /// Runs the callback from SetEvent, if any; this method itself never loads a scene.
    /// </summary>
    public void OnClick()
    {
        if (continueRes != null)
        {
            continueRes();
        }
    }
}
