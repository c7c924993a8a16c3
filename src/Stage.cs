/*
 * A stage holds cell, floor and wall grids and publishes the x positions of the outermost stages
 * through static fields shared by all stages. Awake only allocates the grids, so every element
 * starts null: 5x5 cells, 5x5 floors and 4x5 walls. Start records the stage's x as leftmost,
 * rightmost or both, according to its kind.
 */
using UnityEngine;


/// <summary>ステージ全体の情報を持つ</summary>
public class Stage : MonoBehaviour
{
    /// <summary>
    /// Middle sets neither static x position in Start.
    /// </summary>
    public enum StageKind
    {
        NonScroll,
        Left,
        Middle,
        Right
    }

	[SerializeField]
	public StageKind myKind;

    // ステージ内のセルの総数横1列.
    const int CELL_WIDTH_COUNT = 5;
    // ステージ内のセルの総数縦1列.
    const int CELL_HEIGHT_COUNT = 5;

    // ステージ内のフロアの総数横1列.
    const int FLOOR_WIDTH_COUNT = 5;
    // ステージ内のフロアの総数縦1列.
    const int FLOOR_HEIGHT_COUNT = 5;

    // ステージ内の壁の総数横1列.
    const int WALL_WIDTH_COUNT = 4;
    // ステージ内の壁の総数縦1列.
    const int WALL_HEIGHT_COUNT = 5;

	const string Flashing = "Flashing";	// ボタン点滅用文字列定数

    // ステージ内のセル.
    public Cell[,] cellTable { get; private set; }
    // ステージ内のフロア.
    public Floor[,] floorTable { get; private set; }
    // ステージ内の壁.
    public Wall[,] wallTable { get; private set; }

	public static float MostLeftXPosition;		// 一番左のステージの座標
	public static float MostRightXPosition;		// 一番右のステージの座標
	public static bool MostLeftUnderWallBeing;	// 一番左の下層の壁のフラグ
	public static bool MostRightUnderWallBeing;	// 一番右の下層の壁のフラグ

	void Awake()
	{
		// Every Stage resets these shared flags in its Awake, so each stage that wakes clears them
		// again.
		MostLeftUnderWallBeing = false;
		MostRightUnderWallBeing = false;

		wallTable = new Wall[WALL_WIDTH_COUNT    , WALL_HEIGHT_COUNT];
		floorTable = new Floor[FLOOR_WIDTH_COUNT  , FLOOR_HEIGHT_COUNT];
		cellTable = new Cell[CELL_WIDTH_COUNT , CELL_HEIGHT_COUNT];
	}

	void Start()
	{
		switch (myKind)
		{
			case StageKind.Left:
			{
				MostLeftXPosition = transform.position.x;
				break;
			}

			case StageKind.Right:
			{
				MostRightXPosition = transform.position.x;
				break;
			}

			case StageKind.NonScroll:
			{
				MostLeftXPosition = transform.position.x;
				MostRightXPosition = transform.position.x;
				break;
			}
		}
	}
}
