/*
 * Builds a Cols x Rows grid of BoardSlot prefab instances under the board, laid out within the
 * board's unit square and centered on its origin.
 */
using UnityEngine;

public class GenerateBoard
{
	public static BoardInfo GenerateNewBoard(Board board, float paddingRatio)
	{
		BoardInfo boardInfo = new BoardInfo();
		boardInfo.boardSlots = new BoardSlot[board.Cols, board.Rows];
		GameObject slotPrefab = Resources.Load<GameObject>("Prefabs/BoardSlot");
		// For example, 8 columns give a cellWidth of 0.125 and an offsetX of -0.4375, so column 0
		// sits at -0.4375 and column 7 at 0.4375. Padding uses cellWidth for both axes.
		float cellWidth = 1f / board.Cols;
		float cellHeight = 1f / board.Rows;
		float padding = cellWidth * paddingRatio;
		float offsetX = -(1f - cellWidth) / 2f;
		float offsetY = -(1f - cellHeight) / 2f;
		Vector3 localScale = new Vector3(cellWidth - padding, cellHeight - padding, 1f);
		for (int i = 0; i < board.Cols; i++)
		{
			for (int j = 0; j < board.Rows; j++)
			{
				GameObject slotObject = Object.Instantiate(slotPrefab);
				slotObject.transform.SetParent(board.transform);
				slotObject.name = "BoardSlot:C" + i + ":R" + j;
				slotObject.transform.localPosition = new Vector3(i * cellWidth + offsetX, j * cellHeight + offsetY, -0.5f);
				slotObject.transform.localScale = localScale;
				boardInfo.boardSlots[i, j] = slotObject.GetComponent<BoardSlot>();
				// Each slot stores its own grid coordinates, so a drop can be anchored from the
				// slot's collider alone.
				boardInfo.boardSlots[i, j].xPos = i;
				boardInfo.boardSlots[i, j].yPos = j;
			}
		}
		return boardInfo;
	}
}
