/*
 * Looks up configured colors by index, which must lie within the array.
 */
using UnityEngine;

public class ColorManager : MonoBehaviour
{
	public Color[] colors;

	public Color GetColor(int index)
	{
		return colors[index];
	}
}
