/*
 * Lists the friends that FB.Friends() returns in a grid, one item per pair, with the key kept as
 * the item's token and the value shown as its name. OnSelect keeps a running count of checked
 * boxes and enables Invite above zero. OnInvite sends one FB.AppRequest with the tokens of all
 * checked items, and subclasses react through OnInviteSent. CGameLogic.FoldInHorizontal sets
 * _FromScreen, and OnBack slides back to it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's Facebook friends, to invite to the game; opened from the menu, back to the screen it came from.
/// </summary>
public class CFriendsScreen : CBaseScreen, IContextScreen
{
	public GameObject _ItemPrefab;
	public FUIEditorGrid _Grid;
	public FUIButton _InviteButton;

	private List<CFriendItemGUI> items = new List<CFriendItemGUI>();
	/// <summary>
	/// Reset to 0 by each Activate; OnSelect adds 1 per check and subtracts 1 per uncheck.
	/// </summary>
	private int selected;

	public CBaseScreen _FromScreen { get; set; }

	public override void Activate()
	{
		base.Activate();
		Clear( _Grid.transform, items );
		foreach( var friend in FB.Friends() )
		{
			// Passing items.Count numbers the copies in order: 0, 1, 2 and so on.
			var item = CUtils.InstantiateIndexedChild<CFriendItemGUI>( _Grid.transform, _ItemPrefab, items.Count, "Friend" );
			item._Name.text = friend.Value;
			item._Token = friend.Key;
			items.Add( item );
		}
		_Grid.Layout();
		selected = 0;
		_InviteButton.SetEnabled( false );
	}

	public void OnSelect( bool isChecked )
	{
		selected += isChecked ? 1 : -1;
		_InviteButton.SetEnabled( selected > 0 );
	}

	public void OnInvite()
	{
		CAudioManager.PlayMenuClick();
		var ids = new List<string>();
		foreach( var item in items )
		{
			if( item._CheckBox._Checked )
			{
				ids.Add( item._Token );
			}
		}
		FB.AppRequest( "Can you guess brand logos from icons? Play Iconic Logo Quiz with me!", ids.ToArray(), OnInviteSent );
	}

	protected virtual void OnInviteSent( bool sent )
	{
	}

	public override void OnBack()
	{
		CAudioManager.PlayMenuClick();
		// FoldOutHorizontal slides the earlier screen in from x = -640.
		_GameLogic.FoldOutHorizontal( _FromScreen );
	}
}
