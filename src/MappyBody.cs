/*
 * Routes the player body's trigger contacts by layer. Awake maps layer indices to Layer values,
 * and OnTriggerEnter2D ignores unmapped layers. On walls it reverses the character unless it is
 * jumping, and on the outermost wall it puts the character into Updown with the Jump layer.
 */
using UnityEngine;
using System.Collections.Generic;

public class MappyBody : Body {
  LayerMask wall;
  LayerMask item;
  LayerMask mostWall;
  LayerMask beam;
  LayerMask door;

  void Awake() {
    wall     = LayerMask.NameToLayer("Wall");
    item     = LayerMask.NameToLayer("Item");
    mostWall = LayerMask.NameToLayer("MostWall");
    beam     = LayerMask.NameToLayer("Beam");
    door     = LayerMask.NameToLayer("Door");

    BodyLayerDic = new Dictionary<LayerMask, Layer>{
      {door,     Layer.Door},
      {wall,     Layer.Wall},
      {item,     Layer.Item},
      {mostWall, Layer.MostWall},
    };
  }

  void OnTriggerEnter2D(Collider2D c) {
    if (!BodyLayerDic.ContainsKey(c.gameObject.layer)) {
      return;
    }
    // Item and Door are mapped but do nothing here.
    switch (BodyLayerDic[c.gameObject.layer]) {
      case Layer.Wall:
        Wall wall = c.transform.GetComponent<Wall>();
        WallCollisionEnter(wall);
        break;
      case Layer.MostWall:
        MostWallCollisionEnter();
        break;
      case Layer.Door:
        break;
    }
  }

  protected override void WallCollisionEnter(Wall wall) {
    // 接触判定を無視
    if(character.isJumping) { return; }
    // マッピーが壁に入っていると、半分死にます
    // リバースも効かないため、強制的にリバースさせます
    character.onWall = true;
    character.ReverseDirection();
  }

  protected override void MostWallCollisionEnter() {
    character.ChangeState(character.charaStateFactory.Updown);
    character.ChangeLayer(global::Character.Layer.Jump);
  }

  /// <summary>
  /// Any trigger exit clears onWall, not only a wall's.
  /// </summary>
  void OnTriggerExit2D(Collider2D c) {
    // マッピーが壁から離れると接触判定をしなくする
    character.onWall = false;
  }
}
