/*
 * Plays the GamePlay_0 scene through named taps and checks the player's coins, progress and flags,
 * the labels, and which screens show. Each GameTests instance loads the scene fresh. Dispose
 * clears the environment variables, sign-ins, reported achievements, Facebook requests and last
 * mail that tests set. Play gathers the shared helpers: L, P and G look up the game logic on every
 * access, so they follow a scene that Restart has rebuilt, while Type, Slots and Keys drive and
 * read the keyboard and answer slots. Out captures console output, so taps that open links, mail
 * or dialogs, and refused taps, can be checked as text.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using W = TestWorld;
using static Play;

// The puzzle, hints, info, level grid, menu and exit in GamePlay_0 as the host builds and taps it.
public class GameTests : IDisposable
{
	public GameTests() => Fresh();
	public void Dispose() => Clean();

	[Fact]
	public void KeyboardWrongAnswerReturnsLettersRightOnePaysAndMovesOnKeptOverRestartLastEndsGame()
	{
		string a = Answer, keys = Keys;
		// A rotation of the answer is wrong: its letters go back to the keyboard, the slots clear
		// and nothing is paid.
		Type(a.Substring(1) + a[0]);
		Assert.Equal((new string('_', a.Length), keys, 1, 0, false), (Slots, Keys, P._Progress, P._Coins, G._GameEndText.activeSelf));
		Type(a);
		// The right answer pays 3 coins and 3 points, moves progress and the current level to 2,
		// and updates the coins label.
		Assert.Equal((2, 3, 3, 2, "3"), (P._Progress, P._Coins, P._Score, G._CurrentLevel, G._CoinsLabel.text));
		Assert.Equal(new string('_', Answer.Length), Slots);
		// Progress and coins are saved, so a restart keeps them.
		Restart();
		Assert.Equal((2, 3, 2, "3"), (P._Progress, P._Coins, G._CurrentLevel, G._CoinsLabel.text));
		Type(Answer);
		Assert.False(G._NotifyForm.gameObject.activeSelf);
		// Solving levels 2 and 3 pays 3 more each, 9 in all. After the last one the end text and
		// notify form show, the icon hides and the keyboard is empty.
		Type(Answer);
		Assert.Equal((4, 9, true), (P._Progress, P._Coins, P._FinishedLastLevel));
		Assert.True(G._GameEndText.activeSelf && G._NotifyForm.gameObject.activeSelf && !G._Icon.activeSelf && Keys == "");
		// The finished state survives the restart.
		Restart();
		Assert.True(G._GameEndText.activeSelf && !G._Icon.activeSelf);
	}

	[Fact]
	public void HintsChargeAreDisabledWhenUsedOrUnaffordableKeptOverRestartAchievementOnce()
	{
		// A Play Games account lets the hint report its achievement.
		Env("PLAYGAMES_ACCOUNT", "pat@mail.example");
		string a = Answer, exposed = string.Concat(a.Select((c, i) => i % 2 == 0 ? c : '_'));
		P._Coins = 60;
		Tap("GameScreen OnHints");
		Run();
		// Exposing costs 15 of the 60 coins, fills every even-indexed slot, closes the hints
		// screen and reports the first achievement.
		Tap("HintsScreen OnExpose");
		Run();
		Assert.Equal((45, "45", exposed, null), (P._Coins, G._CoinsLabel.text, Slots, L._CurrentScreen));
		Assert.Equal(new[] { GPIDs.achievement_achievement_1 }, Achieved);
		Achieved.Clear();
		Restart();
		Assert.Equal((45, exposed), (P._Coins, Slots));
		Tap("GameScreen OnHints");
		Run();
		// A hint already used on this level is refused, and it stays refused after a restart.
		Assert.True(Refused("HintsScreen OnExpose"));
		Tap("HintsScreen OnRemoveLetters");
		Run();
		string keys = Keys;
		// Removing letters costs another 15 and leaves on the keyboard only the letters of the
		// unexposed odd positions; both sides are sorted so that key order does not matter.
		Assert.Equal((30, string.Concat(a.Where((c, i) => i % 2 == 1).OrderBy(c => c))), (P._Coins, string.Concat(keys.OrderBy(c => c))));
		Tap("GameScreen OnHints");
		Run();
		Assert.True(Refused("HintsScreen OnRemoveLetters"));
		Restart();
		// Restart keeps the keyboard exactly as it was, order included.
		Assert.Equal((30, keys), (P._Coins, Keys));
		Tap("GameScreen OnHints");
		Run();
		Assert.True(Refused("HintsScreen OnRemoveLetters"));
		Tap("HintsScreen OnSolve");
		Run();
		// Solving costs 30 and the solve itself pays 3, so 30 − 30 + 3 = 3, and the level moves
		// on; the achievement is not reported again.
		Assert.Equal((3, 2, 2), (P._Coins, P._Progress, G._CurrentLevel));
		Assert.Empty(Achieved);
		// New level: used hints count again, the prices 15 and 30 decide.
		foreach (int coins in new[] { 3, 29 })
		{
			P._Coins = coins;
			Tap("GameScreen OnHints");
			Run();
			// At 3 coins no hint is affordable; at 29 exposing and removing are, but solving is
			// not.
			Assert.Equal(new[] { coins >= 15, coins >= 15, false }, L._HintsScreen._UseButtons.Select(b => b.GetComponent<Collider2D>().enabled));
			Menu();
		}
	}

	[Fact]
	public void InfoShowsTitleTextWikiAndITunesLinkWhenTheLevelHasOne()
	{
		Tap("GameScreen OnInfo");
		Run();
		CLevel[] lv = G._LevelData._Levels;
		// The info label wraps, so its newlines are turned back into spaces before the comparison.
		Assert.Equal((lv[0].Name, lv[0].WikiText), (L._InfoScreen._Title.text, L._InfoScreen._Info._TextMesh.text.Replace("\n", " ")));
		Assert.Contains("OpenURL http://en.wikipedia.org/wiki/" + lv[0].Wiki, Out(() => Tap("InfoScreen OnWikiButton")));
		// Level 1 has no iTunes link, so its button is not offered; level 2 has one.
		Assert.True(Refused("InfoScreen OnITunesButton"));
		Menu();
		Type(Answer);
		Tap("GameScreen OnInfo");
		Run();
		Assert.Equal(lv[1].Name, L._InfoScreen._Title.text);
		Assert.Contains("OpenURL " + lv[1].Itunes, Out(() => Tap("InfoScreen OnITunesButton")));
	}

	[Fact]
	public void GridLoadsOpenLevelsNotLockedOnesAndAReplayPaysWithoutMovingProgress()
	{
		Type(Answer);
		string keys = Keys;
		Tap("GameScreen OnThumbs");
		Run();
		// After one solve, levels 1 and 2 are open and 3 is locked, with no thumb 004 listed.
		Assert.True(GameObject.Find("Thumb 001") && GameObject.Find("Thumb 002") && GameObject.Find("Locked 003") && !GameObject.Find("Locked 004"));
		CThumbItemGUI[] t = L._ThumbsScreen._Grid.GetComponentsInChildren<CThumbItemGUI>();
		// The first thumb shows its icon without focus, and the second shows its focus without the
		// icon.
		Assert.Equal(new[] { true, false, false, true }, t.Take(2).SelectMany(i => new[] { i._Icon.activeSelf, i._Focus.activeSelf }));
		// A locked thumb does nothing: the grid stays open and the level stays 2.
		Tap("Locked 003 OnThumbPress");
		Assert.Equal((2, L._ThumbsScreen), (G._CurrentLevel, L._CurrentScreen));
		Tap("Thumb 001 OnThumbPress");
		Run();
		Assert.Equal((1, null), (G._CurrentLevel, L._CurrentScreen));
		Type(Answer);
		// Replaying level 1 pays 3 again, but progress stays 2 and the game returns to level 2
		// with the same keyboard.
		Assert.Equal((2, 6, 2, keys), (P._Progress, P._Coins, G._CurrentLevel, Keys));
	}

	[Fact]
	public void MenuOpensClosesBadgeWhilePacksAreLeftSharesAndShowsAchievements()
	{
		Menu();
		// The menu slides the game screen down by _GameScreenTransition and shows the New Puzzles
		// badge.
		Assert.Equal((L._MenuScreen, -L._GameScreenTransition, true), (L._CurrentScreen, G.transform.localPosition.y, L._MenuScreen._NewPuzzles.gameObject.activeSelf));
		// While signed out, the achievements button prints no list.
		Assert.DoesNotContain("PlayGames: achievements", Out(() => Tap("MenuScreen OnAchievements")));
		Env("PLAYGAMES_ACCOUNT", "pat@mail.example");
		Tap("MenuScreen OnShareApp");
		Assert.StartsWith("Mail to : Iconic Logo Quiz | Can you guess", EtceteraAndroid.LastMail);
		// After signing in and sharing, the printed list includes the second achievement.
		Assert.Contains("PlayGames: achievements [" + GPIDs.achievement_achievement_2 + "]", Out(() => Tap("MenuScreen OnAchievements")));
		Tap("MenuScreen OnBack");
		Run();
		Assert.Equal((null, 0f, false), (L._CurrentScreen, G.transform.localPosition.y, L._MenuScreen.gameObject.activeSelf));
		// With both update packs unlocked the badge is gone.
		Restart(p => p._UpdatePacksUnlocked = 2);
		Menu();
		Assert.False(L._MenuScreen._NewPuzzles.gameObject.activeSelf);
	}

	[Fact]
	public void ExitShowsTheExitScreenThenQuits()
	{
		Menu();
		Tap("MenuScreen OnExit");
		// The exit screen replaces the menu within one second, and the quit comes only after about
		// two.
		Run(1);
		Assert.True(L._ExitScreen.gameObject.activeSelf && !L._MenuScreen.gameObject.activeSelf);
		Assert.False(EngineLoop.QuitRequested);
		Run(1.1f);
		Assert.True(EngineLoop.QuitRequested);
	}
}

// Game-scene helpers of GameTests and ScreensTests.
static class Play
{
	/// <summary>
	/// Cleans before loading, so the scene starts with empty environment variables and signed-out
	/// services.
	/// </summary>
	public static void Fresh() { Clean(); W.Load("GamePlay_0"); }

	public static void Clean()
	{
		foreach (string v in new[] { "PLAYGAMES_ACCOUNT", "FACEBOOK_USER", "FACEBOOK_FRIENDS" }) Env(v, null);
		PlayGamesPlatform.Activate().SignOut();
		PlayGamesPlatform.Instance.ReportedAchievements.Clear();
		FB.User = null;
		FB.Requests.Clear();
		EtceteraAndroid.LastMail = null;
	}

	public static CGameLogic L => CGameLogic.GetInstance();
	public static CPlayer P => L._Player;
	public static CGameScreen G => L._GameScreen;
	public static void Tap(string tap) => Commands.Execute(tap);
	public static void Run(float s = 0.4f) => EngineLoop.Run(s);
	public static void Menu() { Tap("GameScreen OnMenu"); Run(); }
	public static void Env(string name, string value) => Environment.SetEnvironmentVariable(name, value);
	public static System.Collections.Generic.List<string> Achieved => PlayGamesPlatform.Instance.ReportedAchievements;

	// A restart on the saved data (the player as `set` leaves it, saved), the scene built again.
	public static void Restart(Action<CPlayer> set = null)
	{
		// The player is saved before the reload so the rebuilt scene reads the changes; the step
		// lets the new scene run its first frame.
		if (set != null) { set(P); L.SavePlayer(); }
		EngineLoop.LoadScene("GamePlay_0");
		EngineLoop.Step();
	}
	/// <summary>
	/// Progress 4 with the last level finished: every base level done, which is where the unlock
	/// tests start.
	/// </summary>
	public static void Finished(CPlayer p) { p._Progress = 4; p._FinishedLastLevel = true; }

	/// <summary>
	/// _CurrentLevel counts from 1; the answer is the level name without spaces and in upper case,
	/// as the keys show it.
	/// </summary>
	public static string Answer => G._LevelData._Levels[G._CurrentLevel - 1].Name.Replace(" ", "").ToUpper();
	public static void Type(string word)
	{
		// Each letter taps, by object name, the first active key whose label is that letter.
		foreach (char c in word)
			Tap(EngineLoop.Objects.First(g => g.activeInHierarchy && g.GetComponent<CKeyboardLetterGUI>()?._Label.text == c + "").name + " OnKeypress");
	}
	/// <summary>
	/// Empty slots read as underscores, so a blank answer of n letters reads as n underscores.
	/// </summary>
	public static string Slots => string.Concat(G._Slots.GetComponentsInChildren<TextMesh>().Select(t => t.text == "" ? "_" : t.text));
	public static string Keys => string.Concat(G._Keyboard.GetComponentsInChildren<CKeyboardLetterGUI>().Select(k => k._Label.text));

	// What the game and the stand-ins print meanwhile (OpenURL, dialogs, refused taps).
	public static string Out(Action a)
	{
		TextWriter was = Console.Out;
		var w = new StringWriter();
		Console.SetOut(w);
		// Console output is restored even if the action throws.
		try { a(); } finally { Console.SetOut(was); }
		return w.ToString();
	}
	/// <summary>
	/// A tap counts as refused when the command runner reports its target as off screen or not
	/// active.
	/// </summary>
	public static bool Refused(string tap) { string o = Out(() => Tap(tap)); return o.Contains("not on screen") || o.StartsWith("No active object"); }
}
