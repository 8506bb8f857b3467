/*
 * Sizes two overlaid bar sprites along one axis, one for the current value and one for an
 * increment value. Both use the same formula, and each is hidden when its value is zero or less.
 */
using UnityEngine;


public class FUIIncrementProgressBar : MonoBehaviour 
{
	public FUISpriteBase _Sprite;
	public FUISpriteBase _IncrementSprite;
	public EProgressBarDirection _Direction;
	
	public float _Range;
	public float _Border;
	
	public float _Value;
	public float _IncrementValue;
	
	[ContextMenu("Set Values")]
	public void SetValues()
	{
		SetValue(_Value);
		SetIncrementValue(_IncrementValue);
	}

	public void SetValue(float value)
	{
		_Value = value;
		
		switch(_Direction)
		{
		case EProgressBarDirection.HORIZONTAL:
			// Length runs from _Border at 0 to _Range at 1: with _Border 10 and _Range 110, value
			// 0.5 gives 60. Values outside 0 to 1 are clamped.
			float width = _Border + (_Range - _Border) * Mathf.Clamp01(_Value);
			_Sprite.SetWidth(width);
			// Hiding is needed because even a value of 0 would still draw _Border length.
			_Sprite.gameObject.SetActive(_Value > 0.0f);
			break;
		case EProgressBarDirection.VERTICAL:
			float height = _Border + (_Range - _Border) * Mathf.Clamp01(_Value);
			_Sprite.SetHeight(height);
			_Sprite.gameObject.SetActive(_Value > 0.0f);
			break;
		}
	}
	
	public void SetIncrementValue(float incrementValue)
	{
		_IncrementValue = incrementValue;
		
		switch(_Direction)
		{
		case EProgressBarDirection.HORIZONTAL:
			float width = _Border + (_Range - _Border) * Mathf.Clamp01(_IncrementValue);
			_IncrementSprite.SetWidth(width);
			_IncrementSprite.gameObject.SetActive(_IncrementValue > 0.0f);
			break;
		case EProgressBarDirection.VERTICAL:
			float height = _Border + (_Range - _Border) * Mathf.Clamp01(_IncrementValue);
			_IncrementSprite.SetHeight(height);
			_IncrementSprite.gameObject.SetActive(_IncrementValue > 0.0f);
			break;
		}
	}
	
	public void SetValues(float value)
	{
		SetValue(value);
		SetIncrementValue(value);
	}
}
