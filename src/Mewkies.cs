/*
 * Drives an enemy character with the same state-object loop as the player: FixedUpdate runs the
 * current State's Move, and ChangeState and ChangeLayer swap behaviour and collision layers. Here
 * ChangeLayer adds Damage and Lying layers that also move the foot. Start counts each enemy in a
 * static total and begins in Updown during the tutorial or in Start otherwise, on the Jump layer
 * in both cases. Touching an object tagged Mappy sets GameController.isAlive_ to false.
 */
using UnityEngine;

// ミューキーズとマッピーの衝突処理等をやる

public class Mewkies : Character {
  const string Normal_Layer = "Mewkies_Normal";
  const string Jump_Layer   = "Enemy_Jump";
  const string Damage_Layer = "Enemy_Damage";
  const string Lying_Layer  = "Enemy_Lying";

  /// <summary>
  /// Incremented once per enemy Start and not decremented in this class.
  /// </summary>
  public static int mewkiesCountForScore;

  string myNumber;
  internal BeamHitState beamHit;

  /// <summary>
  /// Set by Mappy.Start.
  /// </summary>
  public static Mappy mappy;
  public string MyNumber {
    get { return myNumber; }
    set { myNumber = value; }
  }

  protected override void Awake() {
    base.Awake();
  }

  void Start() {
    mewkiesCountForScore++;
    myBody        = transform.FindChild("body").gameObject;
    myFoot        = transform.FindChild("foot").gameObject;
    charaStateFactory = new StateFactory();
    beamHit       = new BeamHitState();
    isJumping     = false;
    if(TutorialController.tutorialFlag) {
      presentState  = charaStateFactory.Updown;
      ChangeLayer(Layer.Jump);  // 飛んでることにしとこ
    } else {
      presentState  = charaStateFactory.Start;
      ChangeLayer(Layer.Jump);  // 飛んでることにしとこ
    }
  }

  void FixedUpdate() {
    Move(presentState);
  }

  void Move(State state) {
    state.Move(this);
  }

  void CheckStateAndRunProcessing() {
  }

  /// ====== 状態の変更 ====================

  public override void ChangeLayer(Layer presentLayer) {
    // Damage and Lying put the foot on the same layer as the body, unlike Normal and Jump.
    switch (presentLayer) {
      case Layer.Normal:
        this.gameObject.layer = LayerMask.NameToLayer(Normal_Layer);
        myBody.layer = LayerMask.NameToLayer(Body_Layer);
        myFoot.layer = LayerMask.NameToLayer(Foot_Layer);
        break;
      case Layer.Jump:
        this.gameObject.layer = LayerMask.NameToLayer(Jump_Layer);
        myBody.layer = LayerMask.NameToLayer(Jump_Layer);
        myFoot.layer = LayerMask.NameToLayer(Foot_Layer);
        break;
      case Layer.Damage:
        this.gameObject.layer = LayerMask.NameToLayer(Damage_Layer);
        myBody.layer = LayerMask.NameToLayer(Damage_Layer);
        myFoot.layer = LayerMask.NameToLayer(Damage_Layer);
        break;
      case Layer.Lying:
        this.gameObject.layer = LayerMask.NameToLayer(Lying_Layer);
        myBody.layer = LayerMask.NameToLayer(Lying_Layer);
        myFoot.layer = LayerMask.NameToLayer(Lying_Layer);
        break;
    }
  }

  public override void ChangeState(State state) {
    if(presentState.GetStateName() != state.GetStateName()) {
      charaStateFactory.InitAnimationFlag(presentState);
      presentState = state;
    }
  }

  void CheckFloor(GameObject cObject) {
    bool nullFlag = UnityDevelopUtility<Floor>.GetComponentNullCheck(cObject);
    if(nullFlag) {   // 床がなければ(ジャンプオン状態で戻ってきたら、床がないってこと = フラグが正しくなくなった != 床)を
      return;
    }
    
    Floor floorIns = cObject.GetComponent<Floor>();
    if(floorIns.CanRide) {
      if(cObject.transform.parent.CompareTag("rootFloorLeft") || cObject.transform.parent.CompareTag("rootFloorRight")) {
        ChangeState(charaStateFactory.JumpOn);
        ChangeLayer(Layer.Jump);
      }
    }
  }

  /// <summary>
  /// Assigns presentState directly, skipping ChangeState's animation-flag reset. JumpOn is chosen
  /// only for a parent tagged rootFloorLeft, but any rideable floor sets the Normal layer.
  /// </summary>
  void LeftCheckFloor(GameObject cObject) {
    Debug.Log("LeftCheckFloor");
    bool nullFlag = UnityDevelopUtility<Floor>.GetComponentNullCheck(cObject);
    if(nullFlag) {   // 床がなければ(ジャンプオン状態で戻ってきたら、床がないってこと = フラグが正しくなくなった != 床)を
      return;
    }
    Floor floorIns = cObject.GetComponent<Floor>();
    if(floorIns.CanRide) {
          if(cObject.transform.parent.CompareTag("rootFloorLeft")) {
             presentState = charaStateFactory.JumpOn;
          }
          ChangeLayer(Layer.Normal);
    }
  }

  /// <summary>
  /// Mirror of LeftCheckFloor for a parent tagged rootFloorRight.
  /// </summary>
  void RightCheckFloor(GameObject cObject) {
    Debug.Log("RightCheckFloor");
    bool nullFlag = UnityDevelopUtility<Floor>.GetComponentNullCheck(cObject);
    if(nullFlag) {   // 床がなければ(ジャンプオン状態で戻ってきたら、床がないってこと = フラグが正しくなくなった != 床)を
      return;
    }
    Floor floorIns = cObject.GetComponent<Floor>();
    if(floorIns.CanRide) {
          if(cObject.transform.parent.CompareTag("rootFloorRight")) {
              presentState = charaStateFactory.JumpOn;
          }
          ChangeLayer(Layer.Normal);
    }
  }

  /// ====== リダイレクト ==================

  void RedirectedEyeAndFloorCollisionEnter(Collider2D c) {
    if(isJumping) {
      CheckFloor(c.gameObject);
    }
  }

  /// <summary>
  /// These empty handlers accept redirected messages without acting. Unity's default SendMessage
  /// options log an error when no receiver exists.
  /// </summary>
  void RedirectedFloorCollisionEnter(int y) { }
  void RedirectedFloorCollisionStay() { }
  void RedirectedFloorCollisionExit() { }
  void RedirectedWallCollisionEnter() { }
  void RedirectedLowerFloorCollisionEnter() { }
  void RedirectedMostWallCollisionEnter() { }
  void RedirectedTrampolineTriggerEnter(int LRflag) { }

  void RedirectedDoorCollisionEnter() { }

  void RedirectedBeamCollisionEnter(int beamDirection) {
  }

  void LyingAnimation() {
    // Shifts the enemy 1 unit against its facing and 0.1 down, so facing left at x 3.0 moves it to
    // x 4.0. With neither direction, the position is unchanged.
    Vector2 cPos = transform.position;
    if(LeftDirection()) {
      cPos.x = cPos.x + 1.0f;
      cPos.y = cPos.y - 0.1f;
    } else if(RightDirection()) {
      cPos.x = cPos.x - 1.0f;
      cPos.y = cPos.y - 0.1f;
    }
    transform.position = cPos;
  }

  void LyingFinish() {
    ReverseDirection();
    ChangeState(charaStateFactory.Walk);
    ChangeLayer(Layer.Normal);
    isLying = true;
  }

  void OnCollisionEnter2D(Collision2D c) {
    if(!c.gameObject.CompareTag("Mappy")) {
      return;
    }
    // Any collision with a Mappy-tagged object sets the flag, whatever presentState is.
    GameController.isAlive_ = false;
  }
};
