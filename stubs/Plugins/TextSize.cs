// Stands in for the TextSize measuring helper: measures a TextMesh's text with the engine stand-in's character width, wraps at spaces or clamps to a width.
using UnityEngine;

public class TextSize
{
	TextMesh _Mesh;

	public TextSize(TextMesh mesh) { _Mesh = mesh; }

	// The widest line of the mesh's current text (TextMesh.MeasureWidth of the engine stand-in).
	public float width { get { return _Mesh.MeasureWidth(_Mesh.text); } }

	public void FitToWidth(float wantedWidth)
	{
		string result = "", line = "";
		foreach(string word in (_Mesh.text ?? "").Split(' '))
		{
			if(line.Length > 0 && _Mesh.MeasureWidth(line + " " + word) > wantedWidth)
			{
				result += line + "\n";
				line = word;
			}
			else
				line = line.Length > 0 ? line + " " + word : word;
		}
		_Mesh.text = result + line;
	}

	public void ClampToWidth(float wantedWidth)
	{
		string text = _Mesh.text ?? "";
		while(text.Length > 0 && _Mesh.MeasureWidth(text) > wantedWidth) text = text.Substring(0, text.Length - 1);
		_Mesh.text = text;
	}

	public void Destroy() { _Mesh = null; }
}
