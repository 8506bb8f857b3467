/*
 * Builds a triangle-fan mesh that fills the slice of an anchored rectangle lying between the
 * angles _From and _To, textured across one atlas sprite. Start looks the sprite up once and
 * builds the mesh. GenerateAngles supplies the fan's edge directions, adding the rectangle's
 * corner directions so the outer edge follows the border. CreateMesh projects each direction onto
 * the rectangle for both position and UV. Setup changes the angles and rebuilds only when they
 * differ.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MeshFilter), typeof (MeshRenderer))]
[ExecuteInEditMode]
public class FUIRadialSprite : MonoBehaviour
{
	public FUIAtlas _Atlas;
	public string _SpriteGUID;
	
	public float _Width = 100;
	public float _Height = 100;
	public Color _Color = Color.white;
	
	public EAnchor _Anchor;
	
	public float _From;
	public float _To;
	
	EAnchor m_CurrentAnchor;
	/// <summary>
	/// Looked up only in Start, so a rebuild picks up a changed atlas or GUID only after Start runs
	/// again.
	/// </summary>
	CSpriteInfo m_Sprite;
	float m_CurrentWidth;
	float m_CurrentHeight;
	Color m_CurrentColor;
	float m_CurrentFrom;
	float m_CurrentTo;
	string m_CurrentSpriteGUID;
	
	MeshFilter m_MeshFilter;
	/// <summary>
	/// Fan edge directions in radians, rebuilt before each mesh build: the first is _From, the last
	/// is _To, with the corner directions between them.
	/// </summary>
	List<float> m_Angles = new List<float>();
	
	void Init()
	{
		if (m_MeshFilter == null)
		{
			m_MeshFilter = GetComponent<MeshFilter>();
		}
	}
	
	void Start()
	{
		m_Sprite = _Atlas != null ? _Atlas.GetSprite(_SpriteGUID) : null;
		CreateMesh();
	}
	
	[ContextMenu("Create Mesh")]
	void CreateMesh()
	{
		Init();
		
		GenerateAngles();
		
		if (_Atlas != null && m_Sprite != null)
		{
			Vector3 offset = Vector3.zero;
			
			switch (_Anchor)
			{
				case EAnchor.CENTER:
				{
					offset = new Vector3(-_Width / 2, -_Height / 2, 0);
					break;
				}
				case EAnchor.TOP_LEFT:
				{
					offset = new Vector3(0, -_Height, 0);
					break;
				}
				case EAnchor.TOP:
				{
					offset = new Vector3(-_Width / 2, -_Height, 0);
					break;
				}
				case EAnchor.TOP_RIGHT:
				{
					offset = new Vector3(-_Width, -_Height, 0);
					break;
				}
				case EAnchor.LEFT:
				{
					offset = new Vector3(0, -_Height / 2, 0);
					break;
				}
				case EAnchor.RIGHT:
				{
					offset = new Vector3(-_Width, -_Height / 2, 0);
					break;
				}
				case EAnchor.BOTTOM_LEFT:
				{
					offset = new Vector3(0, 0, 0);
					break;
				}
				case EAnchor.BOTTOM:
				{
					offset = new Vector3(-_Width / 2, 0, 0);
					break;
				}
				case EAnchor.BOTTOM_RIGHT:
				{
					offset = new Vector3(-_Width, 0, 0);
					break;
				}
			}
			// The offsets above place the box's bottom-left corner; the fan is built around its
			// centre, half the size in from that corner.
			offset += new Vector3(_Width / 2, _Height / 2, 0);
			
			Mesh mesh = CUtils.GetMeshForEdit(m_MeshFilter);
			
			// Pixel offset and size are divided by the texture size to give normalized UVs.
			Vector2 offsetUV = new Vector2(m_Sprite._Offset.x / _Atlas._TextureWidth, m_Sprite._Offset.y / _Atlas._TextureHeight);
			Vector2 dimensionUV = new Vector2(m_Sprite._Dimensions.x / _Atlas._TextureWidth, m_Sprite._Dimensions.y / _Atlas._TextureHeight);
			
			Vector3[] vertices = new Vector3[m_Angles.Count + 1];
			Color[] colors = new Color[vertices.Length];
			Vector3[] normals = new Vector3[vertices.Length];
			Vector2[] uv = new Vector2[vertices.Length];
			
			// Vertex 0 is the fan's centre and maps to the centre of the sprite's rectangle in the
			// atlas.
			vertices[0] = new Vector3(0, 0, 0) + offset;
			colors[0] = _Color;
			normals[0] = -Vector3.forward;
			uv[0] = new Vector2(dimensionUV.x / 2, dimensionUV.y / 2) + offsetUV;
			
			for (int i = 0; i < m_Angles.Count; i++)
			{
				float cosv = Mathf.Cos(m_Angles[i]);
				float sinv = Mathf.Sin(m_Angles[i]);
				
				// The tangent can be infinite or zero on the axes, but the branch below only uses the
				// safe side.
				float tanv = sinv / cosv;
				
				// Each ray ends on the edge its dominant component points at. For example, at 30
				// degrees cos 0.866 beats sin 0.5, so the point is (0.5W, 0.5 * 0.577 * H) =
				// (0.5W, 0.289H) on the right edge. At 60 degrees sine dominates instead, and the
				// point lands on the top edge.
				if (Mathf.Abs(cosv) > Mathf.Abs(sinv))
				{
					float signed = cosv > 0 ? 0.5f : -0.5f;
					vertices[i + 1] = new Vector3(signed * _Width, signed * tanv * _Height, 0) + offset;
					// The UV uses the same projection scaled by the sprite's UV size, so the
					// texture stretches over the whole rectangle.
					uv[i + 1] = uv[0] + new Vector2(signed * dimensionUV.x, signed * tanv * dimensionUV.y);
				}
				else
				{
					float signed = sinv > 0 ? 0.5f : -0.5f;
					vertices[i + 1] = new Vector3(signed / tanv * _Width, signed * _Height, 0) + offset;
					uv[i + 1] = uv[0] + new Vector2(signed / tanv * dimensionUV.x, signed * dimensionUV.y);
				}
				
				colors[i + 1] = _Color;
				normals[i + 1] = -Vector3.forward;
			}
			
			// A fan of n vertices gives n - 2 triangles, each made of the centre, the later edge
			// and the earlier edge. For example, 4 vertices give (0,2,1) and (0,3,2).
			int[] triangles = new int[(vertices.Length - 2) * 3];
			int index = 0;
			
			for (int i = 2; i < vertices.Length; i++)
			{
				triangles[index++] = 0;
				triangles[index++] = i;
				triangles[index++] = i - 1;
			}
			
			mesh.vertices = vertices;
			mesh.colors = colors;
			mesh.normals = normals;
			mesh.uv = uv;
			mesh.triangles = triangles;
			
			m_MeshFilter.mesh = mesh;
		}
		else
		{
			// Without an atlas or sprite, the filter is left with no mesh.
			m_MeshFilter.mesh = null;
		}
		
		m_CurrentAnchor = _Anchor;
		m_CurrentWidth = _Width;
		m_CurrentHeight = _Height;
		m_CurrentColor = _Color;
		m_CurrentFrom = _From;
		m_CurrentTo = _To;
		m_CurrentSpriteGUID = _SpriteGUID;
	}
	
	void GenerateAngles()
	{
		// C# % keeps the sign, so adding 360 makes the start positive: -30 becomes 330 and 30
		// becomes 390. The span _To - _From is kept unchanged.
		float from = _From % 360 + 360;
		float to = from + (_To - _From);
		
		m_Angles.Clear();
		m_Angles.Add(from * Mathf.Deg2Rad);
		
		// Finds the first corner direction (45 + 90k degrees) strictly past the start. For
		// example, from 390 gives (int)(435 / 90) = 4, so (4 + 1) * 90 - 45 = 405, the 45-degree
		// corner one turn up. From exactly 405 gives 495.
		float firstCorner = ((int)((from + 45) / 90) + 1) * 90 - 45;
		
		for (float at = firstCorner; at < to; at += 90)
		{
			m_Angles.Add(at * Mathf.Deg2Rad);
		}
		
		// If _To equals _From, the list holds two equal angles and the mesh is a single zero-area
		// triangle.
		m_Angles.Add(to * Mathf.Deg2Rad);
	}
	
	public void Setup(float from, float to)
	{
		// Rebuilds only when an angle really changes, so repeated calls with the same values cost
		// only a comparison.
		if (_From != from || _To != to)
		{
			Init();
			
			_From = from;
			_To = to;
			
			CreateMesh();
		}
	}
	
	public void OnDestroy()
	{
		// Init runs first so the filter reference is set even if no mesh was ever built.
		Init();
		m_MeshFilter.DestroyMesh();
	}
}
