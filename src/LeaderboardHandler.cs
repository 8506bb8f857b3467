/*
 * Shows daily and all-time contest leaderboards, posts scores and checks whether the stored player
 * won a day's contest. All of this goes through GET requests to _ServerUrl, keyed by the Email
 * stored in PlayerPrefs. Each fetch removes the cells under _content and parses the JSON reply
 * into a LeaderData list. It then fills the player's own rank and points and instantiates one
 * _prfbLeader cell per entry. The Today and All Time buttons act as tabs: the active one is made
 * non-interactable and its Hide image is turned on. Awake publishes the component as Instance.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using KHD;

public class LeaderboardHandler : MonoBehaviour {

	/// <summary>
	/// Holds whichever handler ran Awake last.
	/// </summary>
	public static LeaderboardHandler Instance;
	public string _ServerUrl = "http://203.0.113.10/~gameapi/game/index.php";

	public GameObject _content,_prfbLeader;
	public Text txtMyRank,txtMyRankPoins,txtWinner;
	public Button btnToday,btnAllTime;


	/// <summary>
	/// The day sent with daily fetches in yyyy-MM-dd form; it starts as today and changes through
	/// SetDate.
	/// </summary>
	string _Date;
	string _Email;
	string _UserName;

	public GameObject _panelLeaderboard,_objHide,objHideMenu,_panelLoading,_panelWinner;
	/// <summary>
	/// Checked only by GetData_Date, so a second daily request is dropped while one is in flight;
	/// the all-time fetch does not check it.
	/// </summary>
	bool isFetching;
	public List<LeaderData> _LeaderboardDate = new List<LeaderData> ();
	public List<LeaderData> _LeaderboardAllTime = new List<LeaderData> ();

	[System.Serializable]
	public class LeaderData
	{
		public string _Name;
		public int _Points;
		public int _Rank;
	}
	[System.Serializable]
	public class Winner
	{
		public string _Name,_Email,_Code;
		public int _Points,_Rank;
	}

	void Awake()
	{
		Instance = this;

		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
			.Build();



		PlayGamesPlatform.InitializeInstance(config);

		// Enable debugging output (recommended)
		PlayGamesPlatform.DebugLogEnabled = true;

		// Activate the Google Play Games platform
	
		PlayGamesPlatform.Activate();
	}

	// Use this for initialization
	void Start () {
		FlurryAnalytics.Instance.StartSession("YOUR_FLURRY_KEY_1","YOUR_FLURRY_KEY_2", true);

		string today = DateTime.Now.ToString ("yyyy-MM-dd");
		string winnerDay = new DateTime (2016, 11, 07).ToString ("yyyy-MM-dd");

		if (winnerDay.Equals (today)) {
			Debug.LogError ("ikikdcnsbsds");
		}

		// Starts on the Today tab, matching what the parameterless GetLeaderboard opens.
		btnToday.interactable = false;
		btnAllTime.interactable = true;
		btnToday.transform.FindChild("Hide").GetComponentInChildren<Image>().enabled = true;
		btnAllTime.transform.FindChild ("Hide").GetComponentInChildren<Image> ().enabled = false;


		_Date = DateTime.Now.ToString ("yyyy-MM-dd");

		// The winner check runs once per Start and does nothing without a stored email.
		StartCoroutine (CheckWinner());
	}


	public void GetLeaderboard()
	{
		Debug.Log ("Leader");
		GetLeaderboard ("Date");
	}

	/// <summary>
	/// Any type other than Date selects the all-time list and flips the tab states.
	/// </summary>
	public void GetLeaderboard(string type)
	{
		_panelLeaderboard.SetActive (true);
		_objHide.SetActive (true);
		objHideMenu.SetActive (true);
		if (type.Equals ("Date")) {
			StartCoroutine (GetData_Date ());
			btnToday.interactable = false;
			btnAllTime.interactable = true;
			btnToday.transform.FindChild("Hide").GetComponentInChildren<Image>().enabled = true;
			btnAllTime.transform.FindChild ("Hide").GetComponentInChildren<Image> ().enabled = false;

		} else {

			StartCoroutine (GetData_Alltime ());

			btnToday.interactable = true;
			btnAllTime.interactable = false;
			btnToday.transform.FindChild("Hide").GetComponentInChildren<Image>().enabled = false;
			btnAllTime.transform.FindChild ("Hide").GetComponentInChildren<Image> ().enabled = true;

		}
	}

	public void SetDate(string date)
	{
		Debug.Log ("Date Selected");
		// The date goes into the query string unchanged, and selecting a day always switches to
		// the daily tab.
		_Date = date;
		GetLeaderboard ("Date");
	}

	IEnumerator GetData_Date()
	{
		if (isFetching) {
			yield break;
		}

		isFetching = true;

		// Cells from the previous fetch are removed before the request, so any early exit below
		// leaves the list empty.
		PrfbLeaderBoard[] cells = _content.GetComponentsInChildren<PrfbLeaderBoard> ();
		for (int i = 0; i < cells.Length; i++) {
			Destroy (cells [i].gameObject);
		}
		// With no stored email, this stores the Play Games address and stops, so the list stays
		// empty until the next call.
		if (string.IsNullOrEmpty (PlayerPrefs.GetString ("Email"))) {
			PlayerPrefs.SetString ("Email", PlayGamesPlatform.Instance.GetUserEmail());
			isFetching = false;
			yield break;
		}
		_panelLoading.SetActive (true);
		Debug.Log (PlayerPrefs.GetString ("Email"));
		// limit=20 asks the server for at most 20 rows.
		string url = _ServerUrl + "/UserScore/GetUserResult?user_email="+PlayerPrefs.GetString("Email")+"&date="+_Date+"&limit=20";


		WWW web = new WWW (url);
		yield return web;

		// The request is over, so a failed one or an answer that is no JSON leaves no loading
		// panel behind and lets the next load run.
		_panelLoading.SetActive (false);
		isFetching = false;

		Debug.Log (web.text);

		JSONNode info = JSON.Parse (web.text);
		int status = info["status"].AsInt;

		// Status -1 stops here, leaving _LeaderboardDate and the rank texts as they were, although
		// their cells are already gone.
		if (status == -1) {
			yield break;
		}
		JSONNode users = info ["users"];
		_LeaderboardDate.Clear ();
		for (int i = 0; i < users.Count; i++) {
			LeaderData leader = new LeaderData ();
			leader._Name = users [i] ["user_name"];
			leader._Rank = users [i] ["rank"].AsInt;
			leader._Points = users [i] ["score"].AsInt;
			_LeaderboardDate.Add (leader);
		}
			
		// The cast takes the node's string value before " Points" is appended.
		txtMyRank.text = info ["myresult"] ["rank"];
		txtMyRankPoins.text = (string)info ["myresult"] ["score"] + " Points";

		// An empty list overrides whatever myresult held, showing 0 and 0 Points.
		if (_LeaderboardDate.Count == 0) {
			txtMyRank.text = "0";
			txtMyRankPoins.text = "0 Points";
		}

		for (int i = 0; i < _LeaderboardDate.Count; i++) {
			GameObject objCell = Instantiate (_prfbLeader) as GameObject;
			PrfbLeaderBoard cellData = objCell.GetComponent<PrfbLeaderBoard> ();
			// The shown index is the list position plus one, so the third entry reads "3.",
			// whatever the server's rank field says.
			cellData.txtIndex.text = ""+(i+1)+".";
			cellData.txtName.text = _LeaderboardDate [i]._Name;
			cellData.txtPoints.text = ""+_LeaderboardDate [i]._Points + " Pts";
			// Passing false keeps the prefab's local layout instead of its world position when it
			// is parented under _content.
			objCell.transform.SetParent (_content.transform, false);
		}
	}

	/// <summary>
	/// Follows the same steps as GetData_Date, but reads my_over_all_result and keeps the server's
	/// rank texts even when the list is empty.
	/// </summary>
	IEnumerator GetData_Alltime()
	{
		PrfbLeaderBoard[] cells = _content.GetComponentsInChildren<PrfbLeaderBoard> ();
		for (int i = 0; i < cells.Length; i++) {
			Destroy (cells [i].gameObject);
		}
		_panelLoading.SetActive (true);
		string url = _ServerUrl + "/UserScore/GetOverallResult?limit=20&user_email="+PlayerPrefs.GetString("Email")+"";


		WWW web = new WWW (url);
		yield return web;

		_panelLoading.SetActive (false);

		Debug.Log (web.text);

		JSONNode info = JSON.Parse (web.text);
		JSONNode users = info ["users"];
		_LeaderboardAllTime.Clear ();
		for (int i = 0; i < users.Count; i++) {
			LeaderData leader = new LeaderData ();
			leader._Name = users [i] ["user_name"];
			leader._Rank = users [i] ["rank"].AsInt;
			leader._Points = users [i] ["score"].AsInt;
			_LeaderboardAllTime.Add (leader);
		}

		txtMyRank.text = info ["my_over_all_result"] ["rank"];
		txtMyRankPoins.text = (string)info ["my_over_all_result"] ["score"] + " Points";

		for (int i = 0; i < _LeaderboardAllTime.Count; i++) {
			GameObject objCell = Instantiate (_prfbLeader) as GameObject;
			PrfbLeaderBoard cellData = objCell.GetComponent<PrfbLeaderBoard> ();
			cellData.txtIndex.text = ""+(i+1)+".";
			cellData.txtName.text = _LeaderboardAllTime [i]._Name;
			cellData.txtPoints.text = ""+_LeaderboardAllTime [i]._Points + " Pts";
			objCell.transform.SetParent (_content.transform, false);
		}
	}

	/// <summary>
	/// Posts one level's score together with the running overall score; only the reply is logged.
	/// </summary>
	public void SaveScore(int score,int allTimeScore,int level)
	{		
		StartCoroutine (SaveScoreWeb (score,allTimeScore,level));
	}

	IEnumerator SaveScoreWeb(int score,int allTimeScore,int level)
	{
		Debug.Log ("Email\t" + PlayerPrefs.GetString ("Email"));
		// With no stored email the score is not sent, and the Play Games address is stored for
		// later calls.
		if (string.IsNullOrEmpty (PlayerPrefs.GetString ("Email"))) {
			PlayerPrefs.SetString ("Email", PlayGamesPlatform.Instance.GetUserEmail());
			Debug.Log ("Email Null");
			yield break;
		}
		string url = _ServerUrl + "/UserScore/saveLevelScore?user_email=" + PlayerPrefs.GetString ("Email") + "&user_name=" + WWW.EscapeURL (PlayerPrefs.GetString ("Username")) + "&score=" + score + "&level=" + level + "&over_all_score=" + allTimeScore + "";

		WWW web = new WWW (url);
		yield return web;


		Debug.Log (web.text);
	}

	IEnumerator CheckWinner()
	{
		if (string.IsNullOrEmpty (PlayerPrefs.GetString ("Email"))) {
			yield break;
		}
		string url = _ServerUrl + "/UserScore/GetResult/1?user_email=" + PlayerPrefs.GetString ("Email") + "";


		WWW web = new WWW (url);
		yield return web;


		Debug.Log (web.text);

		JSONNode info = JSON.Parse (web.text);

		int status = info ["status"].AsInt;

		// On status 1, users is read as a single object rather than the array used by the
		// leaderboard replies. The winner panel opens only if its email equals the stored one.
		if (status == 1) {
			string uEmail = info ["users"] ["user_email"];
			string uName = info ["users"] ["user_name"];
			string uDate = info ["users"] ["game_date"];
			string uCode = info ["users"] ["wincode"];
			int uScore = info ["users"] ["score"].AsInt;
			if (PlayerPrefs.GetString ("Email").Equals (uEmail)) {
				// Tweens stay paused while the winner panel is up, and BtnBackWinner resumes them.
				iTween.Pause ();
				if (string.IsNullOrEmpty (uCode)) {
					uCode = "29VF5";
				}
				// The rich-text color tag highlights the contest day taken from game_date.
				txtWinner.text = "You have won the daily contest for <color=#EE3D3DFF>" + uDate + "</color>.\nwe'll be in touch with you shortly";
				_panelWinner.SetActive (true);
			}

		}
	}

	public void BtnBackWinner()
	{
		_panelWinner.SetActive (false);
		iTween.Resume ();
	}

	public void BtnBack()
	{
		// Closes the leaderboard and its overlays; the cells stay under _content until the next
		// fetch clears them.
		_panelLeaderboard.SetActive (false);
		_objHide.SetActive (false);
		objHideMenu.SetActive (false);
	}
}
