/*
 * Drives a character's vertical bob. Move caches the character and fires the "UpDown" trigger once
 * while setAnimate is false. After that, each call moves y by jumpSpeed, rising while isJumping is
 * true and falling otherwise. Jump and Fall flip isJumping at Character.MAXJUMP and
 * Character.MAXFALL, so repeated calls bounce between those bounds.
 */
using UnityEngine;

public class UpDownState : State
{
  private Character character;
  private int onFloorCount;

  public UpDownState()
  {
  }

  public override void Move(Character character)
  {
    if (this.character == null)
    {
      this.character = character;
    }

    if (!setAnimate)
    {
      //接地しているフロアの数を初期化
      onFloorCount = 0;
      //Animationを変更
      character.GetComponent<Animator>().SetTrigger(GetStateName());
      //Animationを変更済み
      setAnimate = true;
    }

    if (character.isJumping)
    {
      Jump();
    }
    else
    {
      Fall();
    }
  }

  public override string GetStateName()
  {
    return ("UpDown");
  }

  private void Fall()
  {
    //現在の位置
    if (character.transform.position.y >= Character.MAXFALL)
    {

      var currentPosition = character.transform.position;
      currentPosition.y -= character.jumpSpeed;
      character.transform.position = currentPosition;
    }
    else
    {
      character.isJumping = true;
    }


  }

  /// <summary>
  /// The bound is checked before the step, so y can overshoot by up to one jumpSpeed: at y equal to
  /// MAXJUMP it still rises once, and only the next call switches to falling.
  /// </summary>
  private void Jump()
  {
    //現在の位置
    if (character.transform.position.y <= Character.MAXJUMP)
    {
      var currentPosition = character.transform.position;
      currentPosition.y += character.jumpSpeed;
      character.transform.position = currentPosition;
    }
    else
    {
      character.isJumping = false;
    }

  }

  private bool MoveCheck(float nowPosition)
  {
    bool currentBool = false;
    if (character.transform.position.y == nowPosition)
    {
      currentBool = true;
    }
    return (currentBool);
  }
}
