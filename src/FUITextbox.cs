using UnityEngine;

/// <summary>
/// Text field: shows its text in _Label; a tap sends _OnFocus.
/// </summary>
public class FUITextbox : FUIWidget
{
	public TextMesh _Label;
	public FUIEventHandler _OnFocus;
	
	public string GetText()
	{
		return _Label.text;
	}
	
	public override void OnClick()
	{
		base.OnClick();
		
		FUIRoot.SendMessage(_OnFocus);
	}
}
