/*
 * Offers three paid hints, enabling each button only when the player has enough coins and keeping
 * hints already used on the current puzzle greyed out. Each hint handler checks the balance and
 * plays the cheat sound. It then asks the game screen to apply the hint, charges through
 * DecrementCoins and returns to the game with OnMenu. usedHints lasts until ResetHints replaces
 * it. The two coin buttons fold the shop screen in.
 */
using System.Collections.Generic;
using UnityEngine;

public class CHintsScreen : CBaseScreen
{
	public List<FUIButton> _UseButtons;
	public FUICheckbox _GetCoins;
	public FUICheckbox _EarnCoins;
	public CScreenDrag screenDrag;
	public FUIButton notEnoughCoins;
	public FUIButton _GetCoinsButton;
	public FUIButton _EarnCoinsButton;
	public FUIButton _MenuLargeCollider;
	
	/// <summary>
	/// Hints spent on the current puzzle. UpdateHints disables these after its coin checks, so a
	/// used hint stays off even when the player can afford it.
	/// </summary>
	private List<FUIButton> usedHints = new List<FUIButton>();
	
	public override void Activate()
	{
		base.Activate();
		UpdateHints();
	}
	
	public override void OnResize()
	{
		// Moves the large collider down by the shared transition offset so it follows the screen
		// height.
		_MenuLargeCollider.transform.localPosition = _MenuLargeCollider.transform.localPosition.WithY( -_GameLogic._GameScreenTransition );
	}
	
	public override void OnBack()
	{
		_GameLogic._GameScreen.OnMenu();
	}
	
	public void OnGetCoins()
	{
		CAudioManager.PlayMenuClick();
		_GameLogic.FoldInHorizontal( _GameLogic._ShopScreen );
	}
	
	public void OnEarnCoins()
	{
		CAudioManager.PlayMenuClick();
		_GameLogic.FoldInHorizontal( _GameLogic._ShopScreen );
		_EarnCoins.OnClick();
		// This static flag is cleared again by CShopScreen.OnEnable when the shop is shown.
		CShopScreen._FreeTabFlag = true;
	}
	
	private void FindShop()
	{
	}
	
	public override void SetColorScheme( CColorScheme scheme )
	{
		base.SetColorScheme( scheme );
		
		foreach( var button in _UseButtons )
		{
			button._NormalColor = scheme._Primary;
			button.UpdateState();
		}
		
		_GetCoinsButton._NormalColor = scheme._Primary;
		_GetCoinsButton._PressColor = scheme._PressDown;
		_EarnCoinsButton._NormalColor = scheme._Primary;
		_EarnCoinsButton._PressColor = scheme._PressDown;
		_GetCoinsButton.UpdateState();
		_EarnCoinsButton.UpdateState();
	}
	
	public void ResetHints()
	{
		// A fresh list forgets every used hint, so the UpdateHints that follows enables buttons by
		// balance alone.
		usedHints = new List<FUIButton>();
		UpdateHints();
	}
	
	public void UpdateHints()
	{
		// The thresholds match the prices charged below: 15 coins for hints 0 and 1, and 30 coins
		// for hint 2. With 20 coins, buttons 0 and 1 are enabled and button 2 is not.
		if( _GameLogic._Player._Coins >= 15 )
		{
			_UseButtons[0].SetEnabled( true );
			_UseButtons[1].SetEnabled( true );
		}
		else
		{
			_UseButtons[0].SetEnabled( false );
			_UseButtons[1].SetEnabled( false );
		}
		
		if( _GameLogic._Player._Coins >= 30 )
		{
			_UseButtons[2].SetEnabled( true );
		}
		else
		{
			_UseButtons[2].SetEnabled( false );
		}
		
		
		foreach( var button in usedHints )
		{
			button.SetEnabled( false );
		}
	}
	
	public void OnExpose()
	{
		// The balance is checked again here, so a click with fewer than 15 coins does nothing.
		if( _GameLogic._Player._Coins >= 15 )
		{
			CAudioManager.PlayCheat();
			_GameLogic._GameScreen.HintExpose();
			DecrementCoins( 15 );
			SetUsedExpose();
			_GameLogic._GameScreen.OnMenu();
			UnlockHintAchievement();
		}
	}

	public void OnRemoveLetters()
	{
		if( _GameLogic._Player._Coins >= 15 )
		{
			CAudioManager.PlayCheat();
			_GameLogic._GameScreen.HintRemoveLetters();
			DecrementCoins( 15 );
			SetUsedRemoveLetters();
			_GameLogic._GameScreen.UpdateCoins();
			_GameLogic._GameScreen.OnMenu();
			UnlockHintAchievement();
		}
	}
	
	public void OnSolve()
	{
		if( _GameLogic._Player._Coins >= 30 )
		{
			CAudioManager.PlayCheat();
			// Passes false, so DecrementCoins skips SavePlayer for the solve hint but still
			// refreshes the coin display.
			DecrementCoins( 30, false );
			_GameLogic._GameScreen.HintSolve();
			_GameLogic._GameScreen.OnMenu();
			UnlockHintAchievement();
		}
	}
	
	public void SetUsedExpose()
	{
		usedHints.Add( _UseButtons[0] );
		UpdateHints();
	}
	
	public void SetUsedRemoveLetters()
	{
		usedHints.Add( _UseButtons[1] );
		UpdateHints();
	}
	
	/// <summary>
	/// Callers check the balance first, so the count does not drop below zero. Example: 40 coins
	/// minus 30 leaves 10, and the next UpdateHints then disables all three hints.
	/// </summary>
	public void DecrementCoins( int amount, bool savePlayer = true )
	{
		_GameLogic._Player._Coins -= amount;
		if( savePlayer )
		{
			_GameLogic.SavePlayer();
		}
		_GameLogic._GameScreen.UpdateCoins();
	}
	
	private void UnlockHintAchievement()
	{
		// A stored PlayerPrefs flag limits the achievement call to the first hint ever used,
		// across sessions.
		if( PlayerPrefs.HasKey( "usedHint" ) && ( PlayerPrefs.GetString( "usedHint" ).Equals( "true" ) ) ) return;
		_GameLogic._PlayGameService.UnlockAchievement( CPlayGameService.Achievements.HintHelps );
		PlayerPrefs.SetString( "usedHint", "true" );
	}
	
	private void EnableShop()
	{
		screenDrag.enabled = false;
		notEnoughCoins.gameObject.SetActive( true );
		Invoke( "ShowShop" , 1.5f ); 
	}
	
	private void ShowShop()
	{
		_GameLogic.FoldInHorizontal( _GameLogic._ShopScreen );
		notEnoughCoins.gameObject.SetActive( false );
	}
}
