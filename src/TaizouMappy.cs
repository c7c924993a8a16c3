/*
 * Runs a three-state sequence for Taizou: walk left until x reaches 1, then slide two child
 * objects left, then settle in DD, which does nothing further. The first child is used as the tail
 * and the second as the tip, so the child order matters.
 */
using UnityEngine;

public class TaizouMappy : MonoBehaviour {

    public enum State {
        Walk,
        Throw,
        DD,
    }

    private const float ThrowMoriPosition = -1.15f;
    private const float ExtendMoriPosition = -0.35f;

    State presentState;
    GameObject tail;
    GameObject tip;
    SpriteRenderer tailRenderer;
    Animator animator;

    void Start () {

        tail = transform.GetChild(0).gameObject;
        tip = transform.GetChild(1).gameObject;
        tailRenderer = tail.GetComponent<SpriteRenderer>();

        presentState = State.Walk;
        animator = GetComponent<Animator>();
    }

    void FixedUpdate () {
        switch (presentState) {
            case State.Walk:
                Vector2 localPos = transform.position;
                localPos.x -= 0.06f;
                transform.position = localPos;

                if (localPos.x <= 1) {
                    presentState = State.Throw;
                    animator.SetTrigger("Throw");
                }
                break;

            case State.Throw:

                // Both children are activated on every Throw step and move left 0.056 per step
                // while Taizou itself stays put.
                tip.SetActive(true);
                tail.SetActive(true);

                Vector2 tipLocalPos = tip.transform.position;
                tipLocalPos.x -= 0.056f;
                tip.transform.position = tipLocalPos;

                Vector2 tailLocalPos = tail.transform.position;
                tailLocalPos.x -= 0.056f;
                tail.transform.position = tailLocalPos;

                float taizouXPosition = transform.position.x;
                // Offsets are relative to Taizou's x: stopped at x 1.0, the tail's renderer turns
                // on when the tip reaches 0.65, and DD begins at -0.15.
                if (tipLocalPos.x <= taizouXPosition + ExtendMoriPosition && !tailRenderer.enabled) {
                    print(tipLocalPos.x);
                    tailRenderer.enabled = true;
                }

                if (tipLocalPos.x <= taizouXPosition + ThrowMoriPosition) {
                    presentState = State.DD;
                    animator.SetTrigger("DD");
                }
                break;

            case State.DD:
                break;
        }

    }
}
