/*
 * Keeps the sprite's atlas id, size, color and anchor; each setter stores its value and rebuilds
 * at once, and Start builds once. Here the build only assigns the atlas material, skipped when
 * there is no atlas.
 */
using UnityEngine;

/// <summary>
/// Atlas sprite drawn as a mesh; subclasses build the mesh in CreateMesh, rebuilt on every change.
/// </summary>
[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class FUISpriteBase : MonoBehaviour
{
	public FUIAtlas _Atlas;
	public string _SpriteGUID;
	
	public float _Width = 100;
	public float _Height = 100;
	public Color _Color = Color.white;
	
	public EAnchor _Anchor;
	
	protected CSpriteInfo _Sprite;
	protected MeshFilter _MeshFilter;
	
	protected void Init()
	{
		if (_MeshFilter == null)
		{
			_MeshFilter = GetComponent<MeshFilter>();
		}
		
		// With no atlas _Sprite is left null; the GUID itself is not checked here.
		_Sprite = _Atlas != null ? _Atlas.GetSprite(_SpriteGUID) : null;
	}
	
	void Start()
	{
		CreateMesh();
	}
	
	[ContextMenu("Create Mesh")]
	protected virtual void CreateMesh()
	{
		if (_Atlas != null)
		{
			GetComponent<MeshRenderer>().sharedMaterial = _Atlas._Material;
		}
	}
	
	public void ChangeColor(Color color)
	{
		_Color = color;
		CreateMesh();
	}
	
	public void SetWidth(float width)
	{
		_Width = width;
		CreateMesh();
	}
	
	public void SetHeight(float height)
	{
		_Height = height;
		CreateMesh();
	}
}
