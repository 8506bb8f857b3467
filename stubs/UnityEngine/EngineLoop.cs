// Stand-in for Unity's player loop (EngineLoop is not a Unity type: host and tests drive frames with it), with
// Unity's Coroutine, WaitForSeconds and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// Not Unity: a yielded object the loop waits on while keepWaiting is true (WWW, AsyncOperation, WaitForSeconds, Coroutine).
	public interface IYieldWait { bool keepWaiting { get; } }

	public sealed class Coroutine : IYieldWait
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		IYieldWait wait;
		internal bool done;
		internal int frame = EngineLoop.frame;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; stack.Push(routine); }
		public bool keepWaiting => !done;

		// Runs to the next yield: null waits a frame, an IYieldWait until it is done, an IEnumerator runs nested.
		internal void Advance()
		{
			if (wait != null && wait.keepWaiting) return;
			wait = null;
			while (!done && stack.Count > 0)
			{
				if (owner.destroyed) break;
				IEnumerator e = stack.Peek();
				if (!e.MoveNext()) { stack.Pop(); continue; }
				if (e.Current is IEnumerator nested) { stack.Push(nested); continue; }
				wait = e.Current as IYieldWait;
				return;
			}
			done = true;
		}
	}

	public class WaitForSeconds : IYieldWait
	{
		readonly double until;
		/// <summary>
		/// Counts from construction, while Unity starts the wait when the coroutine yields it, so
		/// one made early and yielded later waits less here.
		/// </summary>
		public WaitForSeconds(float seconds) { until = EngineLoop.Now + seconds; }
		public bool keepWaiting => EngineLoop.Now < until - 1e-5;
	}

	/// <summary>
	/// Has no allowSceneActivation, so a finished load always switches scene; Unity's can be held
	/// back at progress 0.9.
	/// </summary>
	public class AsyncOperation : IYieldWait
	{
		internal string scene;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool keepWaiting => !isDone;
	}

	public static class EngineLoop
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
		static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
		static readonly List<string> sceneLoads = new List<string>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static double Now;
		internal static int frame;

		public static void RegisterScene(string name, Action build) => scenes[name] = build;

		public static void LoadScene(string name)
		{
			if (!scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered.");
				return;
			}
			foreach (GameObject g in all.Where(g => (object)g.transform.parent == null && !g.keepOnLoad).ToArray())
				g.DestroyNow();
			CurrentScene = name;
			build();
		}

		public static string CurrentScene { get; private set; }
		public static bool QuitRequested { get; internal set; }
		public static IEnumerable<GameObject> Objects => all.ToArray();

		internal static AsyncOperation LoadAsync(string name)
		{
			var op = new AsyncOperation { scene = name };
			loading.Add(op);
			return op;
		}
		internal static void LoadAtFrameEnd(string name) => sceneLoads.Add(name);

		// One frame of 1/60 s (scaled by Time.timeScale).
		public static void Step()
		{
			frame++;
			// Every frame lasts exactly 1/60 s before scaling, where Unity measures deltaTime from
			// real frame time.
			Time.deltaTime = 1f / 60 * Time.timeScale;
			Now += Time.deltaTime;
			Time.time = (float)Now;
			try
			{
				MonoBehaviour[] live = all.ToArray().SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToArray();
				foreach (MonoBehaviour b in live)
					if (!b.started && b.isActiveAndEnabled)
					{
						b.started = true;
						Guard(() => { if (Call(b, "Start") is IEnumerator e) b.StartCoroutine(e); });
					}
				foreach (MonoBehaviour b in live)
					if (b.started && b.isActiveAndEnabled) Guard(() => Call(b, "Update"));
				foreach (Coroutine c in coroutines.ToArray())
					if (c.frame != frame) Guard(c.Advance);
				coroutines.RemoveAll(c => c.done || c.owner.destroyed);
				foreach (var i in invokes.Where(i => i.at <= Now + 1e-5).ToArray())
				{
					invokes.Remove(i);
					if (i.owner.destroyed) continue;
					MethodInfo m = FindMethod(i.owner.GetType(), i.method, 0);
					if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
					else Guard(() => m.Invoke(i.owner, BindingFlags.DoNotWrapExceptions, null, null, null));
				}
				foreach (AsyncOperation op in loading.ToArray())
				{
					// Loading is faked instead of tracked: progress rises by 0.25 a Step, so a
					// load finishes on its fourth Step and its scene is built at the end of that
					// frame.
					op.progress = Math.Min(1f, op.progress + 0.25f);
					if (op.progress < 1) continue;
					op.isDone = true;
					loading.Remove(op);
					sceneLoads.Add(op.scene);
				}
				DestroyPending();
				foreach (string s in sceneLoads.ToArray())
				{
					sceneLoads.Remove(s);
					LoadScene(s);
				}
			}
			finally { Input.EndFrame(); }
		}

		// As in Unity, what a script throws is logged and the rest of the frame goes on.
		static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message); }
		}

		static void DestroyPending()
		{
			Object[] list = pendingDestroy.ToArray();
			pendingDestroy.Clear();
			foreach (Object o in list) Object.DestroyImmediate(o);
		}

		// Steps frames until this much unscaled time (at 60 frames a second) has passed.
		public static void Run(float seconds)
		{
			for (int n = (int)Math.Ceiling(seconds * 60 - 1e-3); n > 0; n--) Step();
		}

		public static void Reset()
		{
			foreach (GameObject g in all.Where(g => (object)g.transform.parent == null).ToArray()) g.DestroyNow();
			all.Clear();
			pendingDestroy.Clear(); coroutines.Clear(); invokes.Clear(); loading.Clear(); sceneLoads.Clear();
			CurrentScene = null;
			QuitRequested = false;
			Now = 0; frame = 0;
			Time.time = 0;
			Time.timeScale = 1;
			Time.deltaTime = 1f / 60;
			Input.Clear();
		}

		// A method by name and parameter count, public or private, declared on the script's class or its bases.
		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition);
			return methods[(type, name, parameters)] = found;
		}

		internal static object Call(MonoBehaviour b, string message) =>
			FindMethod(b.GetType(), message, 0)?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
	}
}
