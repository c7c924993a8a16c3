/*
 * Next-page button that hides itself and ignores clicks while the snap index is 3. Otherwise a
 * click raises Transition with 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class RightButton : MonoBehaviour
{

    private const string RightButtonPath = "LRButton/";
    private const string NextOn = "NEXT_on";
    private const string NextOff = "NEXT_off";

    private Image myImage;
    private Button myButton;

    public static event System.Action<int> Transition;
    
    void Start()
    {

        myImage = GetComponent<Image>();
        myButton = GetComponent<Button>();
    }

    void Update()
    {
        // Checked every frame, so the button reappears as soon as the index leaves 3.
        if (ScrollRectSnap.hIndex == 3)
        {
            myImage.enabled = false;
            myButton.enabled = false;
        }
        else
        {
            myImage.enabled = true;
            myButton.enabled = true;
        }
    }

    public void OnClick()
    {
        // With no subscriber, the click plays no sound either.
        if (Transition != null)
        {
            var clip = GetComponent<AudioSource>().clip;
            GetComponent<AudioSource>().PlayOneShot(clip);
            Transition(1);
        }
    }
}
