/*
 * Builds a nine-slice mesh: a 4x4 vertex grid whose inner lines sit at the sprite's border widths.
 * The corners keep their size while the edges and centre stretch to _Width by _Height. The anchor
 * offset moves the box, and UVs come from the sprite's atlas pixel rectangle divided by the
 * texture size.
 */
using UnityEngine;

public class FUISlicedSprite : FUISpriteBase
{
	protected override void CreateMesh()
	{
		Init();
		
		if (_Atlas != null && _Sprite != null)
		{
			Vector3 offset = Vector3.zero;
			
			// The offset places the box's bottom-left corner so the anchor point lands on the
			// local origin; for example, CENTER with 100 by 40 gives (-50, -20).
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
			
			// Borders shrink uniformly when the box is smaller than two opposite borders. For
			// example, left 20 and right 20 in width 30 give a ratio of 0.75, so each border
			// becomes 15.
			float ratio = Mathf.Min(1, _Width / (_Sprite._Left + _Sprite._Right), _Height / (_Sprite._Top + _Sprite._Bottom));
			
			float left = _Sprite._Left * ratio;
			float right = _Sprite._Right * ratio;
			float top = _Sprite._Top * ratio;
			float bottom = _Sprite._Bottom * ratio;
			
			// Four corner blocks of four vertices: 0-3 bottom-left, 4-7 bottom-right, 8-11
			// top-left and 12-15 top-right. The columns are at 0, left, W - right and W. The rows
			// are at 0, bottom, H - top and H.
			Vector3[] vertices = new Vector3[]
			{
				new Vector3(0, 0, 0) + offset,
				new Vector3(left, 0, 0) + offset,
				new Vector3(0, bottom, 0) + offset,
				new Vector3(left, bottom, 0) + offset,
				
				new Vector3(_Width - right, 0, 0) + offset,
				new Vector3(_Width, 0, 0) + offset,
				new Vector3(_Width - right, bottom, 0) + offset,
				new Vector3(_Width, bottom, 0) + offset,
				
				new Vector3(0, _Height - top, 0) + offset,
				new Vector3(left, _Height - top, 0) + offset,
				new Vector3(0, _Height, 0) + offset,
				new Vector3(left, _Height, 0) + offset,
				
				new Vector3(_Width - right, _Height - top, 0) + offset,
				new Vector3(_Width, _Height - top, 0) + offset,
				new Vector3(_Width - right, _Height, 0) + offset,
				new Vector3(_Width, _Height, 0) + offset,
			};
			
			mesh.vertices = vertices;
			
			Color[] colors = new Color[16];
			
			for (int i = 0; i < 16; i++)
			{
				colors[i] = _Color;
			}
			
			mesh.colors = colors;
			
			// Nine cells with two triangles each, all wound the same way as the plain quad.
			int[] triangles = new int[]
			{
				0, 2, 3,
				0, 3, 1,
				
				1, 3, 6,
				1, 6, 4,
				
				4, 6, 7,
				4, 7, 5,
				
				2, 8, 9,
				2, 9, 3,
				
				3, 9, 12,
				3, 12, 6,
				
				6, 12, 13,
				6, 13, 7,
				
				8, 10, 11,
				8, 11, 9,
				
				9, 11, 14,
				9, 14, 12,
				
				12, 14, 15,
				12, 15, 13
			};
			
			mesh.triangles = triangles;
			
			Vector3[] normals = new Vector3[16];
			
			for (int i = 0; i < normals.Length; i++)
			{
				normals [i] = -Vector3.forward;
			}
			
			mesh.normals = normals;
			
			// UVs use the unscaled border widths, so the full border art is sampled even when the
			// geometry was shrunk by the ratio.
			Vector2[] uv = new Vector2[]
			{
				new Vector2(0, 0) + _Sprite._Offset,
				new Vector2(_Sprite._Left, 0) + _Sprite._Offset,
				new Vector2(0, _Sprite._Bottom) + _Sprite._Offset,
				new Vector2(_Sprite._Left, _Sprite._Bottom) + _Sprite._Offset,
				
				new Vector2(_Sprite._Dimensions.x - _Sprite._Right, 0) + _Sprite._Offset,
				new Vector2(_Sprite._Dimensions.x, 0) + _Sprite._Offset,
				new Vector2(_Sprite._Dimensions.x - _Sprite._Right, _Sprite._Bottom) + _Sprite._Offset,
				new Vector2(_Sprite._Dimensions.x, _Sprite._Bottom) + _Sprite._Offset,
				
				new Vector2(0, _Sprite._Dimensions.y - _Sprite._Top) + _Sprite._Offset,
				new Vector2(_Sprite._Left, _Sprite._Dimensions.y - _Sprite._Top) + _Sprite._Offset,
				new Vector2(0, _Sprite._Dimensions.y) + _Sprite._Offset,
				new Vector2(_Sprite._Left, _Sprite._Dimensions.y) + _Sprite._Offset,
				
				new Vector2(_Sprite._Dimensions.x - _Sprite._Right, _Sprite._Dimensions.y - _Sprite._Top) + _Sprite._Offset,
				new Vector2(_Sprite._Dimensions.x, _Sprite._Dimensions.y - _Sprite._Top) + _Sprite._Offset,
				new Vector2(_Sprite._Dimensions.x - _Sprite._Right, _Sprite._Dimensions.y) + _Sprite._Offset,
				new Vector2(_Sprite._Dimensions.x, _Sprite._Dimensions.y) + _Sprite._Offset,
			};
			
			for (int i = 0; i < uv.Length; i++)
			{
				uv[i] = new Vector2(uv[i].x / _Atlas._TextureWidth, uv[i].y / _Atlas._TextureHeight);
			}
			
			mesh.uv = uv;
			
			_MeshFilter.mesh = mesh;
		}
		else
		{
			// Without a sprite, the existing mesh is emptied rather than detached.
			_MeshFilter.mesh.Clear();
		}
		
		// The base step runs on both paths, after this class has set the mesh.
		base.CreateMesh();
	}
	
	public void OnDestroy()
	{
		Init();
		_MeshFilter.DestroyMesh();
	}
}
