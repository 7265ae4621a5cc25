/*
 * Builds pieces made of tiles from a shared table of shape patterns that is filled lazily on first
 * use. Init takes a pattern index and a color index from the caller, from a shared queue of future
 * pieces, or at random, in that order of preference. It then creates one tile per offset in the
 * pattern, colors it and makes it grow in. The table and the queues are static, so all pieces
 * share them.
 */
using System.Collections.Generic;
using UnityEngine;

public class Piece : MonoBehaviour 
{
    /// <summary>
    /// Each entry lists tile offsets relative to the piece's origin; CreatePrefabs fills it once.
    /// </summary>
    private static List<List<Point>> patterns = new List<List<Point>>();
    private static bool created = false;
    /// <summary>
    /// Scratch list for the pattern being built; CreatePattern moves it into patterns and starts a
    /// new one.
    /// </summary>
    private static List<Point> buffer = new List<Point>();

	public int patternIndex;
    public int tileIndex;
	
	public static List<int> FuturePieceIndex = new List<int>();
	public static List<int> FutureTileIndex = new List<int>();
	public List<Tile> tiles = new List<Tile>();
	
	/// <summary>
	/// Inserts at the front, and Init also reads from the front, so the piece added last is the
	/// next one used.
	/// </summary>
	public static void AddFuturePiece(int _pieceIndex, int _tileIndex)
	{
		FuturePieceIndex.Insert(0, _pieceIndex);
		FutureTileIndex.Insert(0, _tileIndex);
	}
	
	private static void CreatePrefabs()
	{
		if(created == false)
        {
	        // Patterns 0 and 1 are the same single tile, so a random pick chooses a single tile
	        // twice as often as any other shape.
	        Add(0, 0); CreatePattern();
	        Add(0, 0); CreatePattern();
			
			// Three-tile corners around the origin, one for each quadrant.
			Add(0, 0); Add(-1, 0); Add(0, 1); CreatePattern();
			Add(0, 0); Add(-1, 0); Add(0, -1); CreatePattern();
			Add(0, 0); Add(1, 0); Add(0, 1); CreatePattern();
			Add(0, 0); Add(1, 0); Add(0, -1); CreatePattern();
	        
			for(int x = 0; x <= 1; x++)
				for(int y = 0; y <= 1; y++)
					Add(x, y);
			CreatePattern(); //square tile
			
			// Horizontal bars of 2 to 5 tiles, then vertical bars of the same lengths.
			for(int x = 0; x <= 1; x++)
				Add(x , 0);
			CreatePattern();

			for(int x = -1; x <= 1; x++)
				Add(x , 0);
			CreatePattern();

			for(int x = -1; x <= 2; x++)
				Add(x , 0);
			CreatePattern();

			for(int x = -2; x <= 2; x++)
				Add(x , 0);
			CreatePattern();
			
			for(int y = 0; y <= 1; y++)
				Add(0 , y);
			CreatePattern();

			for(int y = -1; y <= 1; y++)
				Add(0 , y);
			CreatePattern();

			for(int y = -1; y <= 2; y++)
				Add(0 , y);
			CreatePattern();

			for(int y = -2; y <= 2; y++)
				Add(0 , y);
			CreatePattern();
			
			// Four-tile L shapes, each a three-tile line with one tile next to an end, in eight
			// orientations; the table ends with 23 patterns, indices 0 to 22.
			Add(-1, 0); Add(0, 0); Add(1, 0); Add(1, -1); CreatePattern();
			Add(-1, 0); Add(0, 0); Add(1, 0); Add(1, 1); CreatePattern();
			Add(-1, 0); Add(-1, -1); Add(0, 0); Add(1, 0); CreatePattern();
			Add(-1, 0); Add(-1, 1); Add(0, 0); Add(1, 0); CreatePattern();
			Add(0, 0); Add(0, 1); Add(-1, 1); Add(0, -1); CreatePattern();
			Add(0, 0); Add(0, 1); Add(1, 1); Add(0, -1); CreatePattern();
			Add(0, 0); Add(0, 1); Add(0, -1); Add(-1, -1); CreatePattern();
			Add(0, 0); Add(0, 1); Add(0, -1); Add(1, -1); CreatePattern();
	
	        created = true;
        }
    }

    private static void Add(int x, int y)
    {
        buffer.Add(new Point(x, y));
    }

    private static void CreatePattern()
    {
        // The list itself is stored, so buffer has to be replaced rather than cleared, or all
        // stored patterns would share one list.
        patterns.Add(buffer);
        buffer = new List<Point>();
    }

    private void Awake()
    {

    }

    public void Init(int _patternIndex = -1, int _tileIndex = -1)
    {
        CreatePrefabs();
		// -1 means take the next queued index if one exists; an index that is still -1 is then
		// drawn at random.
		if(_patternIndex == -1)
		{
			if(FuturePieceIndex.Count > 0)
			{
				_patternIndex = FuturePieceIndex[0];
				FuturePieceIndex.RemoveAt(0);
			}
		}
		if(_tileIndex == -1)
		{
			if(FutureTileIndex.Count > 0)
			{
				_tileIndex = FutureTileIndex[0];
				FutureTileIndex.RemoveAt(0);
			}
		}
		
		// Integer Random.Range excludes the upper bound, so any of the 23 patterns can be drawn.
		patternIndex = _patternIndex != -1 ? _patternIndex : Random.Range(0, patterns.Count);
        tileIndex = _tileIndex != -1 ? _tileIndex : Random.Range(0, GameManager.Instance.ColorManager.colors.Length);

		List<Point> pattern = patterns[patternIndex];

		Color color = GameManager.Instance.ColorManager.GetColor(tileIndex);
		// Forces full opacity whatever alpha the color manager returns.
		color.a = 1;
        foreach (Point p in pattern)
        {
			Tile tile = ResourceManager.CreateTile(transform, p.x, p.y);
			tile.tileType = tileIndex;
            tile.color = color;
			tile.gameObject.GetComponent<Renderer>().material.color = color;
			
			// Each new tile grows from zero to the scale CreateTile gave it.
			tile.gameObject.AddComponent<Grow>().Init();
			tiles.Add(tile);
        }
    }
}
