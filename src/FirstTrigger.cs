/*
 * Records which characters have entered this trigger area as public flags that are never cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirstTrigger : MonoBehaviour {

    public bool firstMappy = false;
    public bool firstMewkies = false;
    public bool firstNyamco = false;

    int mewkiesCount = 0;

    void OnTriggerEnter2D(Collider2D c) {
        if (c.CompareTag("Mappy")) {
            firstMappy = true;
        }
        else if (c.CompareTag("Mewkies")) {
            // Mewkies count only on the second Mewkies-tagged entry, whether from two objects or
            // one entering twice.
            mewkiesCount++;
            if (mewkiesCount == 2) {
                firstMewkies = true;
            }
        }
        else if(c.CompareTag("Nyamco")) {
            firstNyamco = true;
        }
    }
}
