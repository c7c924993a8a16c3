/*
 * Starts the walk animation and drifts the object right by 0.055 units every physics step, without
 * stopping.
 */
using UnityEngine;

public class GosenzoBreak : MonoBehaviour {

    void Start () {
        Animator animator = GetComponent<Animator>();
        animator.SetTrigger("Walk");
    }

    void FixedUpdate () {
        Vector2 localPos = transform.position;
        localPos.x += 0.055f;

        transform.position = localPos;
    }
}
