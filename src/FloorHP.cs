using UnityEngine;

public class FloorHP : MonoBehaviour
{
    private float timer;
    // Use this for initialization
    void Start()
    {
        timer = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 localScale = transform.localScale;
        timer += Time.deltaTime;
        // Width shrinks from 1 to 0 over Tap.WaitTime; e.g. with a wait of 2 s it is 0.5 after 1
        // s, and the bar is destroyed at or below 0.
        localScale.x = (Tap.WaitTime - timer) / Tap.WaitTime;
        transform.localScale = localScale;
        if (localScale.x <= 0.0f)
        {
            Destroy(gameObject);
        }
    }
}
