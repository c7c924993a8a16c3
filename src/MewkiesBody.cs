/*
 * Routes trigger contacts on an enemy's body collider by layer. Awake maps layer indices to Layer
 * values in BodyLayerDic. OnTriggerEnter2D dispatches wall, outermost-wall, door, beam and Mappy
 * contacts, and OnTriggerStay2D repeats only beam hits. The handlers change the inherited
 * character's direction, state and physics layer. Awake must run before any trigger callback reads
 * BodyLayerDic.
 */
using UnityEngine;
using System.Collections.Generic;

public class MewkiesBody : Body
{
	LayerMask wall;

	LayerMask item;

	LayerMask mostWall;

	LayerMask beam;

	LayerMask door;

	LayerMask mappy;
	
	void Awake()
	{
		wall = LayerMask.NameToLayer("Wall");

		item = LayerMask.NameToLayer("Item");

		mostWall = LayerMask.NameToLayer("MostWall");

		beam = LayerMask.NameToLayer("Beam");

		door = LayerMask.NameToLayer("Door");

		mappy = LayerMask.NameToLayer("Mappy");

		BodyLayerDic = new Dictionary<LayerMask,Layer>() {

			{wall,Layer.Wall},

			{item,Layer.Item},

			{mostWall,Layer.MostWall},

			{beam, Layer.Beam},

			{door, Layer.Door},

			{mappy,Layer.Mappy}


			};

	}

	
	void OnTriggerEnter2D(Collider2D c)
	{

		// Unmapped layers are ignored; without this check the indexer below would throw
		// KeyNotFoundException.
		if(!BodyLayerDic.ContainsKey(c.gameObject.layer)){

			return;
		}
		
		switch(BodyLayerDic [c.gameObject.layer]) {

			case Layer.Wall:

			

			Wall w = c.transform.GetComponent<Wall>();

			WallCollisionEnter(w);

			break;

			// Items are mapped so the lookup succeeds, but they cause no reaction here.
			case Layer.Item:

			break;

		case Layer.MostWall:



			MostWallCollisionEnter ();


			break;


		case Layer.Door:



			DoorCollisionEnter(c.gameObject);

			break;


		case Layer.Beam:



			BeamCollisionEnter(c.gameObject);

			break;

		case Layer.Mappy:



			MappyCollisionEnter ();

			break;

		
		}

	}

	void OnTriggerStay2D(Collider2D c){
		
		// Only beam overlap is handled again on every physics step; BeamCollisionEnter keeps the
		// score from counting twice.
		if(!BodyLayerDic.ContainsKey(c.gameObject.layer)){
			
			return;
		}

		Layer l = BodyLayerDic[c.gameObject.layer];

		if(l == Layer.Beam){

			BeamCollisionEnter(c.gameObject);

		}

		


	}
	

	protected override void WallCollisionEnter(Wall wall) {

		// Walls are ignored mid-jump, so the character neither turns nor sets onWall.
		if(character.isJumping){

			return;
		}

		character.onWall = true;

		character.ReverseDirection();

	}

	protected override void MostWallCollisionEnter() {

		character.ChangeState(character.charaStateFactory.Updown);

		character.ChangeLayer(Character.Layer.Jump);

	}

	/// <summary>
	/// A PowerDoor turns the character back. A closed door opens whatever the direction. Only a
	/// character moving toward it (right into a leftDoor, left into a rightDoor) is put into Lying
	/// or NotLying, and NotLying first gets the door cell's x.
	/// </summary>
	void DoorCollisionEnter(GameObject obj){

		if(obj.CompareTag("PowerDoor")){
			
			character.ReverseDirection();
			
			return;
		}

		Door door = obj.GetComponent<Door>();

		if (door.presentState == Door.State.Open || door.presentState == Door.State.PowerOpen) {

			return;
		}

		Cell prevCell = obj.transform.parent.GetComponent<Cell>();

		if(door.CompareTag("leftDoor")){

			door.presentState = Door.State.Open;

			door.ChangeDoorSprite (door.presentState);
			
			if(character.RightDirection()){

				// 5 is the value MewkiesFoot.LowerFloorCollisionEnter stores; on that floor the
				// cell column decides, not floorTable.
				if(character.floorYPosition == 5){

					if(prevCell.X == 1){

						NoLyingState state = character.charaStateFactory.NotLying as NoLyingState;

						state.CellPosition = prevCell.transform.position.x;

						character.ChangeState(character.charaStateFactory.NotLying);

						character.ChangeLayer (Character.Layer.Jump);


					}else{

						character.ChangeState (character.charaStateFactory.Lying);

						character.ChangeLayer (Character.Layer.Lying);
					}
				}else{

					// Reads the floor one column left and one row up: a door cell at X=2, Y=1
					// checks floorTable[1,2]. If that floor IsBeing or IsFirstBeing, the character
					// lies down; otherwise it goes NotLying.
					if(prevCell.stage.floorTable[prevCell.X-1, prevCell.Y+1].IsBeing || prevCell.stage.floorTable[prevCell.X-1, prevCell.Y+1].IsFirstBeing ){
						
						character.ChangeState (character.charaStateFactory.Lying);
						
						character.ChangeLayer (Character.Layer.Lying);
						
					}else{
						
						NoLyingState state = character.charaStateFactory.NotLying as NoLyingState;

						state.CellPosition = prevCell.transform.position.x;
						
						character.ChangeState (character.charaStateFactory.NotLying);

						character.ChangeLayer (Character.Layer.Jump);
					}
				}
			}
		}else if(door.CompareTag("rightDoor")){

			door.presentState = Door.State.Open;

			door.ChangeDoorSprite (door.presentState);
			
			if(character.LeftDirection()){
				
				if(character.floorYPosition == 5){

					// Mirror of the leftDoor branch: column 3 replaces column 1, and floorTable is
					// read at X+1.
					if(prevCell.X == 3){

						NoLyingState state = character.charaStateFactory.NotLying as NoLyingState;

						state.CellPosition = prevCell.transform.position.x;
						
						character.ChangeState(character.charaStateFactory.NotLying);

						character.ChangeLayer (Character.Layer.Jump);
						
						
					}else{
						
						character.ChangeState (character.charaStateFactory.Lying);

						character.ChangeLayer (Character.Layer.Lying);
					}
				}else{
					
					if(prevCell.stage.floorTable[prevCell.X+1, prevCell.Y+1].IsBeing || prevCell.stage.floorTable[prevCell.X+1, prevCell.Y+1].IsFirstBeing ){
						
						character.ChangeState (character.charaStateFactory.Lying);
						
						character.ChangeLayer (Character.Layer.Lying);
						
					}else{
						
						NoLyingState state = character.charaStateFactory.NotLying as NoLyingState;

						state.CellPosition = prevCell.transform.position.x;
						
						character.ChangeState (character.charaStateFactory.NotLying);
						
						character.ChangeLayer (Character.Layer.Jump);
					}
				}
			}
		}
	}

	void BeamCollisionEnter(GameObject beamObject){

		character.GetComponent<Animator>().Stop();

		Beam beam = beamObject.GetComponent<Beam>();

		int direction;

		if(beam.LeftDirection()){

			direction = 1;

		}else{

			direction = -1;

		}

		Mewkies mewkies = character as Mewkies;

		// destroyObject remembers hit objects, so EnemyDestroyOnGamePlay runs only on first
		// contact even though OnTriggerStay2D calls this every step.
		if(!beam.destroyObject.Contains(character.gameObject)){

			beam.destroyObject.Add(character.gameObject);

			beam.gameController.EnemyDestroyOnGamePlay(mewkies.MyNumber);
			
			
		}

		character.ChangeLayer (Character.Layer.Damage);

		mewkies.beamHit.direction = direction;

		character.GetComponent<Rigidbody2D> ().isKinematic = true;

		character.presentState = mewkies.beamHit;


	}

	void MappyCollisionEnter(){
		
		// Clears the alive flag of the active controller: TutorialController in tutorial mode,
		// otherwise GameController.
		if(TutorialController.tutorialFlag){

			TutorialController.isAlive_ = false;
			
		}else{

			GameController.isAlive_ = false;
			
		}
	}

	void OnTriggerExit2D(Collider2D c){

		// Any trigger exit clears onWall, including exits from doors, beams or unmapped layers.
		character.onWall = false;

	}

}
