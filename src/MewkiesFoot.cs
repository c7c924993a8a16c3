/*
 * Handles the foot collider's physics contacts. Awake maps the Floor, LowerFloor and Trampoline
 * layers. OnCollisionEnter2D sends landings to FloorCollisionEnter or LowerFloorCollisionEnter and
 * trampolines to TrampolineCollisionEnter, and OnCollisionStay2D returns a character in UpDown to
 * Walk. Landings store the row in floorYPosition, which the body's door handling reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class MewkiesFoot : Foot
{
	
	LayerMask floor;
	
	LayerMask lowerFloor;

	LayerMask trampoline;
	
	int count;
	
	void Awake()
	{
		
		floor = LayerMask.NameToLayer("Floor");
		
		lowerFloor = LayerMask.NameToLayer("LowerFloor");

		trampoline = LayerMask.NameToLayer("Trampoline");
		
		FootLayerDic = new Dictionary<LayerMask, Layer>() {
			
			{floor,Layer.Floor},
			
			{lowerFloor,Layer.LowerFloor},

			{trampoline,Layer.Trampoline}
			
		};
		
	}
	
	//床判定


	// 衝突を検知した時に実行
	void OnCollisionEnter2D(Collision2D c) {

		if (!FootLayerDic.ContainsKey(c.gameObject.layer)) {
			
			return;
		}
		
		switch (FootLayerDic [c.gameObject.layer]) {
			
		case Layer.Floor:

			// Only floors whose origin is not above the foot count as landings.
			if (c.transform.position.y > transform.position.y) {

				return;
			}
			
			int yPosition = c.gameObject.GetComponent<Floor>().Y ;
			
			FloorCollisionEnter (yPosition);
			
			break;
			
		case Layer.LowerFloor:
			
			if (c.transform.position.y > transform.position.y) {

				return;
			}

			LowerFloorCollisionEnter ();
			
			break;

		case Layer.Trampoline:

			int LRflag = c.gameObject.GetComponent<Trampoline>().LRflag;

			TrampolineCollisionEnter(LRflag);

			break;

		}
		
	}

	void OnCollisionStay2D(Collision2D c) {
		
		if (!FootLayerDic.ContainsKey(c.gameObject.layer)) {
			
			return;
		}
		
		switch (FootLayerDic [c.gameObject.layer]) {

		case Layer.Floor:
			
			if (c.transform.position.y > transform.position.y) {
				
				return;
			}

			// The state is matched by name string; each step of contact reverts UpDown to Walk on
			// the Normal layer.
			if (character.presentState.GetStateName () == "UpDown") {

				character.ChangeState (character.charaStateFactory.Walk);

				character.ChangeLayer (Character.Layer.Normal);


			}





			break;
			
		case Layer.LowerFloor:


			if (c.transform.position.y > transform.position.y) {
				
				return;
			}



			if (character.presentState.GetStateName () == "UpDown") {
				
				character.ChangeState (character.charaStateFactory.Walk);
				
				character.ChangeLayer (Character.Layer.Normal);
				
				
			}






			break;
			
		
		}
		
	}


	void OnCollisionExit2D(Collision2D c){


		// Leaving any collider, trampolines included, clears onFloor.
		character.onFloor = false;
	}



	protected override void FloorCollisionEnter(int y){

		// A landing during a jump only ends the jump and enters Updown. floorYPosition and the
		// jump flags are set on the next landing, when isJumping is false.
		if(character.isJumping){

			character.isJumping = false;

			character.ChangeState(character.charaStateFactory.Updown);

			return;


		}
		
		character.floorYPosition = y;
		
		character.onFloor = true;
		
		character.isFirstJumpOff = true;
		
		character.isFirstJumpOn = true ;
		
		character.ChangeState(character.charaStateFactory.Walk);
		
		character.ChangeLayer(Character.Layer.Normal);

		
		character.JumpOnEnableDelegate(true);

	}

	protected override void LowerFloorCollisionEnter(){

		// 5 marks the lower floor; the body classes test for this value.
		character.floorYPosition = 5;
		
		character.onFloor = true;
		
		character.isFirstJumpOff = true;
		
		character.isFirstJumpOn = true;


		
		character.ChangeState(character.charaStateFactory.Walk);
		
		character.ChangeLayer(Character.Layer.Normal);

	}

	protected override void TrampolineCollisionEnter(int LRflag){

		character.isFirstJumpOff =true;
		
		// Sets the facing from which side Mappy is on. With Mewkies at x=4 and Mappy at x=2,
		// distance is 2, so scale.x becomes 1. Within 1 unit, Mappy's whole scale is copied.
		float mappyPosition, distance ;

		mappyPosition = Mewkies.mappy.transform.position.x;

		distance = character.transform.position.x - mappyPosition;

		Vector3 targetScale = Mewkies.mappy.transform.localScale;

		Vector3 mewkiesScale = character.transform.localScale;

		if(Mathf.Abs(distance) < 1.0f) {

			mewkiesScale = targetScale;

		}else if (distance > 0) {

			mewkiesScale.x = 1.0f;

		} else if(distance < 0) {

			mewkiesScale.x = -1.0f;

		}

		character.transform.localScale = mewkiesScale;

	}
	
}
