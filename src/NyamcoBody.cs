/*
 * Routes the Nyamco body collider's trigger contacts by layer, like the Mewkies body. Awake fills
 * BodyLayerDic, OnTriggerEnter2D dispatches wall, outermost-wall, door, beam and Mappy contacts,
 * and OnTriggerStay2D repeats beam hits. Wall, PowerDoor and row-5 door contacts here also flip
 * Nyamco.movingClockwise, and a door opens only when approached from its side.
 */
using UnityEngine;
using System.Collections.Generic;

public class NyamcoBody : Body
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

		door = LayerMask.NameToLayer ("Door");

		mappy = LayerMask.NameToLayer("Mappy");
		
		BodyLayerDic = new Dictionary<LayerMask,Layer>() {
			
			{wall,Layer.Wall},
			
			{item,Layer.Item},
			
			{mostWall,Layer.MostWall},

			{beam, Layer.Beam},

			{door , Layer.Door},

			{mappy,Layer.Mappy}
			
			
		};
		
	}
	
	
	void OnTriggerEnter2D(Collider2D c)
	{
		
		// Unmapped layers are skipped so the indexer below cannot throw.
		if(!BodyLayerDic.ContainsKey(c.gameObject.layer)){
			
			return;
		}
		
		// Item is mapped but has no case, so item contacts do nothing here; Nyamco handles items
		// in its own collision callback.
		switch(BodyLayerDic [c.gameObject.layer]) {
			
		case Layer.Wall:
			
			
			
			Wall w = c.transform.GetComponent<Wall>();
			
			WallCollisionEnter(w);
			
			break;

		case Layer.MostWall:
			
			MostWallCollisionEnter ();
			
			break;


		case Layer.Door:
			
			DoorCollisionEnter(c);
			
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
		
		if(!BodyLayerDic.ContainsKey(c.gameObject.layer)){
			
			return;
		}

		Layer l = BodyLayerDic[c.gameObject.layer];

		if(l == Layer.Beam){

			// Beam overlap is handled again every step; the destroyObject check keeps the score
			// single.
			BeamCollisionEnter(c.gameObject);

		}

	}

	protected override void WallCollisionEnter(Wall wall) {
				
		// Mid-jump walls are ignored entirely.
		if(character.isJumping){
			
			return;
		}
		
		character.onWall = true;
		
		character.ReverseDirection();

		// A wall without a Wall component only reverses direction.
		if (wall == null) {
			return;
		}

		Nyamco nyamco = character as Nyamco;

		// Only walls whose Y is 4 flip movingClockwise.
		if(wall.Y == 4){

			nyamco.movingClockwise = !nyamco.movingClockwise;
			
		}

	}





	protected override void MostWallCollisionEnter() {
				
		character.ChangeState(character.charaStateFactory.Updown);
		
		character.ChangeLayer(Character.Layer.Jump);
		
	}

	void DoorCollisionEnter(Collider2D c){
		
		Nyamco nyamco = character as Nyamco;
		
		// A PowerDoor turns Nyamco back and flips movingClockwise, whatever its state.
		if(c.gameObject.CompareTag("PowerDoor")){
			
			character.ReverseDirection();

			nyamco.movingClockwise = !nyamco.movingClockwise;
			
			return;
		}
		
		Door door = c.gameObject.GetComponent<Door>();
		
		if (door.presentState == Door.State.Open || door.presentState == Door.State.PowerOpen) {
			
			return;
		}
		
		Cell prevCell = c.transform.parent.GetComponent<Cell>();
		
		// The door opens only for Nyamco moving toward it: right into a leftDoor or left into a
		// rightDoor. Moving away leaves it closed, unlike the Mewkies body, which opens it either
		// way.
		if(character.RightDirection() && door.CompareTag("leftDoor")){
			
			door.presentState = Door.State.Open;
			
			door.ChangeDoorSprite (door.presentState);

			// On floor row 5 the cell column decides: column 1 gives NotLying and other columns
			// give Lying. movingClockwise flips in both outcomes.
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

				nyamco.movingClockwise = !nyamco.movingClockwise;



			}else{
				
				// Above row 5 it reads the floor one column left and one row up, e.g.
				// floorTable[1,2] for a cell at X=2, Y=1. A floor with IsBeing or IsFirstBeing set
				// gives Lying; otherwise NotLying at the cell's x.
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
		}else if(character.LeftDirection() && door.CompareTag("rightDoor")){
			
			door.presentState = Door.State.Open;
			
			door.ChangeDoorSprite (door.presentState);

			if(character.floorYPosition == 5){
				
				// Mirror of the leftDoor case: column 3 replaces column 1, and floorTable is read
				// at X+1.
				if(prevCell.X == 3){
					
					NoLyingState state = character.charaStateFactory.NotLying as NoLyingState;
					
					state.CellPosition = prevCell.transform.position.x;
					
					character.ChangeState(character.charaStateFactory.NotLying);
					
					character.ChangeLayer (Character.Layer.Jump);
					
					
				}else{
					
					character.ChangeState (character.charaStateFactory.Lying);
					
					character.ChangeLayer (Character.Layer.Lying);

					
				}

				nyamco.movingClockwise = !nyamco.movingClockwise;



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
	
	void BeamCollisionEnter(GameObject beamObject){
		
		character.GetComponent<Animator>().Stop();
		
		Beam beam = beamObject.GetComponent<Beam>();
		
		int direction;
		
		if(beam.LeftDirection()){
			
			direction = 1;
			
		}else{
			
			direction = -1;
			
		}
		
		Nyamco nyamco = character as Nyamco;
		
		// On the first hit per beam only, sets nyamcoFlag, records Nyamco in destroyObject and
		// scores it. Every hit sets the Damage layer, knock direction and beamHit state.
		if(!beam.destroyObject.Contains(character.gameObject)){

			beam.nyamcoFlag = true;

			beam.destroyObject.Add(character.gameObject);

			beam.gameController.EnemyDestroyOnGamePlay(nyamco.MyNumber);
			
			
		}
		
		character.ChangeLayer (Character.Layer.Damage);
		
		nyamco.beamHit.direction = direction;
		
		character.GetComponent<Rigidbody2D> ().isKinematic = true;
		
		character.presentState = nyamco.beamHit;
		
		
	}

	void MappyCollisionEnter(){

		// Mappy contact always clears GameController's alive flag, tutorial or not.
		GameController.isAlive_ = false;

	}

	void OnTriggerExit2D(Collider2D c){
		

		// Any trigger exit clears onWall.
		character.onWall = false;
		
	}




}
