// Stand-in for UnityEngine.Transform: the hierarchy and the position, rotation and scale of a GameObject.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform par;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lpos, lscale = Vector3.one;
		Quaternion lrot = Quaternion.identity;

		public Transform parent { get { return par; } set { SetParent(value, true); } }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if ((object)p == par) return;
			bool was = gameObject.activeInHierarchy;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			Detach();
			par = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				lscale = p == null ? scale : Div(scale, p.lossyScale);
			}
			gameObject.HierarchyChanged(was);
		}
		internal void Detach() { par?.children.Remove(this); par = null; }
		internal void CopyLocal(Transform src, Transform p)
		{
			lpos = src.lpos; lrot = src.lrot; lscale = src.lscale;
			par = p;
			p?.children.Add(this);
		}

		public Transform root => par == null ? this : par.root;
		public int childCount => children.Count;
		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException here, while Unity throws its
		/// own child-out-of-bounds exception.
		/// </summary>
		public Transform GetChild(int index) => children[index];
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
				if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
			return t;
		}
		public Transform FindChild(string n) => Find(n);
		/// <summary>
		/// Loops over a copy of the child list, so reparenting children during a foreach skips
		/// none; Unity's enumerator walks the live list by index.
		/// </summary>
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		// World values follow the parents' position, rotation and scale (scale is applied per axis, as for
		// unrotated parents).
		public Vector3 localPosition { get { return lpos; } set { lpos = value; } }
		public Quaternion localRotation { get { return lrot; } set { lrot = value; } }
		public Vector3 localScale { get { return lscale; } set { lscale = value; } }
		public Vector3 position
		{
			get { return par == null ? lpos : par.TransformPoint(lpos); }
			set { lpos = par == null ? value : par.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return par == null ? lrot : par.rotation * lrot; }
			set { lrot = par == null ? value : Inverse(par.rotation) * value; }
		}
		public Vector3 lossyScale => par == null ? lscale : Vector3.Scale(par.lossyScale, lscale);

		Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		Vector3 InverseTransformPoint(Vector3 w) => Div(Inverse(rotation) * (w - position), lossyScale);
		static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
		static float Div(float a, float b) => b == 0 ? 0 : a / b;
		static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));
	}
}
