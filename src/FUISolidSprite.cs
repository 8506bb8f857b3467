/*
 * Builds an anchored two-triangle rectangle tinted with _Color whose UVs all point at one spot, so
 * the whole quad samples a single texel. The else branch empties the mesh when no atlas or sprite
 * is set, and the base step then runs.
 */
using UnityEngine;

public class FUISolidSprite : FUISpriteBase
{
	protected override void CreateMesh()
	{
		Init();
		
		if (_Atlas != null && _Sprite != null)
		{
			Vector3 offset = Vector3.zero;
			
			// The offset places the bottom-left corner so the anchor point lands on the local
			// origin; for example, BOTTOM with width 60 gives (-30, 0).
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
			
			Mesh mesh = CUtils.GetMeshForEdit(_MeshFilter);
			
			Vector3[] vertices = new Vector3[4];
			vertices[0] = new Vector3(0, 0, 0) + offset;
			vertices[1] = new Vector3(_Width, 0, 0) + offset;
			vertices[2] = new Vector3(0, _Height, 0) + offset;
			vertices[3] = new Vector3(_Width, _Height, 0) + offset;
			
			mesh.vertices = vertices;
			
			Color[] colors = new Color[4];
			
			for (int i = 0; i < 4; i++)
			{
				colors[i] = _Color;
			}
			
			mesh.colors = colors;
			
			// The vertices are 0 bottom-left, 1 bottom-right, 2 top-left and 3 top-right, and both
			// triangles share the same winding.
			int[] triangles = new int[]
			{
				0, 2, 1,
				2, 3, 1,
			};
			
			mesh.triangles = triangles;
			
			Vector3[] normals = new Vector3[4];
			normals[0] = -Vector3.forward;
			normals[1] = -Vector3.forward;
			normals[2] = -Vector3.forward;
			normals[3] = -Vector3.forward;
			
			mesh.normals = normals;

			Vector2 offsetUV = new Vector2(_Sprite._Offset.x / _Atlas._TextureWidth, _Sprite._Offset.y / _Atlas._TextureHeight);
			Vector2 dimensionUV = new Vector2(_Sprite._Dimensions.x / _Atlas._TextureWidth, _Sprite._Dimensions.y / _Atlas._TextureHeight);
			
			Vector2[] uv = new Vector2[4];
			
			for (int i = 0; i < uv.Length; i++)
			{
				// All four corners take the UV at the sprite's centre, so the quad shows that one
				// texel's colour rather than the image.
				uv[i] = new Vector2(dimensionUV.x / 2, dimensionUV.y / 2) + offsetUV;
			}
			
			mesh.uv = uv;
			
			_MeshFilter.mesh = mesh;
		}
		else
		{
			_MeshFilter.mesh.Clear();
		}
		
		base.CreateMesh();
	}
	
	public void OnDestroy()
	{
		Init();
		// Init runs first so the filter reference is set even if no mesh was ever built.
		_MeshFilter.DestroyMesh();
	}
}
