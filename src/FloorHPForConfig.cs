/*
 * Shrinks the x scale from 1 toward 0 over Tap.WaitTime, adding a fixed 0.02 per frame rather than
 * elapsed time, and snaps back to 1 once it would go negative. With WaitTime 1 it wraps after
 * about 51 frames.
 */
using UnityEngine;

public class FloorHPForConfig : MonoBehaviour {

    private float timer;

	// Use this for initialization
	void Start () 
    {
        timer = 0;
	}
	

	// Update is called once per frame
	void Update () 
    {
        Vector2 localScale = transform.localScale;

        timer += 0.02f;

        localScale.x = (Tap.WaitTime - timer) / Tap.WaitTime;
        if (localScale.x < 0.0f)
        {
            localScale.x = 1.0f;
            timer = 0;
            transform.localScale = localScale;
        }
        else
        {
            transform.localScale = localScale;
        }
        
        
	}
}
