// Stand-in for UnityEngine.Input, KeyCode, Time, Screen and ScreenOrientation: values the host sets, read by the game.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { F9, F10 }

	public enum ScreenOrientation { Portrait, AutoRotation }

	public static class Input
	{
		static readonly HashSet<int> held = new HashSet<int>(), down = new HashSet<int>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		/// <summary>
		/// Settable here so the host can move the pointer; in Unity mousePosition is read-only and
		/// comes from the real device.
		/// </summary>
		public static Vector3 mousePosition { get; set; }
		public static bool GetMouseButton(int button) => held.Contains(button);
		public static bool GetMouseButtonDown(int button) => down.Contains(button);
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

		// Not Unity: the host's input. A press is seen by GetMouseButtonDown/GetKeyDown during the next frame.
		public static void SetMouseButton(int button, bool isDown)
		{
			if (isDown && held.Add(button)) down.Add(button);
			if (!isDown) held.Remove(button);
		}
		public static void PressKey(KeyCode key) => keys.Add(key);
		internal static void EndFrame() { down.Clear(); keys.Clear(); }
		internal static void Clear() { EndFrame(); held.Clear(); mousePosition = Vector3.zero; }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = 1f / 60;
		public static float timeScale { get; set; } = 1;
	}

	public static class Screen
	{
		/// <summary>
		/// Unity's width and height are read-only; here they start at 640 by 1136 and the host may
		/// change them.
		/// </summary>
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 1136;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
	}
}
