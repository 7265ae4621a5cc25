using System;
using System.IO;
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

	public static string Run(this Stage stage, params string[] commands) =>
		Log(() => { foreach (string c in commands) stage.Execute(c, Console.WriteLine); });
}
