/*
 * Forwards trigger contacts from the player's eye to the parent Mappy by SendMessage, skipping
 * colliders that fail the Floor null check.
 */
using UnityEngine;

public class MappyEye : CharacterEye {
  Mappy mappy;

  void Start () {
    mappy = transform.parent.GetComponent<Mappy>();
  }

  void OnTriggerEnter2D(Collider2D c) {
    bool nullFlag = UnityDevelopUtility<Floor>.GetComponentNullCheck(c.gameObject);
    if(nullFlag)
      return;
    mappy.SendMessage(callEnterMethod, c);
  }
}
