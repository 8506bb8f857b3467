// Stands in for Unity's Camera: orthographic projection maths over Screen size, the transform and the viewport rect.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineLoop.Objects)
				{
					if (go == null || !go.activeInHierarchy || go.tag != "MainCamera") continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		/// <summary>
		/// Only orthographic projection is computed; Unity's Camera also projects in perspective,
		/// which this one cannot.
		/// </summary>
		float HalfWidth => orthographicSize * (Screen.width * rect.width) / (Screen.height * rect.height);

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * 2 * HalfWidth, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			return new Vector3((w.x - p.x) / (2 * HalfWidth) + 0.5f, (w.y - p.y) / (2 * orthographicSize) + 0.5f, w.z - p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(
			(s.x / Screen.width - rect.x) / rect.width, (s.y / Screen.height - rect.y) / rect.height, s.z));

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 v = WorldToViewportPoint(w);
			return new Vector3((v.x * rect.width + rect.x) * Screen.width, (v.y * rect.height + rect.y) * Screen.height, v.z);
		}
	}
}
