/*
 * Serializable record of one atlas sprite: its pixel position, size and four border widths.
 */
using System;
using UnityEngine;

[Serializable]
public class CSpriteInfo
{
    public string _GUID;

    public float _Left;
    public float _Right;

    public float _Bottom;
    public float _Top;

    public Vector2 _Offset;
    public Vector2 _Dimensions;
}
