/*
 * Collision component on a character's foot, with an enum of floor kinds and a dictionary from
 * layer mask to kind. Its collision handlers and its floor, lower-floor and trampoline hooks all
 * have empty bodies here; the hooks are virtual and can be overridden.
 */
using System.Collections.Generic;
using UnityEngine;

public class Foot : MonoBehaviour
{
    public enum Layer
    {
        Floor,
        LowerFloor,
        Trampoline
    }
    public Character character;
    public Dictionary<LayerMask, Layer> FootLayerDic;

    void Start()
    {

    }

    void OnCollisionEnter2D(Collision2D c)
    {
    }

    //床に当たった時の処理を担うメソッド
    protected virtual void FloorCollisionEnter(int y)
    {
    }

    //一つ下の床（空中）に当たった時の処理を担うメソッド
    protected virtual void LowerFloorCollisionEnter()
    {
    }

    //トランポリンに乗った時の処理を担うメソッド
    protected virtual void TrampolineCollisionEnter(int LRflag)
    {
    }

    void OnCollisionStay2D(Collision2D c)
    {
    }

    void OnCollisionExit2D(Collision2D c)
    {
    }
}
