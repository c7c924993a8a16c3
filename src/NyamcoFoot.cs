/*
 * Routes the character's 2D collisions to landing and trampoline handling according to the other
 * object's physics layer. Awake builds the layer-to-case map that all three collision callbacks
 * use. Enter events mark the character as grounded and walking, or start a trampoline jump. Stay
 * events finish a landing that began mid-jump, and exit events clear onFloor.
 */
using UnityEngine;
using System.Collections.Generic;

public class NyamcoFoot : Foot
{

    /// <summary>
    /// These hold the layer numbers from NameToLayer rather than bitmasks, so they compare equal to
    /// c.gameObject.layer when used as dictionary keys.
    /// </summary>
    private LayerMask floor;//判定用レイヤー
    private LayerMask lowerFloor;//判定用レイヤー
    private LayerMask trampoline;//判定用レイヤー

    // Use this for initialization
    void Awake()
    {
        floor = LayerMask.NameToLayer("Floor");
        lowerFloor = LayerMask.NameToLayer("LowerFloor");
        trampoline = LayerMask.NameToLayer("Trampoline");

        // Any layer missing from this map is ignored by the enter and stay handlers.
        this.FootLayerDic = new Dictionary<LayerMask, Layer>() { { floor, Layer.Floor },
                                                                 { lowerFloor, Layer.LowerFloor },
                                                                 { trampoline, Layer.Trampoline }};
    }

    void OnCollisionEnter2D(Collision2D c)
    {
        if (!this.FootLayerDic.ContainsKey(c.gameObject.layer)) return;



        switch (FootLayerDic[c.gameObject.layer])
        {
            case Layer.Floor:
                // A collider whose centre is above the foot is skipped, so touching a higher floor
                // from the side or below does not count as landing.
                if (c.transform.position.y > this.transform.position.y) return;//高さが違うFloorに引っかからないように
                // The Floor component is required here, and its Y becomes the character's
                // floorYPosition.
                int floorY = c.gameObject.GetComponent<Floor>().Y;
                this.FloorCollisionEnter(floorY);
                break;

            case Layer.LowerFloor:
                if (c.transform.position.y > this.transform.position.y) return;//高さが違うFloorに引っかからないように
                this.LowerFloorCollisionEnter();
                break;

            case Layer.Trampoline:
                // LRflag picks which direction branch TrampolineCollisionEnter takes.
                int lr = c.gameObject.GetComponent<Trampoline>().LRflag;
                this.TrampolineCollisionEnter(lr);
                break;

        }

    }



    /// <summary>
    /// A state named "UpDown", which FloorCollisionEnter enters after a mid-jump landing, becomes
    /// Walk once the foot rests on a Floor or LowerFloor below it.
    /// </summary>
    void OnCollisionStay2D(Collision2D c)
    {
        if (!this.FootLayerDic.ContainsKey(c.gameObject.layer)) return;


        switch (FootLayerDic[c.gameObject.layer])
        {
            case Layer.Floor:
            case Layer.LowerFloor:
                if (c.transform.position.y > transform.position.y) return;

                if (character.presentState.GetStateName() == "UpDown")
                {
                    character.ChangeState(character.charaStateFactory.Walk);
                    character.ChangeLayer(Character.Layer.Normal);
                }
                break;
        }

    }

    /// <summary>
    /// This runs for every collider, including unmapped layers, so leaving any contact clears
    /// onFloor.
    /// </summary>
    void OnCollisionExit2D(Collision2D c)
    {
        character.onFloor = false;
    }

    protected override void FloorCollisionEnter(int y)
    {
        // A landing while isJumping leaves onFloor and the jump flags unchanged, and
        // OnCollisionStay2D later switches the character to Walk.
        if (character.isJumping)
        {
            character.isJumping = false;
            character.ChangeState(character.charaStateFactory.Updown);
            return;
        }
        character.floorYPosition = y;
        character.onFloor = true;
        character.isFirstJumpOff = true;//床についたので初ジャンプに戻る
        character.isFirstJumpOn = true;
        character.ChangeState(character.charaStateFactory.Walk);
        character.ChangeLayer(Character.Layer.Normal);
        character.JumpOnEnableDelegate(true);
    }

    protected override void LowerFloorCollisionEnter()
    {
        // A fixed height is used here instead of reading a Floor component.
        character.floorYPosition = 5;//床についたのでY座標をリセット
        character.onFloor = true;
        character.isFirstJumpOff = true;//床についたので初ジャンプに戻る
        character.isFirstJumpOn = true;
        character.ChangeState(character.charaStateFactory.Walk);
        character.ChangeLayer(Character.Layer.Normal);
        character.JumpOnEnableDelegate(true);
    }

    protected override void TrampolineCollisionEnter(int LRflag)
    {
        Vector3 scale = this.character.transform.localScale;
        Nyamco nyamco = this.character as Nyamco;
        float dy = 0.05f;
        float targetY = 0.2f;
        // The jump parameters are set on every trampoline contact, even when no JumpOn state
        // follows.
        character.charaStateFactory.SetJumpOn(dy, targetY);

        // LRflag 0 or 2 passes this test, 1 passes the next test and 3 the last one. A value such
        // as 4 passes none, so only SetJumpOn has run.
        if ((LRflag & 2) == LRflag)//いずれの状態でも右左キー押せばすぐ行ける
        {
            if (nyamco.movingClockwise && character.LeftDirection())
            {   //左に行くのにこっち向いてて
                character.ChangeState(character.charaStateFactory.JumpOn);
                character.ChangeLayer(Character.Layer.Jump);
            }
            if (!nyamco.movingClockwise && character.RightDirection())
            {   //右に行くのにあっち向いてて
                character.ChangeState(character.charaStateFactory.JumpOn);
                character.ChangeLayer(Character.Layer.Jump);
            }
        }
        //Rtuyo
        else if ((LRflag & 1) == LRflag)
        {
            // Only the sign of x changes to set the facing, and y and z keep their current values.
            scale.x = -1;
            this.character.transform.localScale = scale;
            // This overrides the direction before the check below, so movingClockwise becomes true
            // and no JumpOn follows.
            if (Stage.MostLeftUnderWallBeing)
            {//Rtuyoの左にMostLeftUnderWallがあるとき
                nyamco.movingClockwise = true;//ここを上書き！！
            }
            if (!nyamco.movingClockwise)
            {   //右すすむためにあっち向く
                character.ChangeState(character.charaStateFactory.JumpOn);
                character.ChangeLayer(Character.Layer.Jump);
            }
        }
        else if ((LRflag & 3) == LRflag)
        {
            scale.x = 1;
            this.character.transform.localScale = scale;
            if (Stage.MostRightUnderWallBeing)
            {//Rtuyoの右にMostRightUnderWallがあるとき
                // Forcing movingClockwise false here means the jump below is skipped.
                nyamco.movingClockwise = false;
            }
            if (nyamco.movingClockwise)
            {   //左すすむためにこっち向く
                character.ChangeState(character.charaStateFactory.JumpOn);
                character.ChangeLayer(Character.Layer.Jump);
            }
        }
    }
}
