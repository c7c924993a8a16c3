/*
 * Walks a kid sprite left or right by its facing at 0.04 units per physics step, playing a happy
 * or lucky walk animation chosen by happyFlag.
 */
using UnityEngine;
using System;

public class MappyKids : MonoBehaviour {


    private const float moveSpeed = 0.04f;
    public bool happyFlag;
    Func<bool> LeftDirection;
    Func<bool> RightDirection;

    // Use this for initialization
    void Start () {
        LeftDirection = () => this.transform.localScale.x > 0;
        RightDirection = () => this.transform.localScale.x < 0;

        Animator animator = GetComponent<Animator>();
        if (happyFlag) {
            animator.SetTrigger("HappyWalk");
        } else {
            animator.SetTrigger("LuckyWalk");
        }
    }
	
	void FixedUpdate () {
        Vector2 localPos = transform.position;
        if (LeftDirection()) {
            localPos.x -= moveSpeed;
        } else if (RightDirection()) {
            localPos.x += moveSpeed;
        }
        transform.position = localPos;

        // Only left-facing kids are removed, once they pass x -3.6; right-facing ones keep
        // walking.
        if (LeftDirection()&&localPos.x <= -3.6f) {
            Destroy(this.gameObject);
        }
            
    }
}
