/*
 * Runs whole scenes from their first frame: the loader, the Home menu, the contest leaderboard,
 * the backend helper, sharing and ads. Tests that talk to the game server use Serve to start a
 * local HTTP server at the address in GAME_SERVER. Dispose stops that server, clears the
 * environment variables, signs out and unpauses iTween. Open resets the world, writes PlayerPrefs
 * pairs and loads a scene; Reload loads a scene again without a reset; Solve types the current
 * answer. Network answers arrive over engine time, so tests wait for them with W.RunUntil.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using W = TestWorld;

// Loader, Home, leaderboard, backend, sharing and ads through the host's scenes.
public class SceneTests : IDisposable
{
	/// <summary>
	/// Null until Serve starts one; replaced when a test restarts the server.
	/// </summary>
	GameServer server;

	public void Dispose()
	{
		server?.Stop();
		foreach (string v in new[] { "GAME_SERVER", "PLAYGAMES_ACCOUNT", "PLAYGAMES_NAME" }) Environment.SetEnvironmentVariable(v, null);
		PlayGamesPlatform.Instance?.SignOut();
		iTween.paused = false;
	}

	// GAME_SERVER at a free loopback port, with the stand-in listening there when `up`.
	void Serve(bool up = true)
	{
		// Port 0 lets the system pick a free port; the listener is closed again so the server, or
		// nothing at all, can take that port.
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port + "/";
		l.Stop();
		Environment.SetEnvironmentVariable("GAME_SERVER", url);
		if (up) (server = new GameServer()).Start(url);
	}

	static void T(string tap) => Commands.Execute(tap);
	static T1 Find<T1>(string name) where T1 : Component => GameObject.Find(name).GetComponent<T1>();

	// A fresh scene as the host starts it, these PlayerPrefs strings set before its first frame.
	static void Open(string scene, params string[] prefs)
	{
		W.Reset();
		// prefs holds key, value pairs, so its length must be even.
		for (int i = 0; i < prefs.Length; i += 2) PlayerPrefs.SetString(prefs[i], prefs[i + 1]);
		Scenes.RegisterAll();
		Reload(scene);
	}

	static void Reload(string scene)
	{
		EngineLoop.LoadScene(scene);
		EngineLoop.Step();
	}

	// Types the current level's answer on the keyboard.
	static void Solve()
	{
		CGameScreen g = CGameLogic.GetInstance()._GameScreen;
		// Works like Play.Type, but only objects named "Key ..." count.
		foreach (char c in g._LevelData._Levels[g._CurrentLevel - 1].Name.Replace(" ", "").ToUpper())
			T(EngineLoop.Objects.First(k => k.name.StartsWith("Key ") && k.activeInHierarchy && k.GetComponent<CKeyboardLetterGUI>()._Label.text == c + "").name + " OnKeypress");
	}

	[Theory]
	[InlineData(720, 1280, "GamePlay_0")]
	[InlineData(1080, 1920, "GamePlay_1")]
	public void LoaderSetsNormalModeAndLoadsTheSceneForTheHeightWhileTheBarFollows(int w, int h, string scene)
	{
		W.Reset();
		Screen.width = w;
		Screen.height = h;
		Scenes.RegisterAll();
		EngineLoop.LoadScene("Loader");
		// The bar is taken before the first step, while the Loader scene is still current.
		FUIProgressBar bar = UnityEngine.Object.FindObjectOfType<SceneLoader>()._Bar;
		var seen = new List<float>();
		// At most ten steps, stopping as soon as the scene changes.
		for (int i = 0; i < 10 && EngineLoop.CurrentScene == "Loader"; i++)
		{
			EngineLoop.Step();
			seen.Add(bar._Value);
		}
		Assert.Equal("Normal", PlayerPrefs.GetString("GameMode"));
		Assert.Equal(scene, EngineLoop.CurrentScene);
		// The bar advances a quarter per step, and the scene switches before it reaches 1. The
		// screen height picks the scene: 1280 gives GamePlay_0 and 1920 gives GamePlay_1.
		Assert.Equal(new[] { 0, .25f, .5f, .75f }, seen);
	}

	[Fact]
	public void HomeClassicStartsTheGame()
	{
		Open("Home");
		T("Home BtnGameMode Normal");
		EngineLoop.Run(0.1f);
		Assert.Equal("Normal", PlayerPrefs.GetString("GameMode"));
		Assert.Equal("GamePlay_0", EngineLoop.CurrentScene);
	}

	[Fact]
	public void HomeContestAsksForTheTermsSignsInKeepsTheAccountAndStartsTheGameThenSkipsSignIn()
	{
		Serve();
		Environment.SetEnvironmentVariable("PLAYGAMES_ACCOUNT", "ann@gmail.com");
		Environment.SetEnvironmentVariable("PLAYGAMES_NAME", "Ann");
		Open("Home");
		EngineLoop.RegisterScene("GamePlay_0", () => { }); // an empty game: its winner check would outlive the server
		T("Home BtnGameMode Contest");
		T("Home BtnSubmit"); // refused: the terms are not ticked
		// The terms panel is still there and Term is still 0.
		Assert.True(GameObject.Find("TermsPanel") != null && PlayerPrefs.GetInt("Term") == 0);
		T("Home OnToggle");
		T("Home BtnSubmit");
		EngineLoop.Run(0.1f);
		Assert.Equal("GamePlay_0", EngineLoop.CurrentScene);
		// Submit stores the game mode and the signed-in account's address and name, and sets
		// ContestPopUp.
		Assert.Equal(new[] { "Contest", "ann@gmail.com", "Ann" }, new[] { "GameMode", "Email", "Username" }.Select(k => PlayerPrefs.GetString(k)));
		Assert.Equal(1, PlayerPrefs.GetInt("ContestPopUp"));
		// A kept Gmail address starts the contest at once, signed out.
		Environment.SetEnvironmentVariable("PLAYGAMES_ACCOUNT", null);
		PlayGamesPlatform.Instance.SignOut();
		Reload("Home");
		T("Home BtnGameMode Contest");
		EngineLoop.Run(0.1f);
		Assert.Equal("GamePlay_0", EngineLoop.CurrentScene);
	}

	[Fact]
	public void HomeContestWithoutConnectionShowsTheErrorAndHideErrorSignsOutAndReloadsHome()
	{
		Serve(false);
		Environment.SetEnvironmentVariable("PLAYGAMES_ACCOUNT", "ann@gmail.com");
		Open("Home");
		// Signs in first, so HideError can be seen to sign out.
		Social.localUser.Authenticate(ok => { }); // signed in before
		T("Home BtnGameMode Contest");
		T("Home OnToggle");
		T("Home BtnSubmit");
		// With no server at GAME_SERVER the submit fails with this error.
		Assert.Equal("No Internet Connection", Find<UnityEngine.UI.Text>("ErrorText").text);
		GameObject home = GameObject.Find("Home");
		T("Home HideError");
		// HideError destroys this Home object and loads a new one without the error panel.
		Assert.True(home == null && GameObject.Find("Home") != null && GameObject.Find("ErrorPanel") == null);
		Assert.False(Social.localUser.authenticated);
	}

	/// <summary>
	/// One entry per row (index, name, points), followed by the player's own rank and points.
	/// </summary>
	static string Rows(LeaderboardHandler b) =>
		string.Join(", ", b._content.GetComponentsInChildren<PrfbLeaderBoard>().Select(r => r.txtIndex.text + r.txtName.text + " " + r.txtPoints.text)) + " / " + b.txtMyRank.text + " " + b.txtMyRankPoins.text;

	// Taps and waits for the answer: the loading panel off and the list in place.
	static string List(string tap)
	{
		T(tap);
		LeaderboardHandler b = LeaderboardHandler.Instance;
		Assert.True(W.RunUntil(() => !b._panelLoading.activeSelf));
		// One more step runs after the loading panel goes off, before the rows are read.
		EngineLoop.Step();
		return Rows(b);
	}

	[Fact]
	public void ContestScoresFillTheDatedDailyAndOverallListsAndYesterdaysWinnerIsHailed()
	{
		Serve();
		DateTime now = DateTime.Now;
		// The server's clock is a day behind, so the first score is dated yesterday.
		server._Now = () => now.AddDays(-1);
		// Contest mode with an account set, so solving posts a score.
		Open("GamePlay_0", "GameMode", "Contest", "Email", "bob@x.com", "Username", "Bob");
		Solve();
		// Asked again until the score has reached the server.
		Assert.True(W.RunUntil(() => List("Leaderboard SetDate " + now.AddDays(-1).ToString("yyyy-MM-dd")) == "1.Bob 3 Pts / 1 3 Points"));
		server._Now = () => now;
		Reload("GamePlay_0");
		LeaderboardHandler b = LeaderboardHandler.Instance;
		// With the clock back to today, the reloaded game finds yesterday's winner, shows the
		// winner panel and pauses iTween until the panel closes.
		Assert.True(W.RunUntil(() => b._panelWinner.activeSelf) && iTween.paused);
		Assert.Contains(now.AddDays(-1).ToString("yyyy-MM-dd"), b.txtWinner.text);
		T("Leaderboard BtnBackWinner");
		Assert.False(b._panelWinner.activeSelf || iTween.paused);
		Solve();
		T("GameScreen OnMenu");
		Assert.True(W.RunUntil(() => List("MenuScreen GetLeaderboard") == "1.Bob 3 Pts / 1 3 Points"));
		// The daily list holds only today's 3 points; the all-time list holds both solves, 6.
		Assert.Equal("1.Bob 6 Pts / 1 6 Points", List("Leaderboard GetLeaderboard AllTime"));
		// A load that fails takes its loading panel down and lets the next one run.
		server.Stop();
		List("Leaderboard GetLeaderboard Date");
		(server = new GameServer()).Start(Environment.GetEnvironmentVariable("GAME_SERVER"));
		// The new server uses the same URL; a date with no scores gives an empty list and rank 0.
		Assert.Equal(" / 0 0 Points", List("Leaderboard SetDate 2001-01-01"));
	}

	[Fact]
	public void BackendStoresAnEmailOnceRefusesSessionCallsWithoutARequestAndFailsOffline()
	{
		Serve();
		Open("GamePlay_0");
		CBackendHelper b = Find<CBackendHelper>("Backend");
		var got = new List<int>();
		// Call waits until the n-th answer code has arrived, so each call is checked in order.
		void Call(Action<CBackendHelper.OnRequestCompleted> call, int n = 1) { call(got.Add); Assert.True(W.RunUntil(() => got.Count == n)); }
		Call(done => b.StoreEmail("ann@x.com", done));
		Call(done => b.StoreEmail("ann@x.com", done), 2);
		Call(done => b.Get("storeEmail?email=bob@x.com", done), 3); // answered at once, nothing sent
		Call(done => b.StoreEmail("bob@x.com", done), 4);
		server.Stop();
		Call(done => b.StoreEmail("cy@x.com", done), 5);
		// The codes are 200 for a new address, 601 for the repeat, 401 for the bare session call,
		// 200 for another new address, and -1 once the server is down.
		Assert.Equal(new[] { 200, 601, 401, 200, -1 }, got);
	}

	[Fact]
	public void SharingSendsTheScreenshotAfterHalfASecondAndTheText()
	{
		Open("GamePlay_0");
		AndroidJavaObject before = AndroidJavaObject.LastStartedIntent, i;
		T("Sharing BtnTakeScreenShot");
		// The screenshot file is checked right after the tap, before any intent.
		string shot = Path.Combine(Application.persistentDataPath, "funwaystothink.png");
		Assert.True(File.Exists(shot));
		EngineLoop.Run(0.4f);
		// At 0.4 seconds no intent has started; by 0.5 seconds the send intent has.
		Assert.Same(before, AndroidJavaObject.LastStartedIntent);
		EngineLoop.Run(0.1f);
		i = AndroidJavaObject.LastStartedIntent;
		Assert.Equal(("android.intent.action.SEND", "image/*", "file://" + shot), (i.action, i.type, i.extras["android.intent.extra.STREAM"].ToString()));
		Assert.StartsWith("Woohoo!", (string)i.extras["android.intent.extra.TEXT"]);
		T("Sharing ShareAndroidText");
		i = AndroidJavaObject.LastStartedIntent;
		Assert.Equal(("text/*", "Text Sharing Android Demo"), (i.type, (string)i.extras["android.intent.extra.TEXT"]));
		// Without the file the image is left out.
		T("Sharing BtnTakeScreenShot");
		// The file is deleted during the half-second wait, so the intent goes out with no image
		// stream but keeps the image type.
		File.Delete(shot);
		EngineLoop.Run(0.5f);
		Assert.Equal("image/*", AndroidJavaObject.LastStartedIntent.type);
		Assert.False(AndroidJavaObject.LastStartedIntent.extras.ContainsKey("android.intent.extra.STREAM"));
	}

	[Fact]
	public void AdsPlayTheRewardedVideoLoadedOrNotShowTheInterstitialAndTheHomeBanner()
	{
		Open("GamePlay_0");
		RewardBasedVideoAd v = RewardBasedVideoAd.Instance;
		var seen = new List<string>();
		EventHandler<EventArgs> open = (s, e) => seen.Add("opening"), start = (s, e) => seen.Add("started"), close = (s, e) => seen.Add("closed");
		EventHandler<Reward> reward = (s, r) => seen.Add("rewarded");
		// The handlers record the order of the rewarded video's events, and they are removed again
		// in finally.
		v.OnAdOpening += open; v.OnAdStarted += start; v.OnAdRewarded += reward; v.OnAdClosed += close;
		var console = Console.Out;
		var o = new StringWriter();
		try
		{
			T("Ads ShowAds");
			T("Ads VideoAd"); // loads only
			// The first ShowAds plays the video through all four events, and VideoAd adds none.
			Assert.Equal(4, seen.Count);
			T("Ads ShowAds");
			Console.SetOut(o);
			T("Ads FullAd");
			T("Ads FullAd"); // a new interstitial was loaded when the first closed
		}
		finally
		{
			Console.SetOut(console);
			v.OnAdOpening -= open; v.OnAdStarted -= start; v.OnAdRewarded -= reward; v.OnAdClosed -= close;
		}
		Assert.Equal(new[] { "opening", "started", "rewarded", "closed", "opening", "started", "rewarded", "closed" }, seen);
		// The captured console shows two interstitials.
		Assert.Equal(2, o.ToString().Split("Ad: interstitial shown").Length - 1);
		Open("Home");
		T("Home AdsTest");
		// Home's AdsTest adds a centred 280 by 80 banner.
		Assert.Equal("ca-app-pub-0000000000000000/0000000000 280x80 Centered", Prime31.AdMobAndroid.Banners.Last());
	}
}
