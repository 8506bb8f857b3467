/*
 * Runs the home menu. It sets up Google Play Games sign-in, stores the chosen mode under GameMode
 * and loads a gameplay scene in the background. Contest mode first needs accepted terms and a
 * stored email, and signs in through Play Games to get one unless a gmail address is already
 * stored. The PlayerPrefs keys Term, Email, Username and ContestPopUp carry this state across
 * runs. Update feeds the load progress into a fill image once a load has begun.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Net;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.UI;
using KHD;
using SimpleJSON;

public class HomeScreen : MonoBehaviour {

	AsyncOperation async;

	public GameObject _panelError,panelTC,_panleLoading,_panelNoContest,_panelLoading2,_panelContestPopUp;
	public Toggle toggel;
	public Button btnSubmit;
	public Text txtError;
	public Image imgProgress;
	public string _ConnectionUrl = "http://www.google.com";

	void Awake()
	{
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
			.Build();

		PlayGamesPlatform.InitializeInstance(config);
		// Enable debugging output (recommended)
		PlayGamesPlatform.DebugLogEnabled = true;
		// Activate the Google Play Games platform
		PlayGamesPlatform.Activate();
	}

	void Start()
	{
		FlurryAnalytics.Instance.StartSession("YOUR_FLURRY_KEY_1","YOUR_FLURRY_KEY_2", true);
		// ContestPopUp is set to 1 only after a contest sign-in stores an email, so until then the
		// popup shows on every launch.
		if (PlayerPrefs.GetInt("ContestPopUp") == 0) {
			_panelContestPopUp.SetActive (true);
		}
	}

	public void BtnGameMode(string mode)
	{
		PlayerPrefs.SetString ("GameMode", mode);

		// Any mode other than Contest loads the gameplay scene straight away.
		if (mode.Equals ("Contest")) {
			ContestMode ();
			FlurryAnalytics.Instance.LogEvent("Galrotro Contest U");
		} else {
			LoadScene ();
			FlurryAnalytics.Instance.LogEvent("Classic Mode");
		}
	}

	void ContestMode()
	{
		// Term stays 0 until the terms panel is submitted; BtnSubmit sets it and calls back into
		// this method.
		if (PlayerPrefs.GetInt ("Term") == 0) {
			panelTC.SetActive (true);
		} else {

			// A stored gmail address skips sign-in entirely. Any other stored value, including an
			// empty one, goes through the connection check and Play Games authentication.
			if (PlayerPrefs.GetString ("Email").Contains ("@gmail.com")) {
				LoadScene ();
			} else {
				if (!HasConnection ()) {
					// Term is set here as well, so after a connection failure the terms panel is
					// not shown again.
					PlayerPrefs.SetInt ("Term", 1);
					txtError.text = "No Internet Connection";
					_panelError.SetActive (true);
					return;
				}
				_panleLoading.SetActive (true);
				Social.localUser.Authenticate ((bool success) => {
					if (success) {
						// Any result code other than Success hides the loading panel and shows the
						// select-email error.
						PlayGamesPlatform.Instance.GetUserEmail ((code, msg) => {
							if (code == CommonStatusCodes.Success) {
								// On success the email and display name are read back from the
								// platform and the contest popup is retired.
								PlayerPrefs.SetString ("Email", PlayGamesPlatform.Instance.GetUserEmail ());
								PlayerPrefs.SetString ("Username", PlayGamesPlatform.Instance.GetUserDisplayName ());
								PlayerPrefs.SetInt ("ContestPopUp", 1);
								LoadScene ();
							} else {
								txtError.text = "Please select the Email to \ncontinue with contest mode.";
								_panleLoading.SetActive (false);
								_panelError.SetActive (true);
							}
						});
					}
				});
			}
		}
	}

	void LoadScene()
	{
		_panelLoading2.SetActive (true);
		// Screens taller than 1280 pixels get GamePlay_1. For example, a height of 1920 loads
		// GamePlay_1, while exactly 1280 loads GamePlay_0.
		if (Screen.height > 1280) {
			async = Application.LoadLevelAsync ("GamePlay_1");
		} else {
			async = Application.LoadLevelAsync ("GamePlay_0");
		}
	}
	public void HideError()
	{
		_panleLoading.SetActive (false);
		_panelError.SetActive (false);
		// Signing out and reloading Home resets the screen; the stored Email is kept.
		PlayGamesPlatform.Instance.SignOut ();
		SceneManager.LoadScene ("Home");
	}

	public void BtnSubmit()
	{
		PlayerPrefs.SetInt ("Term", 1);
		ContestMode ();
	}

	public void OnToggle()
	{
		// The submit button is interactable only while the terms toggle is on.
		if (toggel.isOn) {
			btnSubmit.interactable = true;
		} else {
			btnSubmit.interactable = false;
		}
	}

	/// <summary>
	/// Returns true only if a read stream to _ConnectionUrl opens; any exception returns false. It
	/// waits for the response on the calling thread.
	/// </summary>
	public bool HasConnection() {
		try {
			using (WebClient client = new WebClient())
			using (client.OpenRead(_ConnectionUrl))
			{
				return true;
			}
		}
		catch {
			return false;
		}
	}

	/// <summary>
	/// Asks the server for the contest status. Status 2 shows the no-contest panel; anything else
	/// continues into ContestMode.
	/// </summary>
	IEnumerator CheckDate()
	{
		_panleLoading.SetActive (true);

		string url = "http://203.0.113.10/~gameapi/game/index.php/UserScore/CheckDate";


		WWW web = new WWW (url);
		yield return web;


		Debug.Log (web.text);

		JSONNode info = JSON.Parse (web.text);
		int status = info ["status"].AsInt;

		_panleLoading.SetActive (false);

		if (status != 2) {
			ContestMode ();
		} else {
			_panelNoContest.SetActive (true);
		}
	}

	public void BtnBrandInfo()
	{
		FlurryAnalytics.Instance.LogEvent("Galrotro Info");
	}

	public void AdsTest()
	{
		Prime31.AdMobAndroid.createNativeBanner ("ca-app-pub-0000000000000000/0000000000", 280, 80, AdMobAdPlacement.Centered);
	}

	// Update is called once per frame
	void Update () {
		// async is assigned only in LoadScene, so the progress image moves only after a scene load
		// has started.
		if (async != null) {
			Debug.Log ("edewd\t"+async.progress);
			imgProgress.fillAmount = async.progress;
		}
	}
}
