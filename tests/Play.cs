using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The one helper the tests share: a fresh PlayerPrefs folder, scenes loaded as the player loads
/// them, commands run as the player runs them, and what was logged meanwhile.
/// </summary>
static class Play
{
	public static void FreshData() => Application.persistentDataPath = Directory.CreateTempSubdirectory("game-tests").FullName;

	public static Stage Load(string scene = "game", int seed = 1, bool freshData = true)
	{
		if (freshData) FreshData();
		return Stage.Load(scene, seed);
	}

	/// <summary>Runs the commands (or, with none, the action) and returns everything logged.</summary>
	public static string Log(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); }
		finally { Console.SetOut(console); }
		return log.ToString();
	}

	/// <summary>Puts a tile of the given type in slot c, r, as undo does.</summary>
	public static void Fill(int c, int r, int type = 7)
	{
		BoardSlot slot = Board.boardInfo.boardSlots[c, r];
		slot.tile = ResourceManager.CreateTile(slot.transform, c, r);
		slot.tile.tileType = type;
	}

	/// <summary>
	/// Fills a checkerboard but where tray piece 0 goes with its anchor on slot 3, 3, and drops it
	/// there: no line clears, and no other tray piece but a single tile fits in the lone holes left.
	/// </summary>
	public static string GameOver(this Stage stage)
	{
		List<Tile> piece = GameManager.Instance.pieces[0].tiles;
		for (int c = 0; c < 8; c++)
			for (int r = 0; r < 8; r++)
				if ((c + r) % 2 == 0 && !piece.Any(t => t.x + 3 == c && t.y + 3 == r)) Fill(c, r);
		return stage.Run("drag 0 3 3");
	}

	public static string Run(this Stage stage, params string[] commands) =>
		Log(() => { foreach (string c in commands) stage.Execute(c, Console.WriteLine); });
}
