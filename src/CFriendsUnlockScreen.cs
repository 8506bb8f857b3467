/// <summary>
/// The friends list of the unlock form: a sent invite unlocks the next puzzle pack.
/// </summary>
public class CFriendsUnlockScreen : CFriendsScreen
{
	protected override void OnInviteSent( bool sent )
	{
		if( sent )
		{
			_GameLogic._GameScreen._UnlockForm.OnUnlockDone();
			_GameLogic._GameScreen.OnMenu();
		}
	}

	public override void OnBack()
	{
		CAudioManager.PlayMenuClick();
		_GameLogic._GameScreen.OnMenu();
	}
}
