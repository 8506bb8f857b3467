// Stand-in for UnityEngine.Object: base of engine objects, Unity's null for destroyed objects, Instantiate/Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => ReferenceEquals(this, o) || (o == null && destroyed);
		public override int GetHashCode() => base.GetHashCode();

		public static void Destroy(Object obj) { if ((object)obj != null) EngineLoop.pendingDestroy.Add(obj); }

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			if (obj is GameObject g) g.DestroyNow();
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (obj is Component c) c.DestroyNow();
			else obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
			// Unity's DontDestroyOnLoad works only on root objects, but here a child marks its
			// whole root tree to be kept.
			if (g != null) g.transform.root.gameObject.keepOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type) =>
			EngineLoop.all.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).FirstOrDefault(type.IsInstanceOfType);


		// Clones a GameObject tree (or a component's GameObject, returning the clone's component) with its
		// components' fields; references into the original tree are pointed at the clone's objects. Any other
		// Object (a Mesh) is copied field by field.
		public static Object Instantiate(Object original)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (original is GameObject || original is Component)
			{
				GameObject src = original as GameObject ?? ((Component)original).gameObject;
				var pairs = new List<Component>();
				GameObject root = CloneTree(src, null, map, pairs);
				root.name = src.name + "(Clone)";
				foreach (Component c in pairs)
				{
					CopyFields(c, map[c], map);
					if (c is Behaviour b) ((Behaviour)map[c]).isEnabled = b.isEnabled;
				}
				root.SetActive(src.activeSelf || src.isPrefab);
				return (Object)map[original];
			}
			Object copy = (Object)original.MemberwiseClone();
			CopyFields(original, copy, map);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> pairs)
		{
			var g = new GameObject(src.name) { tag = src.tag };
			g.activeFlag = parent != null && src.activeFlag;
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.CopyLocal(src.transform, parent);
			foreach (Component c in src.comps)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.owner = g;
				g.comps.Add(n);
				map[c] = n;
				pairs.Add(c);
			}
			foreach (Transform child in src.transform.children)
				CloneTree(child.gameObject, g.transform, map, pairs);
			return g;
		}

		static readonly Type[] EngineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };
		static readonly MethodInfo Memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		// Copies the fields Unity would serialize: values, strings, Objects, arrays, lists and [Serializable] classes of the game.
		static void CopyFields(object from, object to, Dictionary<object, object> map, int depth = 0)
		{
			for (Type t = from.GetType(); t != null && t != typeof(object) && !EngineBases.Contains(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(from);
					if (!f.IsDefined(typeof(NonSerializedAttribute)) && Copyable(v))
						f.SetValue(to, Remap(v, map, depth));
				}
		}

		static bool IsGameClass(Type t) => t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		static bool Copyable(object v) => v == null || v is ValueType || v is string || v is Object || v is Array || IsList(v.GetType()) || IsGameClass(v.GetType());

		static object Remap(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is ValueType || v is string) return v;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			if (v is Array a)
			{
				var b = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < b.Length; i++) b.SetValue(Copyable(a.GetValue(i)) ? Remap(a.GetValue(i), map, depth) : a.GetValue(i), i);
				return b;
			}
			if (IsList(v.GetType()))
			{
				var l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) l.Add(Copyable(e) ? Remap(e, map, depth) : e);
				return l;
			}
			if (depth > 10) return v;
			object copy = Memberwise.Invoke(v, null);
			CopyFields(v, copy, map, depth + 1);
			return copy;
		}
	}
}
