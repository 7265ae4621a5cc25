// Stand-in for the device's share sheet: it logs and keeps the file it was handed.
using UnityEngine;

public static class ShareSheet
{
	public static string LastShared { get; private set; }

	public static void Share(string path)
	{
		LastShared = path;
		Debug.Log("Share sheet: " + path);
	}
}
