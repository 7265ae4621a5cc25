using System;

/// <summary>
/// dotnet run --project player -- game|gpgs|blur [--seed N], then one command a line on standard input.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string scene = "game";
		int? seed = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--seed" && i + 1 < args.Length) seed = int.Parse(args[++i]);
			else scene = args[i];
		}
		Stage stage;
		try { stage = Stage.Load(scene, seed); }
		catch (ArgumentException e) { Console.Error.WriteLine(e.Message); return 2; }
		string line;
		while ((line = Console.ReadLine()) != null && stage.Execute(line, Console.WriteLine)) { }
		return 0;
	}
}
