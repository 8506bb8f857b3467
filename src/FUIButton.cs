/*
 * A pressable widget that tints an optional sprite and label for the normal, pressed or disabled
 * state, and sends _OnClick through FUIRoot when clicked. Press events and SetEnabled both end in
 * UpdateState.
 */
using UnityEngine;


public class FUIButton : FUIWidget 
{
	public Color _NormalColor = Color.white;
	public Color _PressColor = Color.gray;
	public Color _DisabledColor = Color.gray;
	public FUISpriteBase _Sprite;
	public TextMesh _Label;
	public bool _Unselectable;
	public FUIEventHandler _OnClick;
	
	private bool _IsPressed;
	private bool _IsEnabled = true;

	public void UpdateState()
	{
		// Disabled takes priority over pressed, so a held button that is disabled shows
		// _DisabledColor.
		if(_IsEnabled)
		{
			if(_Sprite != null)
			{
				_Sprite.ChangeColor(_IsPressed ? _PressColor : _NormalColor);
			}
			
			if(_Label != null)
			{
				_Label.color = _IsPressed ? _PressColor : _NormalColor;
			}
		}
		else
		{
			if(_Sprite != null)
			{
				_Sprite.ChangeColor(_DisabledColor);
			}
			
			if(_Label != null)
			{
				_Label.color = _DisabledColor;
			}
		}
	}
	
	public override void OnPress (bool pressed)
	{
		base.OnPress(pressed);
		
		_IsPressed = pressed;
		UpdateState();
	}
	
	public override void OnClick ()
	{
		base.OnClick();
		
		FUIRoot.SendMessage(_OnClick);
	}
	
	public override bool IsSelectable ()
	{
		return !_Unselectable;
	}
	
	public void SetEnabled(bool enabled)
	{
		_IsEnabled = enabled;
		
		// Toggling the Collider2D is what stops input from reaching a disabled button; the object
		// must have one.
		GetComponent<Collider2D>().enabled = _IsEnabled;
		
		UpdateState();
	}
	
	[ContextMenu("Get Color")]
	public void GetEditorColor()
	{
		if(_Sprite != null)
		{
			_NormalColor = _Sprite._Color;
		}
		else if(_Label != null)
		{
			_NormalColor = _Label.color;
		}
	}
}
