/*
 * Lets the player toggle sound, hint notifications and the social login, reset progress, and reach
 * support mail and outside pages. The slides take their states from the player record: sound and
 * notifications once in Start, the social slide on each enable. The switch handlers write straight
 * to player fields. Login and reset answer later, each through a one-shot handler that
 * unsubscribes itself. Back folds out to the menu screen.
 */
using System;
using UnityEngine;
using System.Collections;
using KHD;

public class CSettingsScreen : CBaseScreen
{
	public FUIButton _BackButton;
	public GameObject _Info;
	public FUIButton[] SettingsButtons;
	public FUISlicedSprite[] SlideSprites;
	public CSlideButton _SoundsSlide;
	public CSlideButton _HintNotificationsSlide;
	public CSlideButton _FacebookSlide;
	public FUIButton _LinkButton;
	public FUIButton _MenuLargeCollider;
	
	/// <summary>
	/// Stops a second page-opening coroutine from starting while one is still waiting.
	/// </summary>
	private bool openingFB;
	/// <summary>
	/// OnApplicationPause sets this. OpenFacebookPage reads it to tell whether the app link took
	/// the player out of the app.
	/// </summary>
	private bool leftApp;
	
	private void Start()
	{
		_SoundsSlide.Set( _GameLogic._Player._MusicEnabled );
		// The slide shows notifications as on, so it takes the inverse of the stored disabled
		// flag.
		_HintNotificationsSlide.Set( !_GameLogic._Player._NotificationsDisabled );
	}
	
	private void OnEnable()
	{
		// Only turns the slide on. A false flag leaves the slide in whatever state it was.
		if( _GameLogic._Player._FacebookActive )
		{
			_FacebookSlide.Set( true ) ;
		}
	}
	
	public override void OnResize()
	{
		_Info.transform.localPosition = _Info.transform.localPosition.WithY( -_GameLogic._GameScreenTransition );
		_MenuLargeCollider.transform.localPosition = _MenuLargeCollider.transform.localPosition.WithY( -_GameLogic._GameScreenTransition );
	}
	
	public override void OnBack()
	{
		CAudioManager.PlayMenuClick();
		_GameLogic.FoldOutHorizontal( _GameLogic._MenuScreen );
	}
	
	public override void SetColorScheme( CColorScheme scheme )
	{
		base.SetColorScheme( scheme );
		
		_BackButton._NormalColor = scheme._Primary;
		_BackButton.UpdateState();
		
		foreach( var button in SettingsButtons )
		{
			button._PressColor = scheme._Primary;
			button.UpdateState();
		}
		
		foreach( var sprite in SlideSprites )
		{
			sprite.ChangeColor( scheme._Primary );
		}
		
		_LinkButton._NormalColor = scheme._Primary;
		_LinkButton.UpdateState();
	}
	
	public void OnSoundsSwitch( bool isChecked )
	{
		// One switch covers both sound and music. Sound is enabled before the click plays, so the
		// click is heard. Off mutes both.
		if( isChecked )
		{
			_GameLogic._Player._MusicEnabled = true;
			CAudioManager.EnableSound();
			CAudioManager.PlayMenuClick();
			CAudioManager.EnableMusic();
			CAudioManager.PlayMenuTrack();
		}
		else
		{
			_GameLogic._Player._MusicEnabled = false;
			CAudioManager.MuteMusic();
			CAudioManager.MuteSound();
		}
	}
	
	public void OnNotificationsSwitch( bool isChecked )
	{
		CAudioManager.PlayMenuClick();
		if( isChecked )
		{
			_GameLogic._Player._NotificationsDisabled = false;
		}
		else
		{
			_GameLogic._Player._NotificationsDisabled = true;
		}
	}
	
	public void OnFacebookSwitch( bool isChecked )
	{
		CAudioManager.PlayMenuClick();
		if( isChecked )
		{
			// If already logged in, only the flag is set. Otherwise OnSettingsFBLogin later sets
			// the flag or slides the switch back off.
			if( _GameLogic._Facebook.IsLoggedIn )
			{
				_GameLogic._Player._FacebookActive = true;
			}
			else
			{
				_GameLogic._Facebook.LoginEvent += OnSettingsFBLogin;
				_GameLogic._Facebook.Login();
			}
		}
		else
		{
			_GameLogic._Player._FacebookActive = false;
		}
	}
	
	public void OnResetProgress()
	{
		_GameLogic._Etcetera.AlertButtonClickedEvent += onResetResult;
		_GameLogic._Etcetera.AskForProgressReset();
	}
	
	private void onResetResult( string result )
	{
		_GameLogic._Etcetera.AlertButtonClickedEvent -= onResetResult;
		// Only the alert's confirm text resets progress; any other button leaves everything as it
		// was.
		if( result.Equals( "Reset now!" ) )
		{
			// Progress goes back to level 1 and the saved keyboard, removed-key and exposed-letter
			// state is cleared before the level reloads, so level 1 loads without them.
			_GameLogic._Player._Progress = 1;
			_GameLogic._Player._LettersExposed = false;
			_GameLogic._Player._KeyboardLabels = null;
			_GameLogic._Player._RemovedKeyIndices = null;
			_GameLogic._Player._FinishedLastLevel = false;
			_GameLogic._GameScreen.LoadLevel( _GameLogic._Player._Progress, false );
			// The thumbnails are refilled from the same level data so they show the reset
			// progress.
			_GameLogic._ThumbsScreen.FillGrid( _GameLogic._GameScreen._LevelData );
			GameObject.FindObjectOfType<CGameScreen>()._GameEndText.SetActive( false );
			
			_GameLogic._Etcetera.ShowPopUp( "Reset Progress", "Game progress has been reset.", "Ok", false );
		}
	}
	
	private void OnSettingsFBLogin( bool loggedIn )
	{
		if( loggedIn )
		{
			_GameLogic._Player._FacebookActive = true;
		}
		else
		{
			// A failed login animates the slide back off, so it matches the unchanged player flag.
			_FacebookSlide.ChangeState( CSlideButton.EState.ANIMATION_OFF );
		}
		_GameLogic._Facebook.LoginEvent -= OnSettingsFBLogin;
	}

	public void OnEmailSupport()
	{
		CAudioManager.PlayMenuClick();
		_GameLogic._Etcetera.OpenEmailComposer( CEtcetera.EmailType.Support );
	}
	
	public void OnEmailSuggest()
	{
		CAudioManager.PlayMenuClick();
		_GameLogic._Etcetera.OpenEmailComposer( CEtcetera.EmailType.Suggest );
	}
	
	public void OnIconicLink()
	{
		CAudioManager.PlayMenuClick();
		Application.OpenURL( "http://www.puzzle-app.example" );
	}

	public void OnLikeUs()
	{
		CAudioManager.PlayMenuClick();
		if( !openingFB )
		{
			openingFB = true;
			StartCoroutine( OpenFacebookPage() );
		}
	}
	
	IEnumerator OpenFacebookPage()
	{
		// The app link is tried first. If no pause arrives within one second, the app was not
		// left, so the web page is opened instead.
		leftApp = false;
		Application.OpenURL( "fb://page/100000000000001" );
		yield return new WaitForSeconds( 1.0f );
		if( !leftApp )
		{
			Application.OpenURL( "https://www.facebook.com/RensaRix" );
		}
		// Cleared only after the wait, so taps during that second are ignored.
		openingFB = false;
	}
	
	void OnApplicationPause()
	{
		leftApp = true;
	}
}
