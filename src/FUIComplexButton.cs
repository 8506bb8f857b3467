/*
 * A button that applies one pressed/enabled state to a list of sprite and label elements. Each
 * element uses the button's shared colours unless it sets _OverrideColors. Press events and
 * SetEnabled update the state and push it to every element, and a click sends _OnClick through
 * FUIRoot.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class FUIComplexButton : FUIWidget 
{
	public Color _NormalColor = Color.white;
	public Color _PressColor = Color.gray;
	public Color _DisabledColor = Color.gray;
	public List<FUIButtonElement> _Elements;
	public bool _Unselectable;
	public FUIEventHandler _OnClick;
	
	private bool _IsPressed;
	private bool _IsEnabled = true;
	
	public void UpdateState()
	{
		foreach(FUIButtonElement element in _Elements)
		{
			element.SetState(this, _IsEnabled, _IsPressed);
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
		
		// Disabling the Collider2D is what blocks further presses; the object must have one.
		GetComponent<Collider2D>().enabled = _IsEnabled;
		
		UpdateState();
	}
	
	[ContextMenu("Get Color")]
	public void GetEditorColor()
	{
		// Reads the normal colour from the first element only, preferring its sprite over its
		// label; an empty list leaves the colour unchanged.
		if(_Elements.Count > 0)
		{
			if(_Elements[0]._Sprite != null)
			{
				_NormalColor = _Elements[0]._Sprite._Color;
			}
			else if(_Elements[0]._Label != null)
			{
				_NormalColor = _Elements[0]._Label.color;
			}
		}
	}
}

[Serializable]
public class FUIButtonElement
{
	public FUISpriteBase _Sprite;
	public TextMesh _Label;
	public bool _OverrideColors;
	public Color _NormalColor = Color.white;
	public Color _PressColor = Color.gray;
	public Color _DisabledColor = Color.gray;
	
	public void SetState(FUIComplexButton button, bool enabled, bool pressed)
	{
		Color color;
		
		// Disabled wins over pressed; the only per-state choice is between this element's colours
		// and the button's.
		if(enabled)
		{
			if(pressed)
			{
				color = _OverrideColors ? _PressColor : button._PressColor;
			}
			else
			{
				color = _OverrideColors ? _NormalColor : button._NormalColor;
			}
		}
		else
		{
			color = _OverrideColors ? _DisabledColor : button._DisabledColor;
		}
		
		if(_Sprite != null)
		{
			_Sprite.ChangeColor(color);
		}
		
		if(_Label != null)
		{
			_Label.color = color;
		}
	}
}
