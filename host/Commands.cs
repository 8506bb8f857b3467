// The host's commands: taps on the handlers of the scene's objects, waits, keys, and a text view of the screen.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
	// Unity UI controls by the tap that reaches them ("Object Method[ argument]"): a Toggle flips before its
	// handler runs, a Button must be interactable; both must be on screen. The scene builders fill it.
	public static readonly Dictionary<string, Behaviour> Controls = new Dictionary<string, Behaviour>();

	// `Object Method [argument]`, `wait seconds`, `key Name` or `show`. A tap is followed by one frame.
	public static void Execute(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		if (w[0] == "wait") Wait(float.Parse(w[1], CultureInfo.InvariantCulture));
		else if (w[0] == "key")
		{
			Input.PressKey(Enum.Parse<KeyCode>(w[1], true));
			EngineLoop.Step();
		}
		else if (w[0] == "show") Console.Write(Show());
		else if (Tap(w)) EngineLoop.Step();
	}

	// The frames of EngineLoop.Run(seconds), at the device's pace of 60 a second, so that answers from the network
	// arrive within the wait as they would on a phone.
	static void Wait(float seconds)
	{
		var clock = Stopwatch.StartNew();
		for (int n = 1; n <= Math.Ceiling(seconds * 60 - 1e-3); n++)
		{
			EngineLoop.Step();
			int ahead = (int)(n * 1000 / 60.0 - clock.ElapsedMilliseconds);
			if (ahead > 0) Thread.Sleep(ahead);
		}
	}

	// The object name is the longest run of leading words that names an active object.
	static bool Tap(string[] w)
	{
		for (int k = w.Length - 1; k > 0; k--)
		{
			string name = string.Join(" ", w.Take(k)), method = w[k], arg = k + 1 < w.Length ? string.Join(" ", w.Skip(k + 1)) : null;
			GameObject[] named = EngineLoop.Objects.Where(g => g.name == name && g.activeInHierarchy).ToArray();
			if (named.Length == 0) continue;
			// The first object of that name with the handler, else a control inside it (the check box of "Friend 001").
			MonoBehaviour receiver = named.SelectMany(g => g.GetComponents<MonoBehaviour>()).FirstOrDefault(b => Handler(b, method) != null)
				?? named.SelectMany(g => g.GetComponentsInChildren<MonoBehaviour>()).FirstOrDefault(b => Handler(b, method) != null);
			string tap = name + " " + method + (arg == null ? "" : " " + arg);
			if (receiver == null) return Refuse(name + " has no handler " + method);
			Controls.TryGetValue(tap, out Behaviour control);
			if (control != null && (!control.gameObject.activeInHierarchy || control is UnityEngine.UI.Button b && !b.interactable))
				return Refuse(tap + ": the control is not on screen or not interactable");
			// A disabled FUI control takes no tap, nor a handler whose buttons are all hidden or disabled.
			FUIButton[] buttons = EngineLoop.Objects.SelectMany(g => g.GetComponents<FUIButton>())
				.Where(x => x._OnClick != null && x._OnClick._Target == receiver.gameObject && x._OnClick._Method == method).ToArray();
			if (receiver is FUIWidget && !Enabled(receiver) || buttons.Length > 0 && !buttons.Any(x => x.gameObject.activeInHierarchy && Enabled(x)))
				return Refuse(tap + ": its button is not on screen or disabled");
			if (control is Toggle toggle) toggle.isOn = !toggle.isOn;
			if (arg == null)
				receiver.gameObject.SendMessage(method);
			else
			{
				Type p = Handler(receiver, method, 1)?.GetParameters()[0].ParameterType;
				receiver.gameObject.SendMessage(method, p == null || p == typeof(string) || p == typeof(object) ? arg
					: p.IsEnum ? Enum.Parse(p, arg, true) : Convert.ChangeType(arg, p, CultureInfo.InvariantCulture));
			}
			return true;
		}
		return Refuse("No active object named by: " + string.Join(" ", w));
	}

	static bool Refuse(string why)
	{
		Console.WriteLine(why);
		return false;
	}

	static bool Enabled(Component c) => c.GetComponent<Collider2D>()?.enabled != false;

	// A method of the script (or its bases) by name, with the given parameter count when one is given.
	public static MethodInfo Handler(MonoBehaviour b, string method, int parameters = -1)
	{
		for (Type t = b.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (m.Name == method && (parameters < 0 || m.GetParameters().Length == parameters)) return m;
		return null;
	}

	// Sends the message to every object that has a handler for it (e.g. OnApplicationQuit at the end).
	public static void Broadcast(string message)
	{
		foreach (GameObject g in EngineLoop.Objects)
			if (g != null && g.GetComponents<MonoBehaviour>().Any(b => Handler(b, message) != null)) g.SendMessage(message);
	}

	// The active objects as an indented tree, one line each, with the texts they show and the state of controls.
	public static string Show()
	{
		var text = new StringBuilder("Scene " + EngineLoop.CurrentScene + " " + Screen.width + "x" + Screen.height + "\n");
		foreach (GameObject g in EngineLoop.Objects)
			if (g.transform.parent == null && g.activeSelf) Show(g, "", text);
		return text.ToString();
	}

	static void Show(GameObject g, string indent, StringBuilder text)
	{
		Component[] parts = g.GetComponents<Component>();
		// Plain art (a sprite with nothing under it) is left out.
		if (g.transform.childCount == 0 && parts.Any(c => c is FUISpriteBase) && parts.All(c => c is Transform || c is MeshFilter || c is MeshRenderer || c is FUISpriteBase)) return;
		text.Append(indent).Append(g.name);
		if (indent == "" && (g.transform.localPosition.x != 0 || g.transform.localPosition.y != 0)) text.Append(" at ").Append(g.transform.localPosition);
		foreach (Component c in parts)
			text.Append(c switch
			{
				TextMesh t => " \"" + t.text.Replace("\n", "\\n") + "\"",
				Text t => " \"" + t.text.Replace("\n", "\\n") + "\"",
				Toggle t => t.isOn ? " [x]" : " [ ]",
				UnityEngine.UI.Button b => b.interactable ? "" : " (not interactable)",
				Image i => (i.enabled ? "" : " (image off)") + (i.fillAmount < 1 ? " " + i.fillAmount.ToString("P0", CultureInfo.InvariantCulture) : ""),
				FUICheckbox x => x._Checked ? " [x]" : " [ ]",
				CSlideButton s => s._OffBackground.gameObject.activeSelf ? s._OnBackground.gameObject.activeSelf ? " [~]" : " [off]" : " [on]",
				FUIProgressBar p => " " + p._Value.ToString("P0", CultureInfo.InvariantCulture),
				FUIWidget w => Enabled(w) ? "" : " (disabled)",
				_ => ""
			});
		text.AppendLine();
		foreach (Transform child in g.transform)
			if (child.gameObject.activeSelf) Show(child.gameObject, indent + "  ", text);
	}
}
