/*
 * Collision component on a character's body. The only contact it handles is leaving: exiting
 * anything on the "Wall" layer clears the owner's onWall flag. The enter handler and the two
 * virtual wall hooks have empty bodies here, and the hooks can be overridden.
 */
using System.Collections.Generic;
using UnityEngine;

public class Body : MonoBehaviour
{
    public enum Layer
    {
        Wall,
        Item,
        MostWall,
        Beam,
        Door,
        Mappy,
        Mewkies,
        Nyamco
    }
    public Character character;
    public Dictionary<LayerMask, Layer> BodyLayerDic;



    void OnCollisionEnter2D(Collision2D c)
    {

    }
    //壁に当たった時の処理を担うメソッド
    protected virtual void WallCollisionEnter(Wall wall)
    {
    }
    //最も内の壁に当たった時の処理を担うメソッド
    protected virtual void MostWallCollisionEnter()
    {
    }
    //壁に触れてないことを知らせるメソッド
    void OnCollisionExit2D(Collision2D c)
    {
        // NameToLayer turns the layer name into its index so it can be compared with the
        // GameObject's layer number.
        if (c.gameObject.layer == LayerMask.NameToLayer("Wall"))
        {
            character.onWall = false;
        }
    }
}
