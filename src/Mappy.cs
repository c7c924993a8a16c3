/*
 * Drives the player character: each FixedUpdate hands the character to the current State object's
 * Move, and collision callbacks swap that state and the physics layers of the root, body and foot
 * children through ChangeState and ChangeLayer. Start must run before either, because it creates
 * the state factory and looks up the body and foot children they use. Touching an Item starts a
 * coroutine that plays the AudioSource's clip when sound effects are on, scores the item through
 * the tutorial or game controller, shows score popups, records the emptied cell in DataManager and
 * destroys the item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Mappy : Character {
  const string Normal_Layer = "Mappy";
  const string Jump_Layer = "Mappy_Jump";
  const string PrefabsPath = "Prefabs/";
  const string AddScorePrefab = "AddScore";
  const string BonusPrefab = "Bonus";
  const string CapitalBasePath = "CapitalBase/capital";
  public AudioClip gameClearClip;
  public AudioClip gameOverClip;

  protected override void Awake() {
    base.Awake();
  }

  void Start () {
    // Start publishes this instance in the static Mewkies.mappy field, then begins in Updown with
    // the Jump layer set.
    charaStateFactory = new StateFactory();
    myBody = transform.FindChild("body").gameObject;
    myFoot = transform.FindChild("foot").gameObject;
    Mewkies.mappy = this;
    presentState = charaStateFactory.Updown;
    ChangeLayer(Layer.Jump);
  }
	
	void FixedUpdate () {
    Move(presentState);
  }

  void Move(State state) {
    state.Move(this);
  }

  public void Cleared() {
    if(gameClearClip != null) {
      AudioSource audioSourceIns = GetComponent<AudioSource>();
      audioSourceIns.PlayOneShot(gameClearClip);
    }
  }

  public void Died() {
    if(gameOverClip != null) {
      AudioSource audioSourceIns = GetComponent<AudioSource>();
      audioSourceIns.PlayOneShot(gameOverClip);
    }
    // The Died layer deactivates every child. The Died state's Move then runs once here without
    // becoming presentState.
    ChangeLayer(Layer.Died);
    Move(charaStateFactory.Died);
  }

  /// ====== 状態の変更 ====================

  public override void ChangeLayer(Layer presentLayer) {
    // Only Normal, Jump and Died are handled, and other values change nothing. Died leaves the
    // root's own layer as it is.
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
      case Layer.Died:
        for(int i = 0; i < this.gameObject.transform.childCount; i++) {
          this.gameObject.transform.GetChild(i).gameObject.SetActive(false);
        }
      break;
    }
  }

  public override void ChangeState(State state) {
    // States are compared by name, so asking for the current state again keeps its animation
    // flags. Otherwise the outgoing state's flag is reset before the swap.
    if(presentState.GetStateName() != state.GetStateName()) {
      charaStateFactory.InitAnimationFlag(presentState);
      presentState = state;
    }
  }

  public void SetMoveSpeed(float MoveSpeed) {
    // This multiplies rather than sets, so calls compound: two calls with 1.5 give 2.25 times the
    // starting speed.
    moveSpeed *= MoveSpeed;
  }

  public void SetJumpSpeed(float JumpSpeed) {
    jumpSpeed *= JumpSpeed;
  }

  void CheckFloor(GameObject cObject) {
    bool nullFlag = UnityDevelopUtility<Floor>.GetComponentNullCheck(cObject);
    if(nullFlag) {
      return;
    }
    
    Floor floorIns = cObject.GetComponent<Floor>();
    // Only a rideable floor whose parent is tagged rootFloorLeft or rootFloorRight triggers
    // JumpOn, and the floor must have a parent.
    if(floorIns.CanRide) {
      if(cObject.transform.parent.CompareTag("rootFloorLeft") || cObject.transform.parent.CompareTag("rootFloorRight")) {
        ChangeState(charaStateFactory.JumpOn);
        ChangeLayer(Layer.Jump);
      }
    }
  }

  /// ====== リダイレクト ==================
 
  void RedirectedEyeAndFloorCollisionEnter(Collider2D c) {
    if(isJumping) {
      CheckFloor(c.gameObject);
    }
  }
  void RedirectedWallCollisionEnter() {}
  void RedirectedMostWallCollisionEnter() {
    ChangeState(charaStateFactory.Updown);
    ChangeLayer(Layer.Jump);
  }

  /// ====== イベント系 ====================

  void OnCollisionEnter2D(Collision2D c) {
    if(c.gameObject.layer == LayerMask.NameToLayer("Item")) {
      Item item = c.gameObject.GetComponent<Item>();
      // Enter and Stay both start the coroutine. It disables the item's collider before its first
      // yield, so later contacts with that item no longer reach these handlers.
      StartCoroutine(ItemCollisionEnter(item));
    }
  }

  void OnCollisionStay2D(Collision2D c) {
    if(c.gameObject.layer == LayerMask.NameToLayer("Item")) {
      Item item = c.gameObject.GetComponent<Item>();
      StartCoroutine(ItemCollisionEnter(item));
    }
  }

  IEnumerator ItemCollisionEnter(Item item) {
    // 複数回当たり判定が起こるのを防ぐ。
    item.GetComponent<BoxCollider2D>().enabled = false;

    if(SEManager.isSeOnOff) {
      AudioClip getItemClip = GetComponent<AudioSource>().clip;
      GetComponent<AudioSource>().PlayOneShot(getItemClip);
    }

    // 取得したアイテムの名前、そのアイテムの獲得スコア、掛け算、画像名取得する
    Item.Name itemName = item.myName;
    int magnification;
    if(TutorialController.tutorialFlag) {
      magnification = TutorialController.ComputeScore(itemName);
    } else {
      magnification = GameController.ComputeScore(itemName);
    }

    if(item.isBeingNyamco) {
      if(TutorialController.tutorialFlag) {
        TutorialController.ComputeScoreForFoundNyamco();
      } else {
        GameController.ComputeScoreForFoundNyamco();
        item.nyamco.SendMessage("RedirectedFoundNyamco", item.transform.position);
      }
    }

    Vector2 itemPos = item.transform.position;

    // 獲得したアイテムスコアのAddScoreオブジェクトを生成
    Vector2 addScorePos;
    Vector2 bonusPos;
    // With a multiplier above one, the score popup moves 0.3 left and the bonus popup sits 0.55
    // right, both about 0.4 above the item. Otherwise the score popup is centred 0.4 above it.
    if(magnification > 1) {
      addScorePos = new Vector2(itemPos.x -0.3f, itemPos.y + 0.4f);
      bonusPos = new Vector2(itemPos.x + 0.55f, itemPos.y + 0.45f);
    } else {
      addScorePos = new Vector2(itemPos.x, itemPos.y + 0.4f);
      bonusPos = Vector2.zero;
    }
    GameObject addScoreObj = Instantiate(Resources.Load(PrefabsPath + AddScorePrefab), addScorePos, Quaternion.identity) as GameObject;

    // AddScoreの構造
    // |- 百
    // |- 十
    // |- 一
    // |- NullScore（食べたアイテムのみ）

    // 自身の子オブジェクトから各桁を参照
    SpriteRenderer hundsObj = addScoreObj.transform.FindChild("000").GetComponent<SpriteRenderer>();
    int score = GameController.itemScore[item.myName];
    // Only the hundreds-digit sprite is set here: a score of 350 gives (350 / 100) % 10 = 3 and
    // loads CapitalBase/capital3.
    int hundsPlace = (score / 100) % 10;
    hundsObj.sprite = Resources.Load<Sprite>(CapitalBasePath + hundsPlace);

    GameObject bonusObj;
    if(magnification > 1) {
      bonusObj = Instantiate(Resources.Load(PrefabsPath + BonusPrefab), bonusPos, Quaternion.identity) as GameObject;
      GameObject nnObj = bonusObj.transform.FindChild("nn").gameObject;
      nnObj.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(CapitalBasePath + magnification);
    } else {
      // An empty object stands in when there is no bonus, so both Destroy calls after the wait
      // have something to remove.
      bonusObj = new GameObject();
    }
    /// アイテムの消されたセルの格納
    DataManager.DestroyItemPos desItemPos = new DataManager.DestroyItemPos();
    // The item's parent must carry a Cell. Its X, Y and stage x position identify the emptied
    // cell.
    Cell cell =  item.transform.parent.GetComponent<Cell>();
    desItemPos.x = cell.X;
    desItemPos.y = cell.Y;
    desItemPos.stagePosition = cell.stage.transform.position.x;
    
    // The instance is checked first because CheckDestroyItemPosition reads DataManager.instance
    // without a guard.
    if(DataManager.instance != null && CheckDestroyItemPosition(desItemPos)) {
      DataManager.instance.destroyItemList.Add(desItemPos);
    }

    // アイテム本体を消す
    Destroy(item.gameObject);

    // 演出で表示しているスコアを消す。
    yield return new WaitForSeconds(3.0f);
    Destroy(addScoreObj);
    Destroy(bonusObj);
  }

  bool CheckDestroyItemPosition(DataManager.DestroyItemPos presentDesItemPos) {
    /// [true]  重複していない
    /// [false] 重複している
    bool notPosition = true;
    // Scans the whole list. Any entry matching x, y and stage position makes the result false, and
    // an empty list returns true.
    foreach(var desitemList in DataManager.instance.destroyItemList) {
      if(presentDesItemPos.x == desitemList.x && presentDesItemPos.y == desitemList.y && presentDesItemPos.stagePosition == desitemList.stagePosition) {
	notPosition = false;
      }
    }
    return notPosition;
  }
};
