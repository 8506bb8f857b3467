// Stands in for Unity's TextMesh and TextAnchor; adds a fixed-width text measure (not Unity) for the TextSize stand-in.
using System;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public float characterSize { get; set; } = 1;
		public float lineSpacing { get; set; } = 1;
		public TextAnchor anchor { get; set; } = TextAnchor.UpperLeft;

		// Not Unity: every character is CharacterWidth * characterSize world units wide (a line is 10 * characterSize
		// high, as FUILabel's gizmo box assumes). MeasureWidth gives the width of the widest line of a string.
		public const float CharacterWidth = 5f;
		public float MeasureWidth(string s)
		{
			int longest = 0;
			foreach (string line in (s ?? "").Split('\n')) longest = Math.Max(longest, line.Length);
			return longest * CharacterWidth * characterSize;
		}
	}
}
