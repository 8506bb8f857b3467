/*
 * A sliding on/off switch whose look follows _Progress, from 0 (off) to 1 (on). Dragging moves it
 * directly, while release or click starts an animation toward one end. Only ChangeState to ON or
 * OFF sends _OnCheckedChanged, so drags and animations report nothing until the switch settles.
 */
using UnityEngine;

public class CSlideButton : CScrollWidget 
{
	public enum EState
	{
		ON,
		OFF,
		DRAG,
		ANIMATION_ON,
		ANIMATION_OFF
	}
	
	public float _AnimationTime = 0.2f;

	public float _DragDamping = 0.3f;
	public float _Slide = 40.0f;
	public FUISpriteBase _OnBackground;
	public FUISpriteBase _OffBackground;
	public FUISpriteBase _Slider;
	public FUIEventHandler _OnCheckedChanged;

	private EState _State;
	private float _Progress;

	// Update is called once per frame
	void Update() 
	{
		switch(_State)
		{
		case EState.ON:
		case EState.OFF:
		case EState.DRAG:
			break;
		case EState.ANIMATION_ON:
			// A full sweep takes _AnimationTime seconds; starting from partway, it finishes
			// proportionally sooner.
			_Progress = Mathf.Clamp01(_Progress + (Time.deltaTime / _AnimationTime));
			UpdateElements();
			if(_Progress >= 1.0f)
			{
				ChangeState(EState.ON);
			}
			break;
		case EState.ANIMATION_OFF:
			_Progress = Mathf.Clamp01(_Progress - (Time.deltaTime / _AnimationTime));
			UpdateElements();
			if(_Progress <= 0.0f)
			{
				ChangeState(EState.OFF);
			}
			break;
		}		
	}
	
	public void ChangeState(EState newState)
	{
		switch(newState)
		{
		case EState.ON:
			FUIRoot.SendMessage(_OnCheckedChanged, true);
			break;
		case EState.OFF:
			FUIRoot.SendMessage(_OnCheckedChanged, false);
			break;
		case EState.DRAG:
		case EState.ANIMATION_ON:
		case EState.ANIMATION_OFF:
			break;
		}
	
		_State = newState;
	}
	
	void UpdateElements()
	{
		// The slider spans _Slide units centred on zero: with _Slide 40, progress 0 puts it at -20
		// and progress 1 at +20, while the two backgrounds cross-fade.
		_Slider.transform.localPosition = _Slider.transform.localPosition.WithX(_Slide * (_Progress - 0.5f));
		
		_OnBackground.ChangeColor(_OnBackground._Color.WithAlpha(_Progress));
		_OffBackground.ChangeColor(_OffBackground._Color.WithAlpha(1.0f - _Progress));
		
		_OnBackground.gameObject.SetActive(_Progress > 0.0f);
		_OffBackground.gameObject.SetActive(_Progress < 1.0f);
	}

	public override void StartDrag() 
	{
		base.StartDrag();
	
		if(_State == EState.ON || _State == EState.OFF)
		{
			ChangeState(EState.DRAG);
		}
	}

	public override void EndDrag()
	{
		base.EndDrag();
	
		if(_State == EState.DRAG)
		{
			// Snaps to the nearer end; exactly half counts as on.
			ChangeState(_Progress >= 0.5f ? EState.ANIMATION_ON : EState.ANIMATION_OFF);
		}
	}

	public override void Drag(Vector2 delta)
	{
		base.Drag(delta);
	
		// Example: delta.x 10 with _Slide 40 and _DragDamping 0.3 adds 0.075 to the progress.
		_Progress = Mathf.Clamp01(_Progress + (delta.x / _Slide) * _DragDamping);
		UpdateElements();
	}
	
	public override void Click()
	{
		base.Click();
		
		// A click animates away from whichever side the switch is closer to.
		ChangeState(_Progress > 0.5f ? EState.ANIMATION_OFF : EState.ANIMATION_ON);
	}
	
	public void Set(bool on)
	{
		if(on)
		{
			_Progress = 1.0f;
			UpdateElements();
			ChangeState(EState.ON);
		}
		else
		{
			_Progress = 0.0f;
			UpdateElements();
			ChangeState(EState.OFF);		
		}
	}
}
