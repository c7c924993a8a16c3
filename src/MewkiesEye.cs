using UnityEngine;

/// <summary>
/// Forwards the floors the enemy sees to its root object by message.
/// </summary>
public class MewkiesEye : CharacterEye
{

	Mewkies mewkies;

	void Start(){

		mewkies = transform.parent.GetComponent<Mewkies>();

	}

	void OnTriggerEnter2D(Collider2D c) {

		bool nullFlag =
			UnityDevelopUtility<Floor>.GetComponentNullCheck(c.gameObject);

		if (nullFlag) {

			return;
		}		

		// callEnterMethod names the method on the enemy that receives the collider.
		mewkies.SendMessage(callEnterMethod,c);

	}
	
}
