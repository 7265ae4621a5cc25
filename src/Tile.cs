/*
 * Holds per-tile state: an optional spin about Z at 300 degrees per second, and a delayed fade
 * that shrinks the tile to nothing. BoardSlot watches size and destroys the tile once it reaches
 * zero.
 */
using UnityEngine;

public class Tile : MonoBehaviour
{
	public int x, y;
	public Color color;
	public int tileType;
	public bool rotating;
	private float rotationZ;
	
	public bool fading;
	/// <summary>
	/// A value at or below zero runs no countdown; a positive value counts down in seconds, then
	/// starts fading.
	/// </summary>
	public float fadeCountdown = -1;
	public float size = 1f;

	public void Update()
	{
		if(rotating == true)
		{
			transform.localRotation = Quaternion.Euler(0, 0, rotationZ += Time.deltaTime * 300);
		}
		
		if(fadeCountdown > 0)
		{
			fadeCountdown -= Time.deltaTime;
			if(fadeCountdown <= 0)
			{
				fading = true;
			}
		}
		
		if(fading == true)
		{
			// Drops 2 per second, so from 1 it takes half a second, clamped at 0.
			size = Mathf.Max(0f, size - Time.deltaTime * 2f);
			transform.localScale = new Vector3(0.9f, 0.9f, 0.09f) * size;
		}
	}
}
