/*
 * Pairs a color with an integer index, as plain data.
 */
using UnityEngine;

public class ColorInfo
{
	public int index;
	public Color color;
}
