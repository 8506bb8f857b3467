using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Shared fixture: a fresh engine, a FUI camera, placeholder art and pointer input at world points.
public static class TestWorld
{
	public static FUIAtlas Atlas;

	public static void Reset()
	{
		EngineLoop.Reset();
		Screen.width = 640;
		Screen.height = 1136;
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Atlas = Make<FUIAtlas>("Atlas");
		Atlas._Material = new Material();
		Atlas._TextureWidth = Atlas._TextureHeight = 4;
		Atlas._Sprites = new List<CSpriteInfo> { new CSpriteInfo { _GUID = "blank", _Dimensions = new Vector2(4, 4) } };
	}

	// Main camera with FUICamera (listeners told at its Awake) and FUIRoot.
	public static Camera Camera(params GameObject[] listeners)
	{
		var go = new GameObject("Camera") { tag = "MainCamera" };
		go.SetActive(false);
		Camera cam = go.AddComponent<Camera>();
		go.AddComponent<FUICamera>()._Listeners = listeners;
		go.AddComponent<FUIRoot>();
		go.SetActive(true);
		return cam;
	}

	public static T Make<T>(string name, Transform parent = null) where T : Component
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	// A widget with a w x h collider at a world point.
	public static T Widget<T>(Vector3 at, float w = 100, float h = 100) where T : FUIWidget
	{
		T t = Make<T>(typeof(T).Name);
		t.transform.position = at;
		t.GetComponent<BoxCollider2D>().size = new Vector2(w, h);
		return t;
	}

	public static T Sprite<T>(Transform parent = null) where T : FUISpriteBase
	{
		T s = Make<T>("Sprite", parent);
		s._Atlas = Atlas;
		s._SpriteGUID = "blank";
		return s;
	}

	public static FUIEventHandler Handler(out Probe probe)
	{
		probe = Make<Probe>("Probe");
		return new FUIEventHandler { _Target = probe.gameObject, _Method = "Hit" };
	}

	public static void Point(Vector3 world) => Input.mousePosition = UnityEngine.Camera.main.WorldToScreenPoint(world);
	public static void Down(Vector3 world) { Point(world); Input.SetMouseButton(0, true); EngineLoop.Step(); }
	public static void Up() { Input.SetMouseButton(0, false); EngineLoop.Step(); }
	public static void Tap(Vector3 world) { Down(world); Up(); }

	// Held pointer moves in even steps, one frame each.
	public static void Move(Vector3 from, Vector3 to, int frames)
	{
		for (int i = 1; i <= frames; i++) { Point(Vector3.Lerp(from, to, (float)i / frames)); EngineLoop.Step(); }
	}

	// A scene as the host builds it, after its first frame.
	public static void Load(string scene)
	{
		Reset();
		Scenes.RegisterAll();
		EngineLoop.LoadScene(scene);
		EngineLoop.Step();
	}

	// Frames until done, for at most `seconds` of real time (answers from the network arrive meanwhile).
	public static bool RunUntil(Func<bool> done, float seconds = 5)
	{
		var clock = System.Diagnostics.Stopwatch.StartNew();
		while (!done() && clock.Elapsed.TotalSeconds < seconds) { EngineLoop.Step(); System.Threading.Thread.Sleep(5); }
		return done();
	}

	// Receives FUIEventHandler messages: "Hit" without argument logs "hit", with one logs the argument.
	public class Probe : MonoBehaviour
	{
		public List<object> Got = new List<object>();
		void Hit() => Got.Add("hit");
		void Hit(object v) => Got.Add(v);
	}
}
