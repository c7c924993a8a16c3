/*
 * Moves Mappy each physics step, falling straight down when fallFlag is set and otherwise walking
 * in its facing direction, until touching a balloon freezes both movement and animation.
 */
using UnityEngine;
using System;

public class MappyBreak : MonoBehaviour {

    public float moveSpeed = 0.04f;
    public float jumpSpeed = 0.04f;
    Animator animator;
    public bool stopped =  false;
    Func<bool> LeftDirection;
    Func<bool> RightDirection;
    public bool fallFlag = false;

    void Start () {

        // Facing comes from the sign of the x scale: positive faces left, negative faces right,
        // and zero moves neither way.
        LeftDirection = () => this.transform.localScale.x > 0;
        RightDirection = () => this.transform.localScale.x < 0;

        animator = GetComponent<Animator>();
        animator.SetTrigger("Walk");
        // Restores normal game time speed when this object starts.
        Time.timeScale = 1;
    }
	
	void FixedUpdate () {
        if(!stopped) {
            if (fallFlag) {
                Fall();
            }
            else {
                Walk();
            }
        }
    }

    void Fall() {
        Vector2 localPos = transform.position;
        localPos.y -= jumpSpeed;

        transform.position = localPos;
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

    void OnTriggerEnter2D(Collider2D c) {
        if(c.CompareTag("NyamcoBaloon")) {
            stopped = true;
            animator.Stop();
        }
    }
}
