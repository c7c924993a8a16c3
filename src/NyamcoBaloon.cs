/*
 * Floats a balloon upward until it meets Nyamco, then keeps rising only to Nyamco's height at
 * contact and holds there. When Mappy touches it after that, it sets Nyamco jumping with the
 * UpDown animation and removes itself.
 */
using UnityEngine;

public class NyamcoBaloon : MonoBehaviour {

    bool hitNyamco = false;
    float targetYPosition;
    NyamcoBreak nyamco;

    void FixedUpdate() {
        if (!hitNyamco) {
            Vector2 localPos = transform.position;
            localPos.y += 0.04f;
            transform.position = localPos;
        }
        else {
            // Rising 0.04 per step can overshoot the target, so the next step snaps y back to
            // exactly targetYPosition.
            if (targetYPosition > transform.position.y) {
                Vector2 localPos = transform.position;
                localPos.y += 0.04f;
                transform.position = localPos;
            }
            else {
                Vector2 localPos = transform.position;
                localPos.y = targetYPosition;
                transform.position = localPos;
            }


        }
    }

    void OnTriggerEnter2D(Collider2D c) {
        if (c.CompareTag("Nyamco")) {
            nyamco = c.GetComponent<NyamcoBreak>();
            targetYPosition = c.transform.position.y;
            hitNyamco = true;
        }

        if (c.CompareTag("Mappy") && hitNyamco) {
            Animator anim = nyamco.GetComponent<Animator>();
            anim.SetTrigger("UpDown");
            nyamco.jumpFlag = true;
            nyamco.stopped = false;
            Destroy(gameObject);
        }
    }
}
