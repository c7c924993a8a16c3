/*
 * Drives the Nyamco enemy as a state machine. Start finds Mappy and the body and foot children,
 * builds a StateFactory and beamHit, and picks Updown in tutorial mode or Start otherwise;
 * FixedUpdate then runs the current state's Move each physics step. ChangeState swaps the state
 * object, and ChangeLayer sets the root, body and foot layers together. Touching an Item hides
 * Nyamco at it and records prevHitItem, which the found and hide-finish paths later release.
 */
using UnityEngine;
using System.Collections;

public class Nyamco : Character
{

	private static string Normal_Layer = "Nyamco_Normal";

	private static string Jump_Layer = "Enemy_Jump";

	private static string Damage_Layer = "Enemy_Damage";

	private static string Lying_Layer = "Enemy_Lying";

	private static string Hide_Layer = "Nyamco_Hide";

	private static string HideFinish_Layer = "HideFinish";

	private static string Found_Layer = "Nyamco_Found";

	/// <summary>
	/// Static and shared by all instances; each Start adds one, and nothing here resets it.
	/// </summary>
	public static int  nyamcoCountForScore;

	public bool movingClockwise = true;

	public bool isBeingNyamco = false;

	/// <summary>
	/// The last item hidden in; repeat contacts with it are ignored until HideFinish clears it.
	/// </summary>
	public Item prevHitItem;

	internal BeamHitState beamHit;

	Mappy mappy;

	string myNumber;
	public string MyNumber{

		get{

			return myNumber;
		}

		set{

			myNumber = value;
		}
	}
	
	protected override void Awake ()
	{
		base.Awake();
	}
	
	// Use this for initialization
	void Start ()
	{
		nyamcoCountForScore++;

		GameObject mappyObj = GameObject.FindWithTag("Mappy");

		// Without an object tagged Mappy, mappy stays null.
		if(mappyObj != null){
		
			mappy = mappyObj.GetComponent<Mappy>();
		
		}

		// Children named body and foot are required; ChangeLayer writes their layers.
		myBody = transform.FindChild("body").gameObject;
		myFoot = transform.FindChild("foot").gameObject;


		
		charaStateFactory = new StateFactory();

		beamHit = new BeamHitState();

		isJumping = false;

		if(TutorialController.tutorialFlag){
			presentState = charaStateFactory.Updown;
			ChangeLayer(Layer.Jump);
		}else{

			presentState = charaStateFactory.Start;
			ChangeLayer(Layer.Jump);

		}
		
	}


	void FixedUpdate(){

		Move(presentState);

	}
	
	
	void Move(State state){
		
		//状態処理の実行
		state.Move(this);
		
		
	}




	//メソッド
	
	
	
	public override void ChangeLayer(Layer presentLayer){

		// Normal and Jump leave the foot on Foot_Layer; every other mode puts body and foot on the
		// root's layer. Layer values without a case change nothing.
		switch(presentLayer){
			
			//通常状態
		case Layer.Normal:
			
			
			gameObject.layer = LayerMask.NameToLayer(Normal_Layer);
			
			myBody.layer = LayerMask.NameToLayer(Body_Layer);
			
			myFoot.layer = LayerMask.NameToLayer(Foot_Layer);
			
			break;
			
			//ジャンプ状態
		case Layer.Jump:
			
			gameObject.layer = LayerMask.NameToLayer(Jump_Layer);
			
			myBody.layer = LayerMask.NameToLayer(Jump_Layer);
			
			myFoot.layer = LayerMask.NameToLayer(Foot_Layer);
			
			break;

		case Layer.Damage:
			
			gameObject.layer = LayerMask.NameToLayer(Damage_Layer);
			
			myBody.layer = LayerMask.NameToLayer(Damage_Layer);
			
			myFoot.layer = LayerMask.NameToLayer(Damage_Layer);
			
			break;
			
			//横たわり状態
		case Layer.Lying:
			
			
			gameObject.layer = LayerMask.NameToLayer(Lying_Layer);
			
			
			myBody.layer = LayerMask.NameToLayer(Lying_Layer);
			
			myFoot.layer = LayerMask.NameToLayer(Lying_Layer);
			
			break;

		case Layer.Hide:
			
			
			gameObject.layer = LayerMask.NameToLayer(Hide_Layer);
			
			
			myBody.layer = LayerMask.NameToLayer(Hide_Layer);
			
			myFoot.layer = LayerMask.NameToLayer(Hide_Layer);
			
			break;

		case Layer.HideFinish:
			
			
			gameObject.layer = LayerMask.NameToLayer(HideFinish_Layer);
			
			
			myBody.layer = LayerMask.NameToLayer(HideFinish_Layer);
			
			myFoot.layer = LayerMask.NameToLayer(HideFinish_Layer);
			
			break;

		case Layer.Found:
			
			
			gameObject.layer = LayerMask.NameToLayer(Found_Layer);
			
			
			myBody.layer = LayerMask.NameToLayer(Found_Layer);
			
			myFoot.layer = LayerMask.NameToLayer(Found_Layer);
			
			break;
			
			
		}
		
	}
	
	
	//形態を変化させる
	public override void ChangeState(State state){
		
		// Compares by name, so re-entering the current state does nothing; otherwise
		// InitAnimationFlag receives the outgoing state before the swap.
		if(presentState.GetStateName() != state.GetStateName()) {

			charaStateFactory.InitAnimationFlag(presentState);
			
			presentState = state;
			
		}

	}

	
	void CheckFloor(GameObject cObject){
		
		bool nullFlag =
			UnityDevelopUtility<Floor>.GetComponentNullCheck(cObject);
		
		// Jump-on setup only happens when the seen object is a floor.
		if (nullFlag) {
			
			return;
		}

		float dy, targetY;

		// JumpOn is configured for any floor seen, but entered only for a row-0 floor under a
		// rootFloorLeft or rootFloorRight parent.
		dy = 0.075f;

		targetY = 0.5f;

		charaStateFactory.SetJumpOn(dy, targetY);

		Floor floor = cObject.GetComponent<Floor>();

		if(floor.Y == 0){

			if(cObject.transform.parent.CompareTag("rootFloorLeft") ||
				cObject.transform.parent.CompareTag("rootFloorRight")){

				ChangeState(charaStateFactory.JumpOn);

				ChangeLayer(Layer.Jump);

			}

		}

	}

	void RedirectedEyeAndFloorCollisionEnter(Collider2D c){
		
		// Floors seen only matter while jumping.
		if (isJumping) {

			CheckFloor(c.gameObject);
		
		}
		
	}
	
	void RedirectedFloorCollisionEnter(int y){

	}
	
	void RedirectedFloorCollisionStay(){
	}
	
	void RedirectedFloorCollisionExit(){
		

		
	}
	
	void RedirectedWallCollisionEnter(){


	}
	
	void RedirectedLowerFloorCollisionEnter(){

	}
	
	void RedirectedMostWallCollisionEnter(){


	}
	
	void RedirectedTrampolineTriggerEnter(int LRflag){

	}
	
	void RedirectedDoorCollisionEnter(){

	}
	
	void RedirectedBeamCollisionEnter(int beamDirection){

	}

	void RedirectedItemCollisionEnter(Item item){

	}
	
	void RedirectedFoundNyamco(Vector3 itemPosition){

		// Snaps onto the item position and enters Found.
		transform.position = itemPosition;
		
		wasFound = true;
		
		ChangeState(charaStateFactory.Found);
		
		ChangeLayer(Layer.Found);
		
	}

	
	void LyingAnimation(){

		// Moves one unit against the facing: left-facing shifts x by +1, right-facing by -1.
		Vector2 changePosition = transform.position;

		if(LeftDirection()){

			changePosition.x += 1.0f;

		}else if(RightDirection()){

			changePosition.x += -1.0f;

		}

		transform.position = changePosition;

	}

	void LyingFinish(){

		ReverseDirection();

		ChangeState(charaStateFactory.Walk);
		
		ChangeLayer(Layer.Normal);

		isLying = true;

	}

	void NotFoundCallBack(){

		if (prevHitItem != null) {

			prevHitItem.isBeingNyamco = false;
						
					}



	}

	IEnumerator HideFinish(){

		ChangeState(charaStateFactory.Walk);

		ChangeLayer(Layer.Normal);

		// Waits one second of unscaled time. If Nyamco has not re-entered Hide by then,
		// prevHitItem is cleared so the same item can hide it again.
		yield return StartCoroutine(TimeUtils.WaitForSecondsIgnoreTimeScale(1.0f));

		if(presentState.GetStateName () != "Hide"){

			prevHitItem = null;

		}

	}

	void FoundFinish(){

		// Removes the first object tagged nyamco1000, clears the item's isBeingNyamco and resumes
		// walking.
		GameObject obj = GameObject.FindWithTag("nyamco1000");

		Destroy(obj);

		if (prevHitItem != null) {

			prevHitItem.isBeingNyamco = false;

		}

		ChangeState(charaStateFactory.Walk);
		
		ChangeLayer(Layer.Normal);
	}



	void OnCollisionEnter2D(Collision2D c){

		if (c.gameObject.layer == LayerMask.NameToLayer ("Item")) {

			Item item = c.gameObject.GetComponent<Item>();

			ItemCollisionEnter(item);


		}

		if(c.gameObject.CompareTag ("Mappy")){

			// Unlike the Mewkies body, Mappy contact here ends the game through GameController
			// even in tutorial mode.
			GameController.isAlive_ = false;
		}

	}



	void OnCollisionStay2D(Collision2D c){

		// Stay repeats the item check; the prevHitItem guard makes it a no-op while touching the
		// same item.
		if (c.gameObject.layer == LayerMask.NameToLayer ("Item")) {
			
			Item item = c.gameObject.GetComponent<Item>();
			
			ItemCollisionEnter(item);
			
			
		}

	}

	void ItemCollisionEnter(Item item){

		if(prevHitItem == item){
			
			return;
			
		}
		
		// Hides at the item: snaps to it, marks both Nyamco and item, enters Hide on the Hide
		// layer and calls JumpOnEnableDelegate(true).
		prevHitItem = item;

		transform.position = item.transform.position;
		
		isHide = true;
		
		item.isBeingNyamco = true;

		item.nyamco = this;
		
		ChangeState(charaStateFactory.Hide);
		
		ChangeLayer(Layer.Hide);

		JumpOnEnableDelegate(true);



	}



}
