/*
 * Holds the board's size settings, publishes itself and the generated board info through static
 * fields on Awake, and reports tile size.
 */
using UnityEngine;

public class Board : MonoBehaviour
{
	public int Rows, Cols;
	public float TilePaddingRatio;
	public bool ShowBoard;
	public Renderer BoardRenderer;
	public static BoardInfo boardInfo;
	public static Board Instance;

	public void Awake()
	{
		Instance = this;
		Initialize();
	}

	public void Initialize()
	{
		boardInfo = GenerateBoard.GenerateNewBoard(this, TilePaddingRatio);
		GetComponent<Renderer>().enabled = ShowBoard;
	}

	public float GetTileSize()
	{
		// Renderer width split evenly over the columns, e.g. width 8 with Cols 8 gives 1.
		return BoardRenderer.bounds.size.x / Cols;
	}
}
