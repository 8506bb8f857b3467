/*
 * An on-screen keyboard key that hands itself to the game screen when pressed.
 */
using UnityEngine;

public class CKeyboardLetterGUI : CInteractionBase
{
	public int _Index;
	
	public TextMesh _Label;
	
	public void OnKeypress()
	{
		_GameLogic._GameScreen.OnKeyboardPress(this);
	}
}
