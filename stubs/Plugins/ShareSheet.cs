// Stand-in for the device's share sheet: it logs the file it was handed.
using UnityEngine;

public static class ShareSheet
{
	public static void Share(string path)
	{
		Debug.Log("Share sheet: " + path);
	}
}
