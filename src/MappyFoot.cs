/*
 * Handles the player foot's collisions by layer. Landing on a floor from above sets the floor
 * flags and switches to Walk with the Normal layer, a trampoline sets the facing, and leaving any
 * collision clears onFloor. Contacts whose object sits above the foot are ignored, so hitting a
 * floor's underside changes nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class MappyFoot : Foot {
  LayerMask floor;
  LayerMask lowerFloor;
  LayerMask trampoline;
  public Floor nowOnFloor;

  void Start () {
    floor        = LayerMask.NameToLayer("Floor");
    lowerFloor   = LayerMask.NameToLayer("LowerFloor");
    trampoline   = LayerMask.NameToLayer("Trampoline");

    FootLayerDic = new Dictionary<LayerMask, Layer>{
      {floor,      Layer.Floor},
      {lowerFloor, Layer.LowerFloor},
      {trampoline, Layer.Trampoline},
    };
  }

  void OnCollisionEnter2D(Collision2D c) {
    if (!FootLayerDic.ContainsKey(c.gameObject.layer)) {
      return;
    }
    switch (FootLayerDic[c.gameObject.layer]) {
      case Layer.Floor:
          if(c.transform.position.y > transform.position.y) // マッピーよりも床のy座標が大きいとき 床の下部に足が当たったとき 処理を返す
            return;
        // nowOnFloor is public and keeps the last floor landed on from above.
        nowOnFloor = c.gameObject.GetComponent<Floor>();
        FloorCollisionEnter(nowOnFloor.Y);
        break;
      case Layer.LowerFloor:
          if(c.transform.position.y > transform.position.y) // マッピーよりも床のy座標が大きいとき 床の下部に足が当たったとき 処理を返す
           return;
        LowerFloorCollisionEnter();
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
    switch (FootLayerDic[c.gameObject.layer]) {
      case Layer.Floor:
      case Layer.LowerFloor:
        if(c.transform.position.y > transform.position.y) // マッピーよりも床のy座標が大きいとき 床の下部に足が当たったとき 処理を返す
          return;
        // While the foot still rests on a floor from above in the UpDown state, the character
        // moves to Walk and the Normal layer.
        if(character.presentState.GetStateName() == "UpDown") {
          character.ChangeState(character.charaStateFactory.Walk);
          character.ChangeLayer(Character.Layer.Normal);
        }
        break;
    }
  }

  void OnCollisionExit2D(Collision2D c) {
    character.onFloor = false;
  }

  /// 踏みたい足場に対してやる
  protected override void FloorCollisionEnter(int y) {
    // Touching a floor mid-jump ends the jump and falls back to Updown without setting the floor
    // flags.
    if(character.isJumping) {
      character.isJumping = false;
      character.ChangeState(character.charaStateFactory.Updown);
      return;
    }
    character.floorYPosition = y;
    character.onFloor        = true;
    character.isFirstJumpOff = true;
    character.isFirstJumpOn  = true;
    character.ChangeState(character.charaStateFactory.Walk);
    character.ChangeLayer(Character.Layer.Normal);
    character.JumpOnEnableDelegate(true);
  }

  /// 正味踏んでいるだけでいい床に対して
  protected override void LowerFloorCollisionEnter() {
    // A constant stands in for a floor's Y here, and the jump-on delegate is not re-enabled.
    character.floorYPosition = 5;
    character.onFloor        = true;
    character.isFirstJumpOff = true;
    character.isFirstJumpOn  = true;
    character.ChangeState(character.charaStateFactory.Walk);
    character.ChangeLayer(Character.Layer.Normal);
  }

  protected override void TrampolineCollisionEnter(int LRflag) {
    /// キャラクターの向きを転換
    if(LRflag == 2) {
      return;
    } else {
      // Flag 2 has already returned. Flag 1 makes the x scale negative, flag 3 makes it positive,
      // and any other value writes the scale back unchanged: scale x 1.2 with flag 1 becomes -1.2.
      Vector2 LocaleScaleVector2 = character.transform.localScale;
      if(LRflag == 1) {
        LocaleScaleVector2.x = Mathf.Abs(LocaleScaleVector2.x) * -1;
      } else if(LRflag == 3) {
        LocaleScaleVector2.x = Mathf.Abs(LocaleScaleVector2.x) *  1;
      }
      character.transform.localScale = LocaleScaleVector2;
    }
  }
}
