/*
 * Hides and disables its image and button in each frame that ScrollRectSnap.hIndex is 0. On click
 * it plays its sound and raises the static Transition event with -1.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeftButton : MonoBehaviour {

    private const string LeftButtonPath = "LRButton/";

    private const string BackOn = "BACK_on";
    private const string BackOff = "BACK_off";
    
    //自身の画像
    private Image myImage;

    //自身のButton
    private Button myButton;

    /// <summary>
    /// Static, so it is shared by every LeftButton instance and its subscribers.
    /// </summary>
    public static event System.Action<int> Transition;

    // Use this for initialization
    void Start () 
    {
        myImage = GetComponent<Image>();
        myButton = GetComponent<Button>();
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (ScrollRectSnap.hIndex == 0)
        {
            myImage.enabled = false;
            myButton.enabled = false;
        } else{
            myImage.enabled = true;
            myButton.enabled = true;
        }
	}

    /** 左ボタンを押す */
    public void OnClick()
    {
        // With no subscribers, a click plays no sound and raises nothing.
        if(LeftButton.Transition != null)
        {
            AudioSource audio = GetComponent<AudioSource>();
            AudioClip clip = audio.clip;
            audio.PlayOneShot(clip);

            Transition(-1);
        }
    }

}
