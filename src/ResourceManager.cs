/*
 * Instantiates piece and tile prefabs, loading each prefab from Resources on first use and caching
 * it in a static field.
 */
using UnityEngine;

public class ResourceManager
{
	static private GameObject PiecePrefab = null;
	static private GameObject TilePrefab;

	static public Piece CreatePiece()
	{
		if (PiecePrefab == null) { PiecePrefab = Resources.Load<GameObject>("Prefabs/Piece"); }
		
		Piece piece = MonoBehaviour.Instantiate<GameObject>(PiecePrefab).GetComponent<Piece>();
		return piece;
	}
	
	static public Tile CreateTile(Transform parent, int x, int y)
	{
		if (TilePrefab == null) { TilePrefab = Resources.Load<GameObject>("Prefabs/Tile"); }
		
		Tile tile = MonoBehaviour.Instantiate<GameObject>(TilePrefab).GetComponent<Tile>();
		
		float tileSize = Board.Instance.GetTileSize();
		
		tile.x = x;
		tile.y = y;
		tile.transform.SetParent(parent);
		// Tiles are placed in parent space at grid coordinate times tile size, at z -0.1, and
		// scaled to 90% of the tile size, which leaves a gap between them.
		tile.transform.localPosition = new Vector3(x * tileSize, y * tileSize, -0.1f);
		tile.transform.localScale = new Vector3(tileSize, tileSize, tileSize) * 0.9f;
		
		return tile;
	}
}
