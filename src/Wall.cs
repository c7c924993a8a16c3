/*
 * Registers each wall in its stage's wall table and sets the wall's initial visibility. Awake
 * takes the column from the wall's own tag (wall0 to wall3 give 0 to 3) and the row from its
 * parent's tag (left1 to left5 give 0 to 4). It skips registration if either tag is not
 * recognised. StageGenerate sets IsFirstBeing through the table after instantiation and before
 * Start runs. Start then shows or hides the wall and sets the Stage flags for the lower outer
 * walls.
 */
using System;
using UnityEngine;

/// <summary>各足場の情報を保持する壁クラス</summary>
[RequireComponent(typeof(BoxCollider2D))]
public class Wall : MonoBehaviour
{
    #region CONST

    /// <summary>座標取得失敗時の値</summary>
    public const int Error = -1;

    #endregion

    #region 列挙型

    /// <summary>列の順番（番号付け）</summary>
    private enum Column
    {
        /// <summary>普通足場の列0</summary>
        wall0,

        /// <summary>普通足場の列1</summary>
        wall1,

        /// <summary>普通足場の列2</summary>
        wall2,

        /// <summary>普通足場の列3</summary>
        wall3
    }

    /// <summary>所属タグ</summary>
    private enum WallTag
    {
        /// <summary>左１所属番号</summary>
        left1,

        /// <summary>左２所属番号</summary>
        left2,

        /// <summary>左３所属番号</summary>
        left3,

        /// <summary>左４所属番号</summary>
        left4,

        /// <summary>左５所属番号</summary>
        left5
    }

    #endregion

    #region フィールド

    /// <summary>このオブジェクトが属するテーブルの参照</summary>
    [SerializeField]
    private Stage stage;

    /// <summary>列情報</summary>
    private int x;

    /// <summary>行情報</summary>
    private int y;

    #endregion

    #region プロパティ

    /// <summary>
    /// x座標操作
    /// </summary>
    public int X
    {
        get
        {
            return this.x;
        }

        set
        {
            this.x = value;
        }
    }

    /// <summary>
    /// y座標操作
    /// </summary>
    public int Y
    {
        get
        {
            return this.y;
        }

        set
        {
            this.y = value;
        }
    }

    /// <summary>ステージ出現フロア</summary>
    public bool IsFirstBeing
    {
        get
        {
            return this.isFirstBeing;
        }

        set
        {
            this.isFirstBeing = value;
        }
    }

    #endregion

    /// <summary>ステージ出現フロア</summary>
    private bool isFirstBeing;

    #region メソッド

    /// <summary>
    /// setXPos/setYPos実行
    /// </summary>
    private void Awake()
    {
        this.X = this.setXPos();
        this.Y = this.setYPos();
        // A wall whose tags give no position stays out of the table, so StageGenerate cannot reach
        // it.
        if (this.X == Wall.Error || this.Y == Wall.Error)
        {
            return;
        }

        // A second wall with the same tags overwrites the first entry.
        this.stage.wallTable[this.X, this.Y] = this;
    }

    /// <summary>初回起動時配置時設定</summary>
    private void Start()
    {
        if (this.isFirstBeing) // 初回配置の場合表示
        {
            this.gameObject.GetComponent<SpriteRenderer>().enabled = true;
            this.gameObject.GetComponent<BoxCollider2D>().enabled = true;
            
            
            // Column 0, row 4 of a left stage and column 3, row 4 of a right stage are the lower
            // outer walls; a non-scrolling stage has both. These flags are only ever set to true
            // here.
            if(this.stage.myKind == Stage.StageKind.Left 
                && this.X == 0
                && this.Y == 4)
            {
                Stage.MostLeftUnderWallBeing = true;
            }

            if (this.stage.myKind == Stage.StageKind.Right 
                && this.X == 3
                && this.Y == 4)
            {
                Stage.MostRightUnderWallBeing = true;
            }
            
            if (this.stage.myKind == Stage.StageKind.NonScroll)
            {
                if(this.X == 0 && this.Y == 4)
                {
                    Stage.MostLeftUnderWallBeing = true;
                }
                if(this.X == 3 && this.Y == 4)
                {
                    Stage.MostRightUnderWallBeing = true;
                }
            }
        }
        else // 初回配置でない場合非表示
        {
            this.gameObject.GetComponent<SpriteRenderer>().enabled = false;
            // Hidden walls also lose their collider, so nothing collides with them.
            this.gameObject.GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    private void OnCollisionEnter2D(Collision2D c)
    {
    }

    /// <summary>
    /// オブジェクトのタグ識別からオブジェクトのX座標設定
    /// </summary>
    /// <returns>X座標</returns>
    private int setXPos()
    {
        int x = 0;

        // A tag that TryParse rejects returns Error; a matching tag maps to its column number.
        if (!EnumCommon.TryParse(this.gameObject.tag, out Column columnTag))
        {
            return Wall.Error;
        }

        switch (columnTag)
        {
            case Column.wall0:
                x = 0;
                break;
            case Column.wall1:
                x = 1;
                break;
            case Column.wall2:
                x = 2;
                break;
            case Column.wall3:
                x = 3;
                break;

            // defaultは行わない.
        }

        return x;
    }

    /// <summary>
    /// 親のタグ識別によるオブジェクトのY座標設定
    /// </summary>
    /// <returns>Y座標</returns>
    private int setYPos()
    {
        int y = 0;

        // The parent's tag gives the row. The wall must have a parent, or reading parent.tag
        // throws.
        if(!EnumCommon.TryParse(this.gameObject.transform.parent.tag, out WallTag wallTag)){
            return Wall.Error;
        }

        switch (wallTag)
        {
            case WallTag.left1:
                y = 0;
                break;
            case WallTag.left2:
                y = 1;
                break;
            case WallTag.left3:
                y = 2;
                break;
            case WallTag.left4:
                y = 3;
                break;
            case WallTag.left5:
                y = 4;
                break;

                // defaultは行わない.
        }

        return y;
    }

    #endregion
}
