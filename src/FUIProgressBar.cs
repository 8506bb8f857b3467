/*
 * Shows a fill fraction by resizing one sprite along a single axis and hiding it when the value is
 * zero or below.
 */
using UnityEngine;

public class FUIProgressBar : MonoBehaviour
{
	public FUISpriteBase _Sprite;
	public EProgressBarDirection _Direction;
	public float _Range;
	public float _Border;
	public float _Value;

	/// <summary>
	/// Lets the value typed into the inspector be applied from the component's context menu.
	/// </summary>
	[ContextMenu("Set Value")]
	public void SetValue()
	{
		SetValue(_Value);
	}

	public void SetValue(float value)
	{
		_Value = value;

		switch (_Direction)
		{
			case EProgressBarDirection.HORIZONTAL:
			{
				// Size grows linearly from _Border at 0 to _Range at 1, with the value clamped
				// first; for example, border 10, range 110 and value 0.5 give 10 + 100 * 0.5 = 60.
				var width = _Border + (_Range - _Border) * Mathf.Clamp01(_Value);
				_Sprite.SetWidth(width);
				_Sprite.gameObject.SetActive(_Value > 0);
				break;
			}

			case EProgressBarDirection.VERTICAL:
			{
				var height = _Border + (_Range - _Border) * Mathf.Clamp01(_Value);
				_Sprite.SetHeight(height);
				_Sprite.gameObject.SetActive(_Value > 0);
				break;
			}
		}
	}
}
