/*
 * Shows a level's title, text and outbound links, and places its divider and buttons at fixed
 * offsets from the shared screen transition height.
 */
using UnityEngine;

public class CInfoScreen : CBaseScreen
{
	public TextMesh _Title;
	public FUILabel _Info;
	public CLevel currentLevel;
	public GameObject _Divider;
	public FUIButton _LinkButton;
	public FUIButton _iTunesButton;
	public FUIButton _MenuLargeCollider;

	public override void OnBack()
	{
		_GameLogic._GameScreen.OnMenu();
	}
	
	public override void OnResize()
	{
		// Below a transition of 840, the info text is shrunk and set again through SetText so that
		// the label lays out at the new size.
		if( _GameLogic._GameScreenTransition < 840.0f )
		{
			var textMesh = _Info.gameObject.GetComponent<TextMesh>(); 
			textMesh.characterSize = 3.0f;
			textMesh.lineSpacing = 1.0f;
			_Info.SetText( textMesh.text );
		}
		// Each offset is measured up from the bottom edge. With a transition of 900, the divider
		// goes to -710, the link button to -780 and _iTunesButton to -860.
		_Divider.transform.localPosition = _Divider.transform.localPosition.WithY( -_GameLogic._GameScreenTransition + 190.0f );
		_LinkButton.gameObject.transform.localPosition = _LinkButton.gameObject.transform.localPosition.WithY( -_GameLogic._GameScreenTransition + 120.0f );
		_iTunesButton.gameObject.transform.localPosition = _iTunesButton.gameObject.transform.localPosition.WithY( -_GameLogic._GameScreenTransition + 40.0f );
		_MenuLargeCollider.transform.localPosition = _MenuLargeCollider.transform.localPosition.WithY( -_GameLogic._GameScreenTransition );
	}
	
	public void OnWikiButton()
	{
		CAudioManager.PlayMenuClick();
		Application.OpenURL("http://en.wikipedia.org/wiki/" + currentLevel.Wiki);
	}
	
	public void OnITunesButton()
	{
		CAudioManager.PlayMenuClick();
		Application.OpenURL(currentLevel.Itunes);
	}
	
	public override void SetColorScheme( CColorScheme scheme )
	{
		base.SetColorScheme( scheme );
		
		_LinkButton._NormalColor = scheme._Primary;
		_LinkButton._PressColor = scheme._PressDown;
		_LinkButton.UpdateState();
		
		_iTunesButton._PressColor = scheme._Primary;
		_iTunesButton.UpdateState();
	}
	
	public void UpdateInfo(CLevel level)
	{
		currentLevel = level;
		_Title.text = level.Name;
		_Info.SetText( level.WikiText );
		
		// The button shows only for a non-empty Itunes value, because OnITunesButton opens that
		// value directly.
		if( !string.IsNullOrEmpty( level.Itunes ) )
		{
			_iTunesButton.gameObject.SetActive(true);
		}
		else
		{
			_iTunesButton.gameObject.SetActive(false);
		}
	}
	
	public void OnFetchedInfo( string info )
	{
		// Replaces the WikiText that UpdateInfo set with the fetched text.
		_Info.SetText( info );
	}
}
