using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Snapshots of the board, the tray pieces and the score, kept so one move can be undone.
/// </summary>
public class GameStateManager
{
	public class GameState
	{
		/// <summary>
		/// Indexed [col, row]; -1 marks an empty slot, otherwise the tile's type, which also
		/// selects its colour on restore.
		/// </summary>
		public int[,] tileIndex;

		/// <summary>
		/// Per tray position, the piece pattern or -1 for an empty position; pieceTileIndex follows
		/// the same layout.
		/// </summary>
		public int[] pieceIndex;
		public int[] pieceTileIndex;

		public int score;
	}

	/// <summary>
	/// With MaxUndo 1, previousStates holds at most one snapshot, so only the last move can be
	/// undone.
	/// </summary>
	public static int MaxUndo = 1;
	/// <summary>
	/// Static move counter; reset only when AddState runs with no current state, which
	/// GameManager.Init forces.
	/// </summary>
	public static int Move = 0;
	
	public GameState currentState;
	public List<GameState> previousStates = new List<GameState>();

	/// <summary>
	/// Pushes the current snapshot as history and captures a fresh one; call after a move has fully
	/// settled, including clears.
	/// </summary>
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
		int num = GameManager.Instance.pieces.Length;
		currentState.pieceIndex = new int[num];
		currentState.pieceTileIndex = new int[num];
		for (int k = 0; k < num; k++)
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
		// Drops the oldest snapshots until at most MaxUndo remain.
		for (; previousStates.Count > MaxUndo; previousStates.RemoveAt(0))
		{
		}
	}

	/// <summary>
	/// Restores the newest snapshot, rebuilding only the slots and tray positions whose index
	/// differs from the current snapshot.
	/// </summary>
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
					if (gameState.tileIndex[i, j] == currentState.tileIndex[i, j])
					{
						continue;
					}
					// The old tile shrinks away and is detached at once, so the slot is free
					// before a tile is recreated in it.
					if (currentState.tileIndex[i, j] != -1)
					{
						BoardSlot boardSlot = boardSlots[i, j];
						boardSlot.tile.enabled = false;
						boardSlot.tile.gameObject.AddComponent<Shrink>();
						boardSlot.tile = null;
					}
					if (gameState.tileIndex[i, j] != -1)
					{
						BoardSlot boardSlot2 = boardSlots[i, j];
						int num = gameState.tileIndex[i, j];
						Color color = GameManager.Instance.ColorManager.GetColor(num);
						boardSlot2.tile = ResourceManager.CreateTile(boardSlot2.transform, i, j);
						boardSlot2.tile.tileType = num;
						boardSlot2.tile.color = color;
						boardSlot2.tile.gameObject.GetComponent<Renderer>().material.color = color;
					}
				}
			}
			Piece[] pieces = GameManager.Instance.pieces;
			GameObject[] array = GameManager.Instance.piecesPosition;
			int num2 = pieces.Length;
			// Runs backwards so pieces handed back through AddFuturePiece are queued in reverse
			// order of position.
			for (int num3 = num2 - 1; num3 >= 0; num3--)
			{
				if (gameState.pieceIndex[num3] != currentState.pieceIndex[num3])
				{
					if (currentState.pieceIndex[num3] != -1)
					{
						pieces[num3].enabled = false;
						pieces[num3].gameObject.AddComponent<Shrink>();
						pieces[num3] = null;
						Piece.AddFuturePiece(currentState.pieceIndex[num3], currentState.pieceTileIndex[num3]);
					}
					if (gameState.pieceIndex[num3] != -1)
					{
						pieces[num3] = ResourceManager.CreatePiece();
						pieces[num3].Init(gameState.pieceIndex[num3], gameState.pieceTileIndex[num3]);
						pieces[num3].transform.position = array[num3].transform.position;
						pieces[num3].transform.localScale = 0.6f * Vector3.one;
					}
				}
			}
			HudManager.Instance.Score = gameState.score;
			// The restored snapshot becomes current again, so a later AddState pushes it back as
			// history.
			currentState = gameState;
		}
	}
}
