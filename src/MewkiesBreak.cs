/*
 * Walks a Mewkies sprite in the direction its x scale faces, 0.03 units per physics step, while
 * stopped is false; nothing in this class sets stopped, and a zero x scale leaves it in place.
 */
using System;
using UnityEngine;

public class MewkiesBreak : MonoBehaviour {

    public float moveSpeed = 0.03f;
    Func<bool> LeftDirection;
    Func<bool> RightDirection;
    public bool stopped = false;
    Animator animator;

    void Start() {

        LeftDirection = () => this.transform.localScale.x > 0;
        RightDirection = () => this.transform.localScale.x < 0;

        animator = GetComponent<Animator>();
        animator.SetTrigger("Walk");
    }

    void FixedUpdate() {
        if (!stopped)
            Walk();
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
    }
}
