// Stand-in for UnityEngine.Application: data path, scene loads, OpenURL printed, Quit flag, blank screenshot file.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string dataPath;
		// Settable by host/tests; default from GAME_DATA_DIR, else ./save. Created on use.
		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null)
					dataPath = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "./save");
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			set { dataPath = value; }
		}
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static int targetFrameRate { get; set; } = 60;

		public static AsyncOperation LoadLevelAsync(string levelName) => EngineLoop.LoadAsync(levelName);
		public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
		public static void Quit() { Console.WriteLine("Application.Quit"); EngineLoop.QuitRequested = true; }

		// A 1x1 transparent PNG: there is no rendered screen, so the shot is a blank placeholder.
		static readonly byte[] BlankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");
		public static void CaptureScreenshot(string filename) => File.WriteAllBytes(Path.Combine(persistentDataPath, filename), BlankPng);
	}
}
