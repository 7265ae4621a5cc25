/*
 * Keeps snapshots of the board, the waiting pieces and the score for undo. AddState pushes the
 * current snapshot into previousStates, captures a new one and trims history to MaxUndo entries.
 * UndoState pops the latest snapshot, rebuilds only the slots and pieces that differ from it, then
 * makes it current. Move is a static counter that AddState resets to 0 whenever it runs with no
 * current state.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameStateManager
{
	/// <summary>
	/// Uses -1 for an empty slot or an already placed piece. Other values are tile types and piece
	/// pattern or tile indices.
	/// </summary>
	public class GameState
	{
		public int[,] tileIndex;

		public int[] pieceIndex;
		public int[] pieceTileIndex;

		public int score;
	}

	/// <summary>
	/// With MaxUndo = 1 only one step back is possible: after two placements, history holds only
	/// the state after the first.
	/// </summary>
	public static int MaxUndo = 1;
	public static int Move = 0;
	
	public GameState currentState;
	public List<GameState> previousStates = new List<GameState>();

	public void AddState()
	{
		if (currentState != null)
		{
			previousStates.Add(currentState);
			Move += 1;
		}
		else
		{
			Move = 0;
		}
		currentState = new GameState();
		int cols = Board.Instance.Cols;
		int rows = Board.Instance.Rows;
		BoardSlot[,] boardSlots = Board.boardInfo.boardSlots;
		currentState.tileIndex = new int[cols, rows];
		for (int i = 0; i < cols; i++)
		{
			for (int j = 0; j < rows; j++)
			{
				if (boardSlots[i, j].tile != null)
				{
					currentState.tileIndex[i, j] = boardSlots[i, j].tile.tileType;
				}
				else
				{
					currentState.tileIndex[i, j] = -1;
				}
			}
		}
		int count = GameManager.Instance.pieces.Length;
		currentState.pieceIndex = new int[count];
		currentState.pieceTileIndex = new int[count];
		for (int k = 0; k < count; k++)
		{
			Piece piece = GameManager.Instance.pieces[k];
			if (piece != null)
			{
				currentState.pieceIndex[k] = piece.patternIndex;
				currentState.pieceTileIndex[k] = piece.tileIndex;
				continue;
			}
			currentState.pieceIndex[k] = -1;
			currentState.pieceTileIndex[k] = -1;
		}
		currentState.score = HudManager.Instance.Score;
		while (previousStates.Count > MaxUndo)
		{
			previousStates.RemoveAt(0);
		}
	}

	public void UndoState()
	{
		if (previousStates.Count > 0)
		{
			Move -= 1;
			SoundManager.Play(SoundManager.Instance.ClipUndo);
			GameState gameState = previousStates[previousStates.Count - 1];
			previousStates.RemoveAt(previousStates.Count - 1);
			int cols = Board.Instance.Cols;
			int rows = Board.Instance.Rows;
			BoardSlot[,] boardSlots = Board.boardInfo.boardSlots;
			for (int i = 0; i < cols; i++)
			{
				for (int j = 0; j < rows; j++)
				{
					// Slots that did not change are skipped, so tiles left untouched keep their
					// objects.
					if (gameState.tileIndex[i, j] == currentState.tileIndex[i, j])
					{
						continue;
					}
					// A differing slot first drops its current tile with a shrink, then gets a new
					// tile built from the saved type and its color.
					if (currentState.tileIndex[i, j] != -1)
					{
						BoardSlot boardSlot = boardSlots[i, j];
						boardSlot.tile.enabled = false;
						boardSlot.tile.gameObject.AddComponent<Shrink>();
						boardSlot.tile = null;
					}
					if (gameState.tileIndex[i, j] != -1)
					{
						BoardSlot boardSlot = boardSlots[i, j];
						int tileType = gameState.tileIndex[i, j];
						Color color = GameManager.Instance.ColorManager.GetColor(tileType);
						boardSlot.tile = ResourceManager.CreateTile(boardSlot.transform, i, j);
						boardSlot.tile.tileType = tileType;
						boardSlot.tile.color = color;
						boardSlot.tile.gameObject.GetComponent<Renderer>().material.color = color;
					}
				}
			}
			Piece[] pieces = GameManager.Instance.pieces;
			GameObject[] piecesPosition = GameManager.Instance.piecesPosition;
			// Pieces removed by undo are passed to Piece.AddFuturePiece with their pattern and
			// tile index before the saved piece is recreated in their place.
			for (int i = pieces.Length - 1; i >= 0; i--)
			{
				if (gameState.pieceIndex[i] != currentState.pieceIndex[i])
				{
					if (currentState.pieceIndex[i] != -1)
					{
						pieces[i].enabled = false;
						pieces[i].gameObject.AddComponent<Shrink>();
						pieces[i] = null;
						Piece.AddFuturePiece(currentState.pieceIndex[i], currentState.pieceTileIndex[i]);
					}
					if (gameState.pieceIndex[i] != -1)
					{
						pieces[i] = ResourceManager.CreatePiece();
						pieces[i].Init(gameState.pieceIndex[i], gameState.pieceTileIndex[i]);
						pieces[i].transform.position = piecesPosition[i].transform.position;
						pieces[i].transform.localScale = 0.6f * Vector3.one;
					}
				}
			}
			// HudManager then steps its displayed score one point per frame toward the restored
			// value.
			HudManager.Instance.Score = gameState.score;
			currentState = gameState;
		}
	}
}
