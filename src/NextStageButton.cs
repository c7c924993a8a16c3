using UnityEngine;

/// <summary>
/// Click handler that runs whatever callback was last set through SetEvent; with none set, clicking
/// does nothing.
/// </summary>
public class NextStageButton : MonoBehaviour
{
    private System.Action continueRes;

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
