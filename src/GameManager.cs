/*
 * Runs the block-placement game. It keeps a row of waiting pieces at fixed spawn points, lets the
 * player drag one onto the board, and checks placement, line clears and game over. SelectIndex
 * picks a piece, and Update makes it follow the pointer. TryPlace starts the MainLogic coroutine,
 * which validates the drop, moves the tiles into board slots, refills the pieces once all are
 * used, then runs TryToFindMatch and CheckGameOver before recording an undo state. inMainLogic and
 * the static EnabledUndo guard that sequence so that a second drop or an undo cannot interleave
 * with it.
 */
using System.Collections;
using UnityEngine;
public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Holds one entry per spawn point in piecesPosition. A null entry means that piece has already
	/// been placed.
	/// </summary>
	[HideInInspector]
	public Piece[] pieces;
	public GameObject[] piecesPosition;

	[HideInInspector]
	public Piece SelectedPiece;

	public ColorManager ColorManager;

	public GameStateManager GameStateManager = new GameStateManager();
	public static bool EnabledInput = true;

	public static bool EnabledUndo = true;

	private bool inMainLogic = false;


	public static GameManager Instance;
	/// <summary>
	/// Old piece objects are destroyed before the array is reallocated. The undo history is cleared
	/// and currentState is set to null so that AddState records the fresh board as move 0 instead
	/// of pushing the old game into history.
	/// </summary>
	public static void Init()
	{
		Piece.FuturePieceIndex.Clear();
		Piece.FutureTileIndex.Clear();
		foreach (Piece piece in Instance.pieces)
		{
			if (piece != null)
			{
				Destroy(piece.gameObject);
			}
		}
		Instance.pieces = new Piece[Instance.piecesPosition.Length];
		Instance.TryToGenerateMore();
		HudManager.Instance.ClearScore();
		Instance.ClearBoard();
		Instance.GameStateManager.previousStates.Clear();
		Instance.GameStateManager.currentState = null;
		Instance.GameStateManager.AddState();
		HudManager.Instance.LoadHighscore();
		ADS.ShowBanner();
	}

    void Awake() 
	{
		// Capping the frame delta keeps the Lerp factors in Update below 1 after a stall: 0.05 *
		// 15 = 0.75.
		Time.maximumDeltaTime = 0.05f;
		Application.targetFrameRate = 60;

		// Instance is assigned in Awake because Start calls the static Init, which reads every
		// field through Instance.
		Instance = this;
	}

	void Start() 
	{
		pieces = new Piece[piecesPosition.Length];
		// The spawn markers only serve as position references, so their renderers are hidden.
		for (int i = 0; i < piecesPosition.Length; i ++) { piecesPosition[i].GetComponent<Renderer>().enabled = false; }

		GameUI.Instance.Init();
		Init();
	}

	/// <summary>
	/// New pieces are dealt only as a full set. If any slot still holds a piece, nothing happens.
	/// Each piece gets Init(-1, -1), unlike the undo path, which passes saved indices.
	/// </summary>
	public void TryToGenerateMore()
	{
		// If any pieces are still out, return
		for (int i = 0; i < pieces.Length; i ++) { if (pieces[i] != null) { return; } }

		// Generate new pieces
		for (int i = 0; i < piecesPosition.Length; i ++)
		{
			pieces[i] = ResourceManager.CreatePiece();
			pieces[i].Init(-1, -1);
            pieces[i].transform.position = piecesPosition[i].transform.position;
			pieces[i].transform.localScale = 0.6f * Vector3.one;
		}
	}

	void Update() 
	{
		for (int i = 0; i < pieces.Length; i ++)
		{
			Piece piece = pieces[i];
			if (piece != null)
			{
				float tempSpeed = 4.0f;
				// Idle pieces pulse around scale 0.6 by ±0.05. The selected piece grows to scale 1
				// and eases at speed 15 instead of 4.
				float tempScale = 0.6f + Mathf.Cos(Time.timeSinceLevelLoad * 3.0f) * 0.05f;
				Vector3 finalPosition = piecesPosition[i].transform.position;

				if (piece == SelectedPiece)
				{
					tempSpeed = 15f;
					tempScale = 1;

					// The drag target is offset from the pointer by two units along the camera's
					// forward direction flattened onto the XY plane, plus 0.2 along negative z.
					Vector3 offset = Camera.main.transform.forward;
					offset.z = 0;
					offset.Normalize();
					offset *= 2.0f;
					offset += new Vector3(0.0f, 0.0f, -0.2f);

					finalPosition = GetMousePosition() + offset;
				}
				
				// Lerp with deltaTime * speed closes a fixed fraction of the gap each frame. At 60
				// fps and speed 4 that is about 6.7% of the remaining distance.
				piece.transform.position = Vector3.Lerp(piece.transform.position, finalPosition, Time.deltaTime * tempSpeed);
				piece.transform.localScale = Vector3.Lerp(piece.transform.localScale, tempScale * Vector3.one, Time.deltaTime * tempSpeed);
			}
		}
	}

	/// <summary>
	/// Runs as a coroutine started by TryPlace, with inMainLogic already true and EnabledUndo
	/// false. Every exit path resets both flags.
	/// </summary>
	IEnumerator MainLogic() 
	{
		// There is a piece?
		if (SelectedPiece != null)
		{
			// The anchor slot is found by casting along +z from the piece's pivot through all
			// colliders. The first hit in the returned array whose name contains BoardSlot is
			// taken, and that slot receives tile offset (0,0).
			Ray ray = new Ray(SelectedPiece.transform.position, Vector3.forward);
			var hits = Physics.RaycastAll(ray);
			BoardSlot source = null;
			if (hits != null)
			{
				foreach (var hit in hits)
				{
					if (hit.collider.name.Contains("BoardSlot"))
					{
						source = hit.collider.GetComponent<BoardSlot>();
						break;
					}
				}
			}
			// A failed drop clears the selection, releases inMainLogic and re-enables undo before
			// exiting, so Update eases the piece back to its spawn point.
			if (source == null)
			{
				SelectedPiece = null;
				inMainLogic = false;
				EnabledUndo = true;

				SoundManager.Play(SoundManager.Instance.ClipBadMove);
				yield break;
			}
			
			// Verify if there is space for the piece
			
			var tempSlots = new System.Collections.Generic.List<BoardSlot>();
			// All tiles are checked before any tile moves, so a drop is all or nothing. For
			// example, a tile at offset (2,0) dropped on slot (8,3) of a board whose last column
			// is 8 needs slot (10,3), which GetSlot returns as null.
			foreach (Tile tile in SelectedPiece.tiles)
			{
				BoardSlot testSlot = GetSlot(tile.x + source.xPos, tile.y + source.yPos);
				if (testSlot == null)
				{
					SelectedPiece = null;
					inMainLogic = false;
					EnabledUndo = true;

					SoundManager.Play(SoundManager.Instance.ClipBadMove);
					yield break;
				}
				if (testSlot.tile != null)
				{
					SelectedPiece = null;
					inMainLogic = false;
					EnabledUndo = true;

					SoundManager.Play(SoundManager.Instance.ClipBadMove);
					yield break;
				}
				tempSlots.Add(testSlot);
			}
			
			SoundManager.Play(SoundManager.Instance.ClipPlaced);

			// Move all the tiles
			for (int i = 0; i < tempSlots.Count; i ++)
			{
				// tempSlots was filled in the same order as tiles, so index i pairs each tile with
				// its target slot. Each placed tile adds one point.
				Tile tile = SelectedPiece.tiles[i];
				BoardSlot slot = tempSlots[i];
				
				slot.tile = tile;
				tile.transform.SetParent(slot.transform);
				HudManager.Instance.IncreaseScore();
			}
			
			// Remove piece from list
			for (int i = 0; i < pieces.Length; i ++)
			{
				// The tiles were reparented to their slots above, so destroying the piece's
				// GameObject leaves them on the board.
				if (pieces[i] == SelectedPiece) { Destroy(pieces[i].gameObject); pieces[i] = null; }
			}
			
			// Refilling runs before the line check, so a new set can appear while clears are still
			// animating.
			TryToGenerateMore();
			
			SelectedPiece = null;
			
			// Check if lines are completed
			
			inMainLogic = false;
			
			// inMainLogic is already released, so a new drop can start during these waits.
			// EnabledUndo stays false until the state is recorded.
			yield return new WaitForSeconds(0.1f);
			
			yield return StartCoroutine(TryToFindMatch());
			yield return StartCoroutine(CheckGameOver());
			
			// The snapshot is taken only after clears and the game-over check, so undo history
			// holds the settled board.
			GameStateManager.AddState();
			EnabledUndo = true;
		}
		else{inMainLogic = false;
			EnabledUndo = true;

			}
	}
	
	/// <summary>
	/// A drop that arrives while MainLogic is still running is rejected, and its selection is
	/// cleared.
	/// </summary>
	public void TryPlace()
	{
		if (inMainLogic == false) 
		{
			inMainLogic = true;
			EnabledUndo = false;
			StartCoroutine(MainLogic());			
		}
		else 
		{
			SelectedPiece = null;
			SoundManager.Play(SoundManager.Instance.ClipBadMove);
		}
	}
	
	/// <summary>
	/// Polls each frame until no board tile is fading, then tries every remaining piece at every
	/// empty slot. A single fit anywhere keeps the game going. Game over is not triggered again if
	/// its screen is already visible.
	/// </summary>
	public IEnumerator CheckGameOver()
	{
		BoardSlot[,] slots = Board.boardInfo.boardSlots;
		// Wait for any animations to get done

		bool doneAnimation = false;
		while (doneAnimation == false)
		{
			doneAnimation = true;
			for (int x = 0; x < Board.Instance.Cols; x ++)
			{
				for (int y = 0; y < Board.Instance.Rows; y ++)
				{
					if (slots[x,y].tile != null && slots[x,y].tile.fading == true) { doneAnimation = false; }
				}
			}
			if (doneAnimation == false) 
			{
				yield return 0;
			}
		}

		// Check for game over

		bool shouldGameOver = true;

		foreach (Piece piece in pieces)
		{
			if (piece != null)
			{
				for (int x = 0; x < Board.Instance.Cols; x ++)
				{
					for (int y = 0; y < Board.Instance.Rows; y ++)
					{
						if (GetSlot (x, y).tile == null)
						{
							bool good = true;
							foreach (Tile tile in piece.tiles)
							{
								BoardSlot slot = GetSlot (tile.x + x, tile.y + y);
								// A piece fits only if every tile offset lands on an existing,
								// empty slot.
								if (slot == null || slot.tile != null) { good = false; }
							}
							if (good == true) { shouldGameOver = false; }
						}
					}
				}
			}
		}

		if (shouldGameOver == true && GameOverUI.Visible == false)
		{
			MarkGameOver();
		}

		yield return 0;
	}

	/// <summary>
	/// Full columns and rows are marked first and cleared together, so a crossing slot is listed
	/// twice but scored once, since a tile already rotating is not scored again.
	/// </summary>
	public IEnumerator TryToFindMatch()
	{
		BoardSlot[,] slots = Board.boardInfo.boardSlots;
		
		var killList = new System.Collections.Generic.List<BoardSlot>();
		
		for (int x = 0; x < Board.Instance.Cols; x ++)
		{
			bool good = true;
			for (int y = 0; y < Board.Instance.Rows; y ++)
			{
				// A marked slot blocks its whole line from being listed.
				if (slots[x,y].tile == null || slots[x,y].isMarked) { good = false; }
			}
			for (int y = 0; y < Board.Instance.Rows && good == true; y ++)
			{
				killList.Add (slots[x,y]);
			}
		}
		for (int y = 0; y < Board.Instance.Rows; y ++)
		{
			bool good = true;
			for (int x = 0; x < Board.Instance.Cols; x ++)
			{
				if (slots[x,y].tile == null || slots[x,y].isMarked) { good = false; }
			}
			for (int x = 0; x < Board.Instance.Cols && good == true; x ++)
			{
				killList.Add (slots[x,y]);
			}
		}

		foreach (BoardSlot slot in killList) 
		{
			slot.isMarked = true;
		}

		foreach (BoardSlot slot in killList)
		{
			// Each tile starts rotating with a 0.2 s fade countdown, and the tiles are staggered
			// by 0.02 s, so nine tiles take about 0.18 s to all start. A slot at the crossing of a
			// row and a column is skipped the second time.
			if (slot.tile != null && !slot.tile.rotating)
			{
				HudManager.Instance.IncreaseScore();
				slot.tile.rotating = true;
				slot.tile.fadeCountdown = 0.2f;

				SoundManager.Play(SoundManager.Instance.ClipBadMove);
				yield return new WaitForSeconds(0.02f);
			}
		}
		
		while(true)
		{
			for (int i = 0; i < killList.Count; i ++)
			{
				// Waits frame by frame until the tile reference of each listed slot becomes null.
				while (killList[i].tile != null) { yield return 0; }
			}
			break;
		}

		yield return 0;
	}

	/// <summary>
	/// Tiles are detached from their slots at once and left to shrink away. Disabling the Tile
	/// component stops its per-frame updates.
	/// </summary>
	public void ClearBoard()
	{
		BoardSlot[,] slots = Board.boardInfo.boardSlots;
		for (int x = 0; x < Board.Instance.Cols; x ++)
		{
			for (int y = 0; y < Board.Instance.Rows; y ++)
			{
				BoardSlot slot = GetSlot (x, y);
				if (slot.tile != null) 
				{ 
					slot.tile.gameObject.AddComponent<Shrink>(); 
					slot.tile.enabled = false;
					slot.tile = null;
				}
			}
		}
	}

	public bool OutOfBounds(int x, int y)
	{
		return (x < 0 || y < 0 || x >= Board.Instance.Cols || y >= Board.Instance.Rows);
	}

	/// <summary>
	/// Returns null for coordinates off the board. Callers use that null as the signal that a tile
	/// does not fit, rather than catching index errors.
	/// </summary>
	public BoardSlot GetSlot(int x, int y)
	{
		if (OutOfBounds(x, y)) { return null; }
		
		return Board.boardInfo.boardSlots[x, y];
	}

	/// <summary>
	/// Projects the pointer onto the z = 0 plane and returns the origin when the ray misses that
	/// plane.
	/// </summary>
	public Vector3 GetMousePosition()
	{
		var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		Plane plane = new Plane(Vector3.back, new Vector3(0, 0, 0));
		float rayLength;
		if (plane.Raycast(ray, out rayLength))
		{
			return ray.GetPoint(rayLength);
		}
		return Vector3.zero;
	}
	
	/// <summary>
	/// Selection is ignored while input is off or any overlay screen is showing. Selecting an index
	/// whose piece has been placed sets the selection to null.
	/// </summary>
	static public void SelectIndex(int index)
	{
		if (Instance != null && EnabledInput && !HomeUI.Visible && !MenuUI.Visible && !GameOverUI.Visible)
		{
			SoundManager.Play(SoundManager.Instance.ClipPickup);
			Instance.SelectedPiece = Instance.pieces[index];
		}
	}
	
	public bool HasPiece(int index)
	{
		return pieces[index] != null;
	}
	
	static public bool HasPreviousState()
	{
		if (Instance != null)
		{
			return Instance.GameStateManager.previousStates.Count > 0;
		}
		return false;
	}
	
	/// <summary>
	/// Reports the score and the static move count, counts the game, saves the high score, then
	/// switches to the game-over screen.
	/// </summary>
	public void MarkGameOver()
	{
		GPGS.UnlockAchievements(HudManager.Instance.Score, GameStateManager.Move);
		GPGS.IncrementGameCount();

		SelectedPiece = null;
		HudManager.Instance.SaveHighscore();
		HomeUI.Instance.SetVisible(false, 1.0f);
		MenuUI.Instance.SetVisible(false, 1.0f);
		GameUI.Instance.SetVisible(false, 0.0f);
		GameOverUI.Instance.SetVisible(true, 0.0f);
	}
}
