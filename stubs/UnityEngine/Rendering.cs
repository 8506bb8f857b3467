// Stands in for Unity's Mesh, MeshFilter, MeshRenderer, Material, Texture2D, TextAsset and Gizmos: data only, no drawing.
namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];

		public void Clear()
		{
			vertices = new Vector3[0]; colors = new Color[0]; triangles = new int[0]; normals = new Vector3[0]; uv = new Vector2[0];
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		[System.NonSerialized] Mesh instance;

		// As in Unity, the first use gives this filter its own copy of the shared mesh (an empty one when there is none).
		public Mesh mesh
		{
			get { if (instance == null) instance = sharedMesh = sharedMesh == null ? new Mesh() : (Mesh)Instantiate(sharedMesh); return instance; }
			set { instance = sharedMesh = value; }
		}
	}

	public class MeshRenderer : Component
	{
		public Material sharedMaterial;
	}

	public class Material : Object { }

	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class TextAsset : Object { }

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
