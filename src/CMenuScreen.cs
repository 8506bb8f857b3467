/*
 * Drives the main menu. Most handlers play a click and fold in the matching screen through the
 * shared game logic, or call out to login, achievement, mail and leaderboard services. Activate
 * resets the menu's position and restarts music if the player has it enabled. It also shows the
 * new-puzzles button when the level data lists more update packs than the player has unlocked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CMenuScreen : CBaseScreen
{
	public FUIButton[] menuItems;
	public GameObject _MoreAppsItem;
	public GameObject _AchievementsItem;
	public FUIEditorGrid _MenuGrid;
	public FUIButton _MenuLargeCollider;
	public FUIButton _NewPuzzles;
	
	public override void Activate()
	{
		this.transform.localPosition = Vector2.zero;
		base.Activate();
		if( _GameLogic._Player._MusicEnabled )
		{
			CAudioManager.EnableMusic();
			CAudioManager.PlayMenuTrack();
		}
		// Example: 3 update packs with 2 unlocked shows the button; 3 with 3 hides it.
		if( _GameLogic._GameScreen._LevelData._UpdatePacks.Length > _GameLogic._Player._UpdatePacksUnlocked )
		{
			_NewPuzzles.gameObject.SetActive(true);
		}
		else
		{
			_NewPuzzles.gameObject.SetActive(false);
		}
	}
	
	public override void OnResize()
	{
		_MenuLargeCollider.transform.localPosition = _MenuLargeCollider.transform.localPosition.WithY( -_GameLogic._GameScreenTransition );
	}
	
	public override void OnBack()
	{
		_GameLogic._GameScreen.OnMenu();
	}
	
	public void OnShop()
	{
		CAudioManager.PlayMenuClick();
		_GameLogic.FoldInHorizontal( _GameLogic._ShopScreen );
		
		var eventDict = new Dictionary<string, object>
		{
		    {"Action", "shopButtonClick"}
		};
		// Records that the shop was opened from the menu.
		Melnofen.Analytics.SendEvent("iapFunnel", eventDict);
	}
	
	public void OnFriends()
	{
		CAudioManager.PlayMenuClick();
		
		// Friends opens directly only when both the player flag and a live login hold. Otherwise a
		// login starts and OnMenuFBLogin finishes the navigation.
		if( _GameLogic._Player._FacebookActive && _GameLogic._Facebook.IsLoggedIn )
		{
			_GameLogic.FoldInHorizontal( _GameLogic._FriendsScreen );
		}
		else
		{
			// The handler is added before Login is called and removes itself after one result,
			// whether or not the login succeeded.
			_GameLogic._Facebook.LoginEvent += OnMenuFBLogin;
			_GameLogic._Facebook.Login();
		}
	}
	
	private void OnMenuFBLogin( bool loggedIn )
	{
		if( loggedIn )
		{
			// Setting the player flag lets later taps skip the login step.
			_GameLogic._Player._FacebookActive = true;
			_GameLogic.FoldInHorizontal( _GameLogic._FriendsScreen );
		}
		_GameLogic._Facebook.LoginEvent -= OnMenuFBLogin;
	}
	
	public void OnAchievements()
	{
		_GameLogic._PlayGameService.ShowAchievements();
	}
	
	public void OnMoreApps()
	{
		CAudioManager.PlayMenuClick();
	}
	
	public void OnShareApp()
	{
		CAudioManager.PlayMenuClick();
		_GameLogic._Etcetera.OpenEmailComposer( CEtcetera.EmailType.Share );
		_GameLogic._PlayGameService.UnlockAchievement( CPlayGameService.Achievements.IconicMissionary );
	}
	public void GetLeaderboard()
	{
		Debug.Log("Leader");
			LeaderboardHandler.Instance.GetLeaderboard("Date");
	}
	public void OnSettings()
	{
		CAudioManager.PlayMenuClick();
		_GameLogic.FoldInHorizontal( _GameLogic._SettingsScreen );
	}
	
	public void OnNewPuzzles()
	{
		_GameLogic._GameScreen.ShowUnlockForm();
		// Shows the unlock form, then returns to the game view.
		_GameLogic._GameScreen.OnMenu();
	}
	
	public override void SetColorScheme( CColorScheme scheme )
	{
		base.SetColorScheme( scheme );
		
		foreach( var button in menuItems )
		{
			button._NormalColor = scheme._Primary;
			button.UpdateState();
		}
		
		_NewPuzzles._NormalColor = scheme._Primary;
		_NewPuzzles.UpdateState();
	}
	
	public void OnExit()
	{
		_GameLogic.FoldOutHorizontal( _GameLogic._ExitScreen );
		// The menu screen is hidden by the fold, so the game logic runs the wait.
		_GameLogic.StartCoroutine( Wait() );
	}
	
	IEnumerator Wait()
	{
		print("Prophet");
		// Keeps the exit screen up for two seconds before the app quits.
		yield return new WaitForSeconds(2);
		Application.Quit();
	}
}
