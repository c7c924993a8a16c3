/*
 * Drives Nyamco through walking, hiding behind a balloon, jumping and a puffed-up state, all
 * chosen in FixedUpdate from public flags that other scripts such as NyamcoBaloon set. While
 * stopped, the animator is disabled so the pose freezes, and it is re-enabled on the next step
 * after stopped is cleared.
 */
using System;
using UnityEngine;

public class NyamcoBreak : MonoBehaviour {

    public float moveSpeed = 0.04f;
    public float jumpSpeed = 0.04f;
    public bool stopped = false;
    Animator animator;
    public bool dokkiri = false;
    Func<bool> LeftDirection;
    Func<bool> RightDirection;
    float jumpTargetPosition = 6f;
    public bool jumpFlag = false;
    float baloonPosition;
    bool hitBaloon = false;
    public bool pukupuku = false;

    void Start() {

        LeftDirection = () => this.transform.localScale.x > 0;
        RightDirection = () => this.transform.localScale.x < 0;

        animator = GetComponent<Animator>();
        animator.SetTrigger("Walk");
    }

    void FixedUpdate() {
        if (!stopped) {
            if (!animator.enabled) {
                animator.enabled = true;
            }

            // The PukuPuku state takes priority and moves nothing here.
            if (pukupuku) {
            }
            else if (jumpFlag) {
                Jump();
            }
            else {
                Walk();
            }
        }
        
        else {
            animator.enabled = false;
        }
    }

    void Jump() {
        Vector2 localPos = transform.position;
        localPos.y += jumpSpeed;

        transform.position = localPos;

        // Crossing y 6 only flags dokkiri; the climb continues every step while jumpFlag stays
        // set.
        if (transform.position.y > jumpTargetPosition) {
            dokkiri = true;
        } 

    }

    void Walk() {
        Vector3 localPos = transform.position;
        if (RightDirection()) {
            localPos.x += moveSpeed;
        }
        else if (LeftDirection()) {
            localPos.x -= moveSpeed;
        }

        transform.position = localPos;

        // The stop point is the balloon's x minus 0.3 at contact: a balloon at x 1.0 stops Nyamco
        // once it reaches 0.7, then it is placed at x 0 and hides.
        if (hitBaloon) {
            if (transform.position.x <= baloonPosition) {
                localPos.x = 0;
                transform.position = localPos;
                stopped = true;
                animator.SetTrigger("Hide");
            }
        }
    }

    void OnTriggerEnter2D(Collider2D c) {
        if (c.CompareTag("NyamcoBaloon")) {
            baloonPosition = c.transform.position.x - 0.3f;
            hitBaloon = true;
        }else if (c.CompareTag("Taizou")) {
            pukupuku = true;
            stopped = false;
            Vector2 localPos = transform.position;
            localPos.y += 0.15f;
            transform.position = localPos;
            animator.SetTrigger("PukuPuku");
        }
    }
}
