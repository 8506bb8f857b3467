// Stand-in for UnityEngine.GameObject: an object with components, a Transform, activation and SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		// Not Unity: the host marks a prefab (built inactive: SetActive(false) before adding components) so that
		// Instantiate gives an active clone, as instantiating a prefab asset does in Unity.
		public bool isPrefab;
		internal bool activeFlag = true, keepOnLoad;
		internal readonly List<Component> comps = new List<Component>();
		readonly Transform trans;

		public GameObject(string name)
		{
			this.name = name;
			trans = new Transform { owner = this };
			comps.Add(trans);
			EngineLoop.all.Add(this);
		}

		public Transform transform => trans;
		public string tag { get; set; } = "Untagged";
		public bool activeSelf => activeFlag;
		public bool activeInHierarchy => activeFlag && ((object)trans.parent == null || trans.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			bool was = activeInHierarchy;
			activeFlag = value;
			HierarchyChanged(was);
		}

		internal void HierarchyChanged(bool was)
		{
			if (was != activeInHierarchy) Propagate(!was, true);
		}

		// Awake/OnEnable (or OnDisable) down the tree whose activeInHierarchy just changed.
		void Propagate(bool nowActive, bool top = false)
		{
			if ((!activeFlag && !top) || destroyed) return;
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour b && !b.destroyed)
				{
					if (nowActive) b.Activate();
					else b.Deactivate(true);
				}
			foreach (Transform t in trans.children.ToArray()) t.gameObject.Propagate(nowActive);
		}

		internal void DestroyNow()
		{
			if (destroyed) return;
			// Scripts go first, so that their OnDestroy still finds the engine components beside them.
			foreach (Component c in comps.OrderBy(c => c is MonoBehaviour ? 0 : 1).ToArray())
				if (!(c is Transform)) c.DestroyNow();
			foreach (Transform t in trans.children.ToArray()) t.gameObject.DestroyNow();
			trans.Detach();
			trans.destroyed = destroyed = true;
			EngineLoop.all.Remove(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in r.Types)
					if (GetComponent(t) == null) AddComponent(t);
			var c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			comps.Add(c);
			if (c is MonoBehaviour b && activeInHierarchy) b.Activate();
			return c;
		}

		public T GetComponent<T>() { foreach (Component c in comps) if (c is T t) return t; return default; }
		public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
		public Component[] GetComponents(Type type) => comps.Where(type.IsInstanceOfType).ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject g, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !g.activeInHierarchy) return;
			list.AddRange(g.comps.OfType<T>());
			foreach (Transform t in g.trans.children) Collect(t.gameObject, includeInactive, list);
		}

		public void SendMessage(string methodName) => Send(methodName, null, false);
		public void SendMessage(string methodName, object value) => Send(methodName, value, true);

		// Calls the method on every MonoBehaviour of the object; with a value, a one-parameter overload is
		// preferred, else the parameterless one. A coroutine method is started as a coroutine.
		void Send(string methodName, object value, bool hasValue)
		{
			bool received = false;
			foreach (MonoBehaviour b in comps.OfType<MonoBehaviour>().ToArray())
			{
				if (b.destroyed) continue;
				MethodInfo m = hasValue ? EngineLoop.FindMethod(b.GetType(), methodName, 1) : null;
				object[] args = m != null ? new[] { value } : null;
				m ??= EngineLoop.FindMethod(b.GetType(), methodName, 0);
				if (m == null) continue;
				received = true;
				if (m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator e) b.StartCoroutine(e);
			}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		public static GameObject Find(string name) => EngineLoop.all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
	}
}
