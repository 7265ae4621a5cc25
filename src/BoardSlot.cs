/*
 * Each frame the slot eases its tile toward a fixed local position and full scale, and destroys
 * the tile and frees the slot once the tile is fading and its size has reached zero.
 */
using UnityEngine;

public class BoardSlot : MonoBehaviour
{
	public int xPos, yPos;
	public Tile tile;

	public bool isMarked;

	public void Update()
	{
		if(tile != null)
		{
			tile.transform.localPosition = Vector3.Lerp(tile.transform.localPosition, new Vector3(0, 0, -0.045f), Time.deltaTime * 14);
			
			if(tile.fading == true)
			{
				if(tile.size <= 0)
				{
					Destroy(tile.gameObject);
					tile = null;
					isMarked = false;
				}
			}
			else
			{
				tile.transform.localScale = Vector3.Lerp(tile.transform.localScale, new Vector3(0.9f, 0.9f, 0.09f), Time.deltaTime * 14);
			}
		}
	}
}
