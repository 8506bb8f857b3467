/*
 * Wraps the static EtceteraAndroid calls for mail, alerts and the rate prompt, and re-raises two
 * EtceteraAndroidManager events as this component's own events. It subscribes in OnEnable and
 * unsubscribes in OnDisable, so alert clicks and ratings reach listeners only while the component
 * is enabled. CGameLogic.Start subscribes the shop's OnRated to RatedApp only while the player has
 * not rated yet.
 */
using System;
using UnityEngine;

/// <summary>
/// Mail composer, dialogs and the rate prompt through the Etcetera plug-in.
/// </summary>
public class CEtcetera : MonoBehaviour
{
	/// <summary>
	/// The order of these values must match the rows of mails: casting to int picks the row, Share
	/// 0, Notify 1, Support 2, Suggest 3.
	/// </summary>
	public enum EmailType { Share, Notify, Support, Suggest }

	public event Action<string> AlertButtonClickedEvent;
	public event Action RatedApp;

	// Address, subject and body per EmailType.
	static readonly string[][] mails =
	{
		new[] { "", "Iconic Logo Quiz", "Can you guess brand logos from icons? Download mobile #IconicLogoQuiz for free: http://app-download.example" },
		new[] { "support@puzzles.example", "Notify me of new puzzles", "Please let me know when new levels are out." },
		new[] { "support@puzzles.example", "Support request", "" },
		new[] { "support@puzzles.example", "Suggestion", "My suggestion: " }
	};

	void OnEnable()
	{
		EtceteraAndroidManager.alertButtonClickedEvent += OnAlertButtonClicked;
		EtceteraAndroidManager.askForReviewWillOpenMarketEvent += OnRated;
	}

	void OnDisable()
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= OnAlertButtonClicked;
		EtceteraAndroidManager.askForReviewWillOpenMarketEvent -= OnRated;
	}

	void OnAlertButtonClicked( string text )
	{
		if( AlertButtonClickedEvent != null )
		{
			AlertButtonClickedEvent( text );
		}
	}

	void OnRated()
	{
		if( RatedApp != null )
		{
			RatedApp();
		}
	}

	public void OpenEmailComposer( EmailType type )
	{
		// For EmailType.Support, (int)type is 2, so the third row gives address, subject and an
		// empty body.
		string[] mail = mails[ (int)type ];
		EtceteraAndroid.showEmailComposer( mail[ 0 ], mail[ 1 ], mail[ 2 ], false );
	}

	public void AskForProgressReset()
	{
		ShowDialog( "Reset Progress", "All your progress will be lost. Are you sure?", "Cancel", "Reset now!" );
	}

	public void ShowDialog( string title, string message, string cancel, string ok )
	{
		// The parameters arrive cancel before ok but go to showAlert ok first; AskForProgressReset
		// thus puts "Reset now!" in the third place.
		EtceteraAndroid.showAlert( title, message, ok, cancel );
	}

	public void ShowPopUp( string title, string message, string button, bool b )
	{
		// Passes an empty string as the second button label.
		EtceteraAndroid.showAlert( title, message, button, string.Empty );
	}

	public void AskForReviewNow()
	{
		EtceteraAndroid.askForReviewNow( "Rate the game", "Enjoying the puzzles? Please rate the game." );
	}
}
