/*
 * Gives a grid cell its table coordinates from scene tags and registers it in the shared stage
 * cell table during Awake, so other code can look a cell up by index and read or set the item and
 * door stored there. X comes from the cell's own tag parsed as a Row name, and Y from its parent's
 * tag parsed as a Column name; a tag that does not parse stops registration.
 */
using UnityEngine;

// セルのクラス
public class Cell : MonoBehaviour
{

    // セル(X,Y)に格納されているもの
    public Item item { get; set; }

    public Door door { get; set; }

    public int X { get; private set; }

    public int Y { get; private set; }

    /// <summary>
    /// Sentinel returned by the position parsers; real indices start at 0, so it cannot be mistaken
    /// for one.
    /// </summary>
    private const int Error = -1;

    public enum Column
    {
        column1,
        column2,
        column3,
        column4,
        column5,
        column6
    }

    public enum Row
    {
        row1,
        row2,
        row3,
        row4,
        row5
    }

    public Stage stage;

    // Use this for initialization
    void Awake()
    {

        // X is parsed before Y, and either failure returns before the table write, leaving -1 in
        // that property and the cell out of stage.cellTable.
        X = setXPos();
        if (X == Error)
        {
            return;
        }
        Y = setYPos(X);
        if (Y == Error)
        {
            return;
        }

        // ステージにセルを登録
        stage.cellTable[X, Y] = this;
    }


    /// <summary>
    /// 列の設定.
    /// </summary>
    int setXPos()
    {
        int x = 0;
        Row row;
        if (!EnumCommon.TryParse<Row>(this.gameObject.tag, out row))
        {
            return Error;
        }

        // Maps the Row names in order to 0 to 4, so a cell tagged row3 gets X = 2.
        switch (row)
        {
            case Row.row1:
                x = 0;
                break;
            case Row.row2:
                x = 1;
                break;
            case Row.row3:
                x = 2;
                break;
            case Row.row4:
                x = 3;
                break;
            case Row.row5:
                x = 4;
                break;
        }

        return x;
    }

    /// <summary>
    /// 列の設定.
    /// </summary>
    int setYPos(int x)
    {
        int y = 0;

        Column column;
        if (!EnumCommon.TryParse<Column>(this.gameObject.transform.parent.tag, out column))
        {
            return Error;
        }

        // Column names map in order to 0 to 5, so a parent tagged column6 yields Y = 5.
        switch (column)
        {
            case Column.column1:
                y = 0;
                break;
            case Column.column2:
                y = 1;
                break;
            case Column.column3:
                y = 2;
                break;
            case Column.column4:
                y = 3;
                break;
            case Column.column5:
                y = 4;
                break;
            case Column.column6:
                y = 5;
                break;
        }

        return y;
    }
}
