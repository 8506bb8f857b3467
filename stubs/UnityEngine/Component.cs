// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: parts of a GameObject, lifecycle, coroutines, Invoke.
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public T GetComponent<T>() => owner.GetComponent<T>();
		public T[] GetComponents<T>() => owner.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);

		internal virtual void DestroyNow()
		{
			destroyed = true;
			owner.comps.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour b && gameObject.activeInHierarchy)
				{
					if (value) b.Activate();
					else b.Deactivate(false);
				}
			}
		}
		public bool isActiveAndEnabled => isEnabled && !destroyed && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, enableCalled, started;

		// Called while the object is active in the hierarchy: Awake once, then OnEnable if enabled.
		internal void Activate()
		{
			if (destroyed || !gameObject.activeInHierarchy) return;
			if (!awoken) { awoken = true; EngineLoop.Call(this, "Awake"); }
			if (isEnabled && !enableCalled && !destroyed && gameObject.activeInHierarchy) { enableCalled = true; EngineLoop.Call(this, "OnEnable"); }
		}

		internal void Deactivate(bool objectDeactivated)
		{
			if (enableCalled) { enableCalled = false; EngineLoop.Call(this, "OnDisable"); }
			if (objectDeactivated) StopAllCoroutines();
		}

		internal override void DestroyNow()
		{
			Deactivate(true);
			if (awoken) EngineLoop.Call(this, "OnDestroy");
			CancelInvoke();
			base.DestroyNow();
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			c.Advance();
			if (!c.done) EngineLoop.coroutines.Add(c);
			return c;
		}
		public void StopAllCoroutines() { foreach (Coroutine c in EngineLoop.coroutines.Where(c => c.owner == this)) c.done = true; }

		public void Invoke(string methodName, float time) => EngineLoop.invokes.Add((this, methodName, EngineLoop.Now + time));
		public void CancelInvoke() => EngineLoop.invokes.RemoveAll(i => i.owner == this);

		public static void print(object message) => Debug.Log(message);
	}
}
