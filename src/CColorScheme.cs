/*
 * Holds the two colors, primary and pressed-down, that CGameLogic.Start passes to each screen.
 */
using System;
using UnityEngine;

[Serializable]
public class CColorScheme
{
	public Color _Primary;
	public Color _PressDown;
}
