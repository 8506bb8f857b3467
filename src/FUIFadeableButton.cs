/*
 * A pressable sprite-and-label button that can fade out. FadeOut enables the component, so Update
 * lowers alpha from 1 to 0 over _FadeTime seconds and then disables it again. Pressed and normal
 * colours keep the current alpha, and SetAlpha stops any fade at a fixed alpha.
 */
using UnityEngine;


public class FUIFadeableButton : FUIWidget
{
	public Color _NormalSpriteColor = Color.white;
	public Color _PressSpriteColor = Color.gray;
	public Color _NormalLabelColor = Color.white;
	public Color _PressLabelColor = Color.gray;
	public FUISpriteBase _Sprite;
	public TextMesh _Label;
	public float _FadeTime;
	public bool _Unselectable;
	public FUIEventHandler _OnClick;
	private float _Alpha;
	private bool _IsPressed;
	private float _FadeProgress;
	
	private void UpdateState()
	{
		if(_Sprite != null)
		{
			_Sprite.ChangeColor(_IsPressed ? _PressSpriteColor.WithAlpha(_Alpha) : _NormalSpriteColor.WithAlpha(_Alpha));
		}
		
		if(_Label != null)
		{
			_Label.color = _IsPressed ? _PressLabelColor.WithAlpha(_Alpha) : _NormalLabelColor.WithAlpha(_Alpha);
		}
	}
	
	void Update()
	{
		// Example: _FadeTime 0.5 and a 0.1 s frame add 0.2 progress, leaving alpha at 0.8.
		_FadeProgress = Mathf.Clamp01(_FadeProgress + (Time.deltaTime / _FadeTime));
		_Alpha = (1.0f - _FadeProgress);
		
		UpdateState();
		
		if(_FadeProgress >= 1.0f)
		{
			enabled = false;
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
	
	public void SetAlpha(float alpha)
	{
		_Alpha = alpha;
		enabled = false;
		
		UpdateState();
	}
	
	public void FadeOut()
	{
		enabled = true;
		_FadeProgress = 0.0f;
		
		UpdateState();
	}
	
	public void ChangeSpriteColor(Color color)
	{
		// Only the normal colour changes; the pressed colour stays as set.
		_NormalSpriteColor = color;
		
		UpdateState();
	}
}
