/*
 * Works like FirstTrigger with its own flags: Mappy and Nyamco set theirs on first entry, and
 * secondMewkies is set on the second Mewkies-tagged entry into this trigger.
 */
using UnityEngine;

public class SecondTrigger : MonoBehaviour {

    public bool secondMappy = false;
    public bool secondMewkies = false;
    public bool secondNyamco = false;

    int mewkiesCount = 0;

    void OnTriggerEnter2D(Collider2D c) {
        if (c.CompareTag("Mappy")) {
            secondMappy = true;
        }
        else if (c.CompareTag("Mewkies")) {
            mewkiesCount++;
            if (mewkiesCount == 2) {
                secondMewkies = true;
            }
        }
        else if (c.CompareTag("Nyamco")) {
            secondNyamco = true;
        }
    }
}
