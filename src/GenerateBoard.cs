using UnityEngine;

/// <summary>
/// Builds the slot grid inside the board's unit square, centred on its origin.
/// </summary>
public class GenerateBoard
{
	public static BoardInfo GenerateNewBoard(Board board, float paddingRatio)
	{
		BoardInfo boardInfo = new BoardInfo();
		boardInfo.boardSlots = new BoardSlot[board.Cols, board.Rows];
		GameObject original = Resources.Load<GameObject>("Prefabs/BoardSlot");
		// Example: 8 columns give a cell width of 0.125, and with paddingRatio 0.1 each slot is
		// 0.1125 wide.
		float num = 1f / (float)board.Cols;
		float num2 = 1f / (float)board.Rows;
		float num3 = num * paddingRatio;
		// Offset that centres cell 0; with 8 columns it is -0.4375, so cell 7 sits at +0.4375.
		float num4 = (0f - (1f - num)) / 2f;
		float num5 = (0f - (1f - num2)) / 2f;
		Vector3 localScale = new Vector3(num - num3, num2 - num3, 1f);
		for (int i = 0; i < board.Cols; i++)
		{
			for (int j = 0; j < board.Rows; j++)
			{
				GameObject gameObject = Object.Instantiate(original);
				gameObject.transform.SetParent(board.transform);
				// The name must contain "BoardSlot"; placement raycasts match colliders by that
				// text.
				gameObject.gameObject.name = "BoardSlot:C" + i + ":R" + j;
				gameObject.transform.localPosition = new Vector3((float)i * num + num4, (float)j * num2 + num5, -0.5f);
				gameObject.transform.localScale = localScale;
				boardInfo.boardSlots[i, j] = gameObject.GetComponent<BoardSlot>();
				boardInfo.boardSlots[i, j].xPos = i;
				boardInfo.boardSlots[i, j].yPos = j;
			}
		}
		return boardInfo;
	}
}
