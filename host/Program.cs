// The host: plays the Unity player's part. `dotnet run --project host -- [Scene] [width height]` loads the scene
// (Loader by default, 720x1280 unless given), then runs one command a line from stdin (see Commands).
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		string scene = args.Length > 0 ? args[0] : "Loader";
		Screen.width = args.Length > 2 ? int.Parse(args[1]) : 720;
		Screen.height = args.Length > 2 ? int.Parse(args[2]) : 1280;
		Application.persistentDataPath = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "./save");
		Scenes.RegisterAll();
		Run(() => EngineLoop.LoadScene(scene));
		Run(EngineLoop.Step);
		string line;
		while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			if (line.Trim().Length == 0) continue;
			Console.WriteLine("> " + line.Trim());
			Run(() => Commands.Execute(line));
		}
		// The player quits: the game saves what it keeps.
		Run(() => Commands.Broadcast("OnApplicationQuit"));
	}

	// Runs a command or a frame; what it throws is printed and the host goes on.
	static void Run(Action action)
	{
		try
		{
			action();
		}
		catch (Exception e)
		{
			Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
		}
	}
}
