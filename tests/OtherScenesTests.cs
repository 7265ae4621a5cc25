/*
 * Tests load the gpgs and blur scenes through Play.Load and drive them with press, hold and key
 * commands via Stage.Run, then check the returned log, the blur material value and
 * Application.QuitCalled. Other tests build a bare orthographic camera with SceneCamera and step
 * Frame.Run to check FlyOff and RotateUI. They also call TextureOverlap.FindOverlap directly, and
 * set mouse and touch state on Input for Util. The gpgs tests share the current room of
 * GoogleGPGS.Instance(), so what the message buttons log depends on whether a quick game was
 * started or the room was left first.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The gpgs and blur scenes, and the parts that a scene attaches.</summary>
public class OtherScenesTests
{
	/// <summary>
	/// Only drawn elements flagged as buttons count, and newlines become spaces so each label can
	/// be used as one "press" command.
	/// </summary>
	static string[] Labels() => GUI.Drawn.Where(d => d.button).Select(d => d.text.Replace('\n', ' ')).ToArray();

	[Fact]
	public void EveryGpgsButtonCallsTheGamesServicesAndEscapeQuits()
	{
		Stage stage = Play.Load("gpgs");
		Assert.Equal(24, Labels().Length);
		// Each of the 24 labels is pressed once, in the order the scene drew them.
		string log = stage.Run(Labels().Select(l => "press " + l).ToArray());
		foreach (string call in new[] { "signed in", "signed out", "leaderboard your_leaderboard_id has", "top 20 of your_leaderboard_id (ALL_TIME, PUBLIC)",
			"local-player on your_leaderboard_id", "loaded achievements", "leaderboards: [", "achievements: unlocked", "IsUserLoggedIn: False",
			"score 100 submitted to your_leaderboard_id", "achievement_id_to_be_unlocked unlocked", "achievement_id_to_be_incremented at",
			"invitation inbox", "left room-", "cloud slot 0 saved [1,2,3,4,5,6,7,8]",
			"cloud slot 0 holds [1,2,3,4,5,6,7,8]", "saved games: none", "game saved: Saved game [1,2,3,4,5,6,7,8]" })
			Assert.Contains(call, log);
		// The trailing line break pins the end of the line, so the room holds exactly these two
		// participants under either line ending.
		Assert.Matches("quick game for 1-1 opponents: opened room-\\d+ holding local-player, opponent-1\\r?\\n", log);
		Assert.Matches("invite 1-1 players: opened room-\\d+ holding local-player, opponent-1\\r?\\n", log);
		// The room was left before the message buttons, so none of them sent anything.
		Assert.DoesNotContain("message in", log);
		stage.Run("key Escape");
		Assert.True(Application.QuitCalled);
	}

	[Fact]
	public void MessagesGoToTheRoomsOpponentsASendOnlyToTheFirstOtherAndNothingWithoutARoom()
	{
		Stage stage = Play.Load("gpgs");
		string[] messages = { "press Send Reliable Message", "press Send Unreliable Message", "press Broadcast Reliable Message", "press Broadcast Unreliable Message" };
		// With no room yet, none of the four sends logs anything.
		Assert.Equal("", stage.Run(messages));
		stage.Run("press Start QuickGame");
		string id = GoogleGPGS.Instance().GetCurrentRoom().roomId;
		// In a 1-1 quick game all four buttons, single or broadcast, reach only opponent-1, one
		// log line each.
		Assert.Equal(new[] { "reliable", "unreliable", "reliable", "unreliable" }.Select(k => "GPGS: " + k + " message in " + id + " [1,2,3,4,5,6,7,8] to opponent-1"),
			stage.Run(messages).Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
		stage.Run("press Leave Room");
		Assert.Equal("", stage.Run(messages));

		// A room of two opponents, with an empty seat before them: a send skips it and the local player.
		GoogleGPGS.Instance().StartQuickGame(2, 2, 0);
		GoogleRoom room = GoogleGPGS.Instance().GetCurrentRoom();
		// The null at index 1 is an empty seat right after the local player; the checks below show
		// a single send still picks opponent-1, while a broadcast lists both opponents.
		room.participants.Insert(1, null);
		string log = stage.Run(messages);
		// The trailing NewLine proves this send names opponent-1 alone.
		Assert.Contains("GPGS: reliable message in " + room.roomId + " [1,2,3,4,5,6,7,8] to opponent-1" + Environment.NewLine, log);
		Assert.Contains("GPGS: unreliable message in " + room.roomId + " [1,2,3,4,5,6,7,8] to opponent-1" + Environment.NewLine, log);
		Assert.Contains("GPGS: reliable message in " + room.roomId + " [1,2,3,4,5,6,7,8] to opponent-1, opponent-2", log);
		Assert.Contains("GPGS: unreliable message in " + room.roomId + " [1,2,3,4,5,6,7,8] to opponent-1, opponent-2", log);
		// Leaves the room so the shared GoogleGPGS instance holds none afterwards.
		stage.Run("press Leave Room");
	}

	[Fact]
	public void BlurRisesWithUpToTwentyFallsWithDownToZeroAndUpWinsOverDown()
	{
		Stage stage = Play.Load("blur");
		// The value rises one unit per 60 frames, so 90 frames give 1.5.
		stage.Run("hold Up 90");
		Assert.Equal(1.5f, stage.BlurPlane.material.GetFloat("_blurSizeXY"), 2);
		// The one drawn label ends with the same float the material holds.
		Assert.EndsWith("Current value: " + stage.BlurPlane.material.GetFloat("_blurSizeXY"), GUI.Drawn.Single().text);
		stage.Run("hold Up 1500");
		Assert.Equal(20f, stage.BlurPlane.material.GetFloat("_blurSizeXY"));
		// With both buttons held for 60 frames the value stays at 20, so Up wins.
		Input.SetButton("Up", true);
		Input.SetButton("Down", true);
		stage.Frames(60);
		Assert.Equal(20f, stage.BlurPlane.material.GetFloat("_blurSizeXY"));
		Input.SetButton("Up", false);
		stage.Frames(120);
		// 120 frames of Down alone take 20 down to 18.
		Assert.Equal(18f, stage.BlurPlane.material.GetFloat("_blurSizeXY"), 1);
		stage.Run("hold Down 1300");
		// 1300 frames would fall about 21.7 units, but the value stops at 0.
		Assert.Equal(0f, stage.BlurPlane.material.GetFloat("_blurSizeXY"));
	}

	static Camera SceneCamera()
	{
		Frame.Reset();
		Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -10);
		camera.orthographic = true;
		// With the camera at z -10, a size of 10 spans 20 world units vertically; the Util test
		// relies on this projection.
		camera.orthographicSize = 10;
		return camera;
	}

	[Fact]
	public void FlyOffMovesRightAndIsDestroyedOffScreen()
	{
		Camera camera = SceneCamera();
		GameObject flying = new GameObject("Flying");
		flying.AddComponent<FlyOff>();
		for (int i = 0; i < 10; i++) Frame.Run();
		// Ten frames of 1/60 s at 15 units per second give x = 2.5.
		Assert.Equal(10 * 15f / 60, flying.transform.position.x, 3);
		Assert.Equal(0f, flying.transform.position.y);
		while (camera.WorldToScreenPoint(flying.transform.position).x <= Screen.width) Frame.Run();
		// A destroyed Unity object compares equal to null.
		Assert.True(flying == null);
	}

	[Fact]
	public void RotateUITurnsAboutZWithLevelTime()
	{
		SceneCamera();
		RotateUI rotating = new GameObject("Rotating").AddComponent<RotateUI>();
		rotating.RotateSpeed = 90;
		for (int i = 0; i < 60; i++) Frame.Run();
		Vector3 right = rotating.transform.rotation * Vector3.right;
		// After 60 frames, about one second, the angle is about 90 degrees, inside the range that
		// atan2 returns.
		Assert.Equal(90 * Time.timeSinceLevelLoad, MathF.Atan2(right.y, right.x) / Mathf.Deg2Rad, 2);
	}

	[Fact]
	public void FindOverlapWidensOnlyTheNamedTextures()
	{
		var factors = new[] { ("/com04", 1.0433735f), ("/com05", 1.2f), ("/ind04", 1.1180723f), ("/ind05", 1.166265f), ("/res04", 1.0481927f), ("/res05", 1.3204819f), ("/com06", 1f) };
		// Each listed texture multiplies the width 2 by its own factor, and com06 is left at
		// factor 1.
		foreach (var (name, factor) in factors) Assert.Equal(2 * factor, TextureOverlap.FindOverlap("Textures" + name + "_wall", 2), 5);
	}

	[Fact]
	public void UtilReadsTouchesOrTheMouseAndProjectsThePointerOnAPlane()
	{
		SceneCamera();
		Input.SetMouse(new Vector3(540, 960), false);
		Assert.True(Util.NoTouch());
		InputInfo mouse = Util.GetInputDown().Single();
		// The mouse reports InputIndex -1, where touches report their finger id.
		Assert.Equal((540f, 960f, -1), (mouse.Position.x, mouse.Position.y, mouse.InputIndex));
		Vector3 point = Util.GetTouchPosition(3);
		// The screen centre maps to x 0 and y 0, and the argument becomes z.
		Assert.Equal((0f, 0f, 3f), (point.x, point.y, point.z));
		Input.SetMouse(new Vector3(1080, 960), true);
		Assert.False(Util.NoTouch());
		// At 96 pixels per unit (960 px for 10 units), 540 px right of centre is 5.625.
		Assert.Equal(5.625f, Util.GetTouchPosition(0).x, 3);
		Input.SetMouse(Vector3.zero, false);
		Input.SetTouches(new Touch { position = new Vector2(10, 20), fingerId = 4 }, new Touch { position = new Vector2(30, 40), fingerId = 7 });
		Assert.False(Util.NoTouch());
		// Touches replace the mouse, in order, with each finger id as InputIndex.
		Assert.Equal(new[] { (10f, 4), (30f, 7) }, Util.GetInputDown().Select(i => (i.Position.x, i.InputIndex)));
		Input.SetTouches();
	}
}
