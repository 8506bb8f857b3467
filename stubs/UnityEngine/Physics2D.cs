// Stands in for Unity's Collider2D, BoxCollider2D, Physics2D.Raycast and RaycastHit2D (point queries on boxes).
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public virtual bool OverlapPoint(Vector2 point) => false;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public Vector2 offset;

		// The box in world space: transform position plus offset, both scaled by the lossy scale (no rotation).
		public override bool OverlapPoint(Vector2 point)
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			float cx = p.x + offset.x * s.x, cy = p.y + offset.y * s.y;
			float hw = Mathf.Abs(size.x * s.x) / 2, hh = Mathf.Abs(size.y * s.y) / 2;
			return point.x >= cx - hw && point.x <= cx + hw && point.y >= cy - hh && point.y <= cy + hh;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public static class Physics2D
	{
		// Only the point query (direction zero) is done: the enabled BoxCollider2D on an active object that
		// contains the point and lies nearest the camera (smallest z).
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			RaycastHit2D hit = new RaycastHit2D();
			float bestZ = float.MaxValue;
			foreach (GameObject go in EngineLoop.Objects)
			{
				if (go == null || !go.activeInHierarchy) continue;
				foreach (BoxCollider2D box in go.GetComponents<BoxCollider2D>())
				{
					float z = box.transform.position.z;
					if (box.enabled && z < bestZ && box.OverlapPoint(origin)) { hit.collider = box; bestZ = z; }
				}
			}
			return hit;
		}
	}
}
