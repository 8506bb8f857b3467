/*
 * A row in a friend list that passes each checkbox change to the unlock screen's OnSelect when
 * that screen is current, and otherwise to the regular friends screen.
 */
using UnityEngine;

public class CFriendItemGUI : CInteractionBase
{
	public FUICheckbox _CheckBox;
	
	public FUIButton _Button;
	
	public TextMesh _Name;
	
	public string _Token;
	
	public void OnCheckedChange(bool isChecked)
	{
		if (_GameLogic._CurrentScreen == _GameLogic._FriendsUnlockScreen) {
			_GameLogic._FriendsUnlockScreen.OnSelect(isChecked);
		} else {
			_GameLogic._FriendsScreen.OnSelect(isChecked);
		}
	}
}
