using UnityEngine;

/// <summary>
/// Passes floor sightings to the parent Nyamco by message.
/// </summary>
public class NyamcoEye : CharacterEye
{


	Nyamco nyamco;



	void Start(){

		nyamco = transform.parent.GetComponent<Nyamco>();
	}

	void OnTriggerEnter2D(Collider2D c) {
		
		bool nullFlag =
			UnityDevelopUtility<Floor>.GetComponentNullCheck(c.gameObject);
		
		if (nullFlag) {
			
			return;
		}
		
		
		// The receiver is found by the name in callEnterMethod.
		nyamco.SendMessage(callEnterMethod,c);
		
	}
	
}
