// Stands in for Prime31's Etcetera Android plug-in: the mail composer and the dialogs print what the device would show; the pressed button comes back through EtceteraAndroidManager.
using System;
using UnityEngine;

public static class EtceteraAndroid
{
	public const string RateButton = "Rate it!";
	public static string LastMail;
	// Buttons of the dialog on screen, null when none is open.
	public static string[] ShownButtons;

	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
	{
		LastMail = "Mail to " + toAddress + ": " + subject + " | " + text;
		Debug.Log(LastMail);
	}

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		Show("Alert", title, message, string.IsNullOrEmpty(negativeButton) ? new[] { positiveButton } : new[] { positiveButton, negativeButton });
	}

	public static void askForReviewNow(string title, string message)
	{
		Show("Review", title, message, new[] { RateButton, "No thanks" });
	}

	static void Show(string kind, string title, string message, string[] buttons)
	{
		ShownButtons = buttons;
		Debug.Log(kind + " " + title + ": " + message + " [" + string.Join("] [", buttons) + "]");
	}

	// Closes the dialog when text is one of its buttons; refuses otherwise.
	public static bool Press(string text)
	{
		if (ShownButtons == null || Array.IndexOf(ShownButtons, text) < 0)
		{
			Debug.Log("No dialog button \"" + text + "\" on screen");
			return false;
		}
		ShownButtons = null;
		return true;
	}
}

// The device answers a dialog by SendMessage to this object (named "EtceteraAndroidManager" in the scene).
public class EtceteraAndroidManager : MonoBehaviour
{
	public static event Action<string> alertButtonClickedEvent;
	public static event Action askForReviewWillOpenMarketEvent;

	public void alertButtonClicked(string text)
	{
		if (EtceteraAndroid.Press(text) && alertButtonClickedEvent != null)
			alertButtonClickedEvent(text);
	}

	public void askForReviewWillOpenMarket()
	{
		if (EtceteraAndroid.Press(EtceteraAndroid.RateButton) && askForReviewWillOpenMarketEvent != null)
			askForReviewWillOpenMarketEvent();
	}
}
