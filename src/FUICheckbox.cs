/*
 * A toggle widget that shows either the unchecked or the checked sprite. Clicks flip the state and
 * always send _OnCheckedChanged, while SetChecked can skip the message.
 */
using UnityEngine;

public class FUICheckbox : FUIWidget
{
	public FUISpriteBase _CheckSprite;
	public FUISpriteBase _Sprite;
	public TextMesh _Label;
	public bool _Checked;
	
	public FUIEventHandler _OnCheckedChanged;
	
	public override void OnPress (bool pressed)
	{
		base.OnPress(pressed);
	}
	
	private void SetState(bool isChecked)
	{
		_Sprite.gameObject.SetActive(!isChecked);
		_CheckSprite.gameObject.SetActive(isChecked);
		
		if(_Label != null)
		{
			// The label takes the colour of whichever sprite is now shown.
			_Label.color = isChecked ? _CheckSprite._Color : _Sprite._Color;
		}
	}
	
	public override void OnClick ()
	{
		base.OnClick();
	
		_Checked = !_Checked;
		
		SetState(_Checked);
		
		FUIRoot.SendMessage(_OnCheckedChanged, _Checked);
	}
	
	public void SetChecked(bool isChecked, bool fireEvent = true)
	{
		_Checked = isChecked;
		SetState(_Checked);
		
		if(fireEvent)
		{
			FUIRoot.SendMessage(_OnCheckedChanged, _Checked);
		}
	}
}
