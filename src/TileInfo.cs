/*
 * Plain data holder for a tile's grid coordinates and color, white by default.
 */
using UnityEngine;

public class TileInfo
{
	public int x, y;
	public Color color = Color.white;
}
