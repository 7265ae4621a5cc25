using System.IO;
using UnityEngine;

/// <summary>
/// Captures the screen into persistentDataPath and hands the file to the device's share sheet.
/// </summary>
public class ShareManager
{
	const string FileName = "screenshot.png";

	public static void OnButtonPressed_Share()
	{
		ScreenCapture.CaptureScreenshot(FileName);
		ShareSheet.Share(Path.Combine(Application.persistentDataPath, FileName));
	}
}
