/*
 * Drives a sign-up form with an email box and three buttons by switching labels and buttons on and
 * off. OnEnable resets it to the entry view. Dismiss and Done hide the form and tell the game
 * screen which way it closed. A store status moves it to either a confirmation or an error view. A
 * successful status is saved on the player before the view changes.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class CNotifyForm : CInteractionBase
{
	public TextMesh _InfoLabel;
	
	public TextMesh _ConfirmationLabel;
	
	public TextMesh _ErrorLabel;
	
	public TextMesh _WrongEmailLabel;
	
	public FUITextbox _TextBox;
	
	public FUIButton _NotifyButton;
	
	public FUIButton _SeeAllButton;
	
	public FUIButton _DismissButton;
	
	/// <summary>
	/// Runs each time the form is shown, so a confirmation or error view from an earlier visit is
	/// not carried over.
	/// </summary>
	public void OnEnable()
	{
		_InfoLabel.gameObject.SetActive(true);
		_ConfirmationLabel.gameObject.SetActive(false);
		_ErrorLabel.gameObject.SetActive(false);
		_WrongEmailLabel.gameObject.SetActive(false);
		_NotifyButton.gameObject.SetActive(true);
		_SeeAllButton.gameObject.SetActive(false);
		_DismissButton.gameObject.SetActive(true);
		_TextBox.gameObject.SetActive(true);
	}
	
	public void OnNotify()
	{
		CAudioManager.PlayMenuClick();
		
		string email = _TextBox.GetText();

		// Hands off to the email composer with the Notify type; the form's own view is left as it
		// is here.
		_GameLogic._Etcetera.OpenEmailComposer(CEtcetera.EmailType.Notify);
	}
	
	/// <summary>
	/// Hides the bad-address warning as soon as the user returns to the box to edit.
	/// </summary>
	public void OnTextFocus()
	{
		_WrongEmailLabel.gameObject.SetActive(false);
	}
	
	public void OnDismiss()
	{
		CAudioManager.PlayMenuClick();
		
		_NotifyButton.gameObject.SetActive(false);
		_DismissButton.gameObject.SetActive(false);
		_SeeAllButton.gameObject.SetActive(false);
		gameObject.SetActive(false);
		
		// Passing false tells the game screen the form closed without finishing; OnDone passes
		// true.
		_GameLogic._GameScreen.OnNotifyClose(false);
	}
	
	public void OnDone()
	{
		CAudioManager.PlayMenuClick();
		
		_NotifyButton.gameObject.SetActive(false);
		_DismissButton.gameObject.SetActive(false);
		_SeeAllButton.gameObject.SetActive(false);
		gameObject.SetActive(false);
		
		_GameLogic._GameScreen.OnNotifyClose(true);
	}
	
	private void OnStoreResponse(int status)
	{
		// Both 200 and 601 count as stored. Any other status keeps the form open and shows the
		// error label in place of the info text.
		if (status == 200 || status == 601) {
			// The flag is saved before the view switches, so it persists even if the form is
			// closed right after.
			_GameLogic._Player._NotifyRegistered = true;
			_GameLogic.SavePlayer();
			
			OnStoreCompleted();
		} else {
			Debug.LogError("Storing email failed with status: " + status);
			_InfoLabel.gameObject.SetActive(false);
			_ErrorLabel.gameObject.SetActive(true);
		}
	}
	
	private void OnStoreCompleted()
	{
		_InfoLabel.gameObject.SetActive(false);
		_ConfirmationLabel.gameObject.SetActive(true);
		_ErrorLabel.gameObject.SetActive(false);
		_TextBox.gameObject.SetActive(false);
		_NotifyButton.gameObject.SetActive(false);
		// See All is the only button left visible in the confirmation view.
		_SeeAllButton.gameObject.SetActive(true);
		_DismissButton.gameObject.SetActive(false);
	}
	
	public static bool IsValidEmailAddressByRegex(string mailAddress)
	{
		Regex regex = new Regex(@"[\w-]+@([\w-]+\.)+[\w-]+");
		if (!string.IsNullOrEmpty(mailAddress) && regex.IsMatch(mailAddress)) {
			return true;
		} else {
			return false;
		}
	}
}
