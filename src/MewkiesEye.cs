using UnityEngine;

/// <summary>
/// Forwards what the enemy sees to its root object by message, skipping floors.
/// </summary>
public class MewkiesEye : CharacterEye
{

	Mewkies mewkies;

	void Start(){

		mewkies = transform.parent.GetComponent<Mewkies>();

	}

	void OnTriggerEnter2D(Collider2D c) {

		bool isFloor =
			UnityDevelopUtility<Floor>.GetComponentNullCheck(c.gameObject);

		if (isFloor) {

			return;
		}		

		// callEnterMethod names the method on the enemy that receives the collider.
		mewkies.SendMessage(callEnterMethod,c);

	}
	
}
