/*
 * Moves a character sideways on each call. The first time setAnimate is false, Move caches the
 * character and its Animator and fires the "Walk" trigger. After that it fires the trigger again
 * whenever the base layer is not in the state named "Walk@" plus the character's tag. Walk then
 * clears isJumping and shifts x by moveSpeed toward the facing direction, leaving x unchanged if
 * neither direction holds.
 */
using UnityEngine;

public class WalkState : State
{
  private Character character;
  private int notFloorCount;
  private LayerMask floorLayer;
  private Animator animator;

  public WalkState()
  {
  }

  void Awake()
  {
    floorLayer = LayerMask.NameToLayer("Floor");
  }

  public override void Move(Character character)
  {
    if (this.character == null)
    {
      this.character = character;
    }

    if (!setAnimate)
    {
      //非接地フロアのカウント
      notFloorCount = 0;
      //Animatorを取得
      animator = character.GetComponent<Animator>();
      //Animationを変更
      animator.SetTrigger(GetStateName());
      //Animationを変更済み
      setAnimate = true;
    }

    if (animator != null)
    {
      // A character tagged Player must be in "Base Layer.Walk@Player"; otherwise the trigger is
      // set again on this call.
      var isWalk = animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer." + GetStateName() + "@" + character.tag);

      if (!isWalk)
      {
        //Animationを変更
        animator.SetTrigger(GetStateName());
      }
    }

    Walk();
  }

  public override string GetStateName()
  {
    return ("Walk");
  }

  private void Walk()
  {
    // ジャンプをやめる
    character.isJumping = false;

    // 現在の位置を取得する
    var currentPosition = character.transform.position;

    // 右向きの場合
    if (character.RightDirection())
    {
      // moveSpeedで指定した分だけposition.Xに値を加算する
      currentPosition.x += character.moveSpeed;
    }
    // 左向きの場合
    else if (character.LeftDirection())
    {
      // moveSpeed * マイナスでxの値を引いていく
      currentPosition.x += (character.moveSpeed * -1);
    }

    // 位置情報を更新する
    character.transform.position = currentPosition;
  }

}
