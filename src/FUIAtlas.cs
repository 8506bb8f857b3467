/*
 * Holds an atlas's material, packed layout and sprite records, and finds a sprite by source
 * texture name or by GUID, returning null when nothing matches.
 */
using UnityEngine;

using System.Collections.Generic;

public class FUIAtlas : MonoBehaviour 
{
	public Material _Material;
	public Texture2D[] _SpriteTextures;
	public Rect[] _SpriteRects;
	public int _Padding;
	public int _TextureWidth;
	public int _TextureHeight;
	public List<CSpriteInfo> _Sprites;
	
	public CSpriteInfo GetSpriteByName(string spriteName)
	{
		for(int i = 0; i < _SpriteTextures.Length; i++)
		{
			if(_SpriteTextures[i].name == spriteName)
			{
				// Relies on _Sprites being in the same order as _SpriteTextures.
				return _Sprites[i];
			}		
		}
		
		return null;		
	}
	
	public CSpriteInfo GetSprite(string guid)
	{
		if(guid == null)
		{
			return null;
		}
		
		foreach(CSpriteInfo spriteInfo in _Sprites)
		{
			if(spriteInfo._GUID == guid)
			{
				return spriteInfo;
			}
		}
		return null;
	}

}
