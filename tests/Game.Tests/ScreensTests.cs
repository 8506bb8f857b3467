/*
 * Drives the shop, friends, settings, unlock and notify forms of GamePlay_0 through Play's
 * helpers, then checks the player's saved fields and which views show. Each test opens its screen
 * from the menu, so the menu slide comes first, and many tests end with Restart to show that the
 * change was saved. A purchase through IAP goes through only after AllowNextPurchaseForTest.
 * Alerts are answered by tapping EtceteraAndroidManager with the button's label. Facebook login
 * and friends come from FACEBOOK_USER and FACEBOOK_FRIENDS.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// The shop, friends, settings, unlock and notify forms in GamePlay_0 as the host taps them.
public class ScreensTests : IDisposable
{
	public ScreensTests() => Fresh();
	public void Dispose() => Clean();

	/// <summary>
	/// Looked up through G each time, so it follows a rebuilt scene.
	/// </summary>
	static CUnlockForm U => G._UnlockForm;
	static void Shop() { Menu(); Tap("MenuScreen OnShop"); Run(); }
	static void Open(string item) { Menu(); Tap("MenuScreen " + item); Run(); }
	/// <summary>
	/// The (paid grid, free grid) pair tells which shop tab shows.
	/// </summary>
	static (bool, bool) Tabs => (L._ShopScreen._PaidItemsGrid.gameObject.activeSelf, L._ShopScreen._FreeItemsGrid.gameObject.activeSelf);

	[Fact]
	public void PaidShopInNormalModeListsProductsPaysOnlyPaidPurchasesEarnCoinsOpensTheFreeTab()
	{
		PlayerPrefs.SetString("GameMode", "Normal");
		Shop();
		var items = L._ShopScreen._PaidShopItems;
		Assert.Equal((true, false), Tabs);
		// In Normal mode the paid tab is current, so tapping it again is refused.
		Assert.True(Refused("CoinsTab OnClick"));
		Assert.Equal("100 250 750 2000 5000", string.Join(" ", items.Select(i => i._Label.text)));
		Assert.Equal("$0.99 $1.99 $4.99 $9.99 $19.99", string.Join(" ", items.Select(i => i._Price.text)));
		// The first item hides its info line; the other four show it.
		Assert.Equal(new[] { false, true, true, true, true }, items.Select(i => i._Info.gameObject.activeSelf));
		Tap("Item 001 OnGetPress");
		// Without AllowNextPurchaseForTest the purchase does not go through and nothing is paid.
		Assert.Equal((0, false), (P._Coins, P._AdFree));
		IAP.AllowNextPurchaseForTest();
		Tap("Item 000 OnGetPress");
		Assert.Equal((100, false), (P._Coins, P._AdFree));
		IAP.AllowNextPurchaseForTest();
		Tap("Item 002 OnGetPress");
		// Item 002 adds 750 coins, 100 + 750 = 850, and also sets _AdFree, which item 000 did not.
		Assert.Equal((850, true, "850"), (P._Coins, P._AdFree, G._CoinsLabel.text));
		Tap("FreeTab OnClick");
		Assert.Equal((false, true), Tabs);
		Tap("CoinsTab OnClick");
		Assert.Equal((true, false), Tabs);
		Restart();
		Assert.Equal((850, true), (P._Coins, P._AdFree));
		Tap("GameScreen OnHints");
		Run();
		Tap("HintsScreen OnEarnCoins");
		Run();
		// Earn Coins on the hints screen opens the shop on the free tab.
		Assert.Equal((L._ShopScreen, (false, true)), (L._CurrentScreen, Tabs));
	}

	[Fact]
	public void FreeShopOutsideNormalModeOnlyGivesEachRewardOnce()
	{
		Shop();
		// Outside Normal mode only the free tab shows, and the paid tab cannot be opened.
		Assert.Equal((false, true), Tabs);
		Assert.True(Refused("CoinsTab OnClick"));
		// The watched video pays 3 coins, and the tweet pays 20 more.
		Assert.Contains("Ad: video shown", Out(() => GameObject.Find("ShopScreen").SendMessage("OnWatchVideo")));
		Assert.Equal(3, P._Coins);
		Assert.Contains("OpenURL http://twitter.com/intent/tweet?text=", Out(() => Tap("ShopScreen OnTweetApp")));
		Assert.Equal(23, P._Coins);
		Tap("ShopScreen OnTwitterFollow");
		Tap("ShopScreen OnTwitterFollow");
		Tap("ShopScreen OnLikeUs");
		Run(1.1f);
		// Follow tapped twice and like tapped once add 60 between them, taking the coins from 23
		// to 83 within the 1.1 seconds.
		Assert.Equal(83, P._Coins);
		Tap("ShopScreen OnRateApp");
		Tap("EtceteraAndroidManager askForReviewWillOpenMarket");
		// Rating pays nothing here, but it is marked done once the market opens.
		Assert.Equal((83, true, true, true, true), (P._Coins, P._TweetAppDone, P._FollowDone, P._LikeDone, P._RateDone));
		Restart();
		Shop();
		// After a restart every reward already taken is refused.
		foreach (string h in new[] { "OnTweetApp", "OnTwitterFollow", "OnLikeUs", "OnRateApp" })
			Assert.True(Refused("ShopScreen " + h));
	}

	[Fact]
	public void FriendsNeedALoginThenListSelectAndInviteTheChosen()
	{
		Open("OnFriends");
		// With no Facebook user the login fails and the menu stays.
		Assert.Equal((L._MenuScreen, false), (L._CurrentScreen, P._FacebookActive));
		Env("FACEBOOK_USER", "me");
		Env("FACEBOOK_FRIENDS", "1:Ann,2:Bob,3:Cy");
		Tap("MenuScreen OnFriends");
		Run();
		Assert.Equal((L._FriendsScreen, true), (L._CurrentScreen, P._FacebookActive));
		Assert.Equal("Ann Bob Cy", string.Join(" ", L._FriendsScreen._Grid.GetComponentsInChildren<CFriendItemGUI>().Select(f => f._Name.text)));
		Assert.True(Refused("FriendsScreen OnInvite"));
		Tap("Friend 000 OnClick");
		Tap("Friend 000 OnClick");
		// A second tap deselects the friend, so the invite is refused again.
		Assert.True(Refused("FriendsScreen OnInvite"));
		Tap("Friend 002 OnClick");
		Tap("FriendsScreen OnInvite");
		// Only the chosen third friend, id 3, is invited.
		Assert.Equal(new[] { "3" }, FB.Requests.Single().To);
		Tap("FriendsScreen OnBack");
		Run();
		Assert.Equal(L._MenuScreen, L._CurrentScreen);
	}

	[Fact]
	public void SettingsSwitchSoundNotificationsAndFacebookWhichNeedsALogin()
	{
		Open("OnSettings");
		Tap("SoundsSlide OnClick");
		Run();
		// Sound off mutes audio and stops the music; on again resumes the menu track.
		Assert.Equal((false, true, null), (P._MusicEnabled, AudioController.SoundMuted, AudioController.PlayingMusic));
		Tap("SoundsSlide OnClick");
		Run();
		Assert.Equal((true, false, "Menu track"), (P._MusicEnabled, AudioController.SoundMuted, AudioController.PlayingMusic));
		Tap("NotificationsSlide OnClick");
		Run();
		Assert.True(P._NotificationsDisabled);
		Tap("FacebookSlide OnClick");
		Run(0.6f);
		// Without a Facebook user the slide is back off within 0.6 seconds and the flag stays
		// false.
		Assert.False(P._FacebookActive || L._SettingsScreen._FacebookSlide._OnBackground.gameObject.activeSelf);
		Env("FACEBOOK_USER", "me");
		Tap("FacebookSlide OnClick");
		Run();
		Assert.True(P._FacebookActive);
		Tap("FacebookSlide OnClick");
		Run();
		Assert.False(P._FacebookActive);
		Tap("SoundsSlide OnClick");
		Run();
		// The direct unmute is not saved, so after the restart the saved sound setting mutes
		// again.
		AudioController.MuteSound(false);
		Restart(p => { });
		Assert.True(AudioController.SoundMuted);
	}

	[Fact]
	public void SettingsResetProgressOnlyWhenConfirmedMailsAndLinks()
	{
		Restart(Finished);
		Open("OnSettings");
		Tap("SettingsScreen OnResetProgress");
		// Cancel leaves progress at 4; only the "Reset now!" button resets.
		Tap("EtceteraAndroidManager alertButtonClicked Cancel");
		Assert.Equal(4, P._Progress);
		Tap("SettingsScreen OnResetProgress");
		Tap("EtceteraAndroidManager alertButtonClicked Reset now!");
		// The reset goes back to level 1 with the icon shown again, and confirms with a single Ok
		// alert.
		Assert.Equal((1, false, 1, false, true), (P._Progress, P._FinishedLastLevel, G._CurrentLevel, G._GameEndText.activeSelf, G._Icon.activeSelf));
		Assert.Equal(new[] { "Ok" }, EtceteraAndroid.ShownButtons);
		Tap("SettingsScreen OnEmailSupport");
		Assert.StartsWith("Mail to support@puzzles.example: Support request", EtceteraAndroid.LastMail);
		Tap("SettingsScreen OnEmailSuggest");
		Assert.StartsWith("Mail to support@puzzles.example: Suggestion", EtceteraAndroid.LastMail);
		Assert.Contains("OpenURL http://www.puzzle-app.example", Out(() => Tap("SettingsScreen OnIconicLink")));
		string o = Out(() => { Tap("SettingsScreen OnLikeUs"); Run(1.1f); });
		Assert.Contains("OpenURL fb://page/", o);
		Assert.Contains("OpenURL https://www.facebook.com/", o);
	}

	[Fact]
	public void UnlockFormCountsPuzzlesLeftBeforeTheBaseLevelsAreDoneAndAsksForMailOnlyWhenAllAre()
	{
		Open("OnNewPuzzles");
		Assert.True(U._UnavailableView.activeSelf && !U._AvailableView.activeSelf);
		// At progress 1 with three base levels, 3 puzzles are left and no mail is sent.
		Assert.Equal("You have 3 puzzles left.", U._PuzzlesLeft._TextMesh.text.Replace("\n", " "));
		Assert.Null(EtceteraAndroid.LastMail);
		Tap("UnlockForm OnBack");
		Assert.False(U.gameObject.activeSelf);
		// All levels of all packs done: the menu no longer offers New Puzzles, the form still counts.
		Restart(p => { p._Progress = 7; p._FinishedLastLevel = true; p._UpdatePacksUnlocked = 2; });
		G.ShowUnlockForm();
		// Showing the form with nothing left sends the "Finished all" mail at once, and Back still
		// works.
		Assert.Equal("You have 0 puzzles left.", U._PuzzlesLeft._TextMesh.text.Replace("\n", " "));
		Assert.StartsWith("Mail to support@puzzles.example: Finished all", EtceteraAndroid.LastMail);
		Assert.False(Refused("UnlockForm OnBack"));
	}

	[Fact]
	public void UnlockForCoinsSendsToTheStoreWhenShortThenUnlocksAndPlaysNow()
	{
		Env("PLAYGAMES_ACCOUNT", "pat@mail.example");
		Restart(Finished);
		Open("OnNewPuzzles");
		// After the base pack, one update pack is offered.
		Assert.Equal((true, "1"), (U._AvailableView.activeSelf, U._NewCount.text));
		Tap("UnlockForm OnUnlockForCoins");
		// With 0 coins the store button opens the shop and nothing unlocks.
		Tap("EtceteraAndroidManager alertButtonClicked Go to store");
		Run();
		Assert.Equal((L._ShopScreen, 0, 0), (L._CurrentScreen, P._Coins, P._UpdatePacksUnlocked));
		P._Coins = 85;
		Tap("UnlockForm OnUnlockForCoins");
		// The unlock costs 80 of the 85 coins, unlocks one pack, clears the finished flag and
		// reports the third achievement.
		Assert.Equal((5, 1, false, true), (P._Coins, P._UpdatePacksUnlocked, P._FinishedLastLevel, U._DoneView.activeSelf));
		Assert.Contains(GPIDs.achievement_achievement_3, Achieved);
		Tap("UnlockForm OnPlayNow");
		// Play Now closes the form on level 4, the first level of the new pack.
		Assert.Equal((false, 4, true), (U.gameObject.activeSelf, G._CurrentLevel, G._Icon.activeSelf));
		Menu(); // closes the shop that the store dialog opened
		Open("OnNewPuzzles");
		// With that pack unlocked, nothing more is available.
		Assert.True(U._UnavailableView.activeSelf && !Refused("UnlockForm OnBack"));
	}

	[Fact]
	public void UnlockByInvitesLogsInThenASentInviteUnlocks()
	{
		Env("FACEBOOK_USER", "me");
		Env("FACEBOOK_FRIENDS", "1:Ann,2:Bob");
		Restart(Finished);
		Open("OnNewPuzzles");
		Tap("UnlockForm OnUnlockForInvites");
		Run();
		// After login, the friends are listed on the unlock friends screen.
		Assert.Equal(L._FriendsUnlockScreen, L._CurrentScreen);
		Tap("Friend 001 OnClick");
		Tap("FriendsUnlockScreen OnInvite");
		Run();
		Assert.Equal(new[] { "2" }, FB.Requests.Single().To);
		// One sent invite unlocks the pack and closes the screen.
		Assert.Equal((1, true, null), (P._UpdatePacksUnlocked, U._DoneView.activeSelf, L._CurrentScreen));
	}

	[Fact]
	public void NotifyFormAfterTheLastLevelOpensTheMailAndDismisses()
	{
		// Progress 3 makes the next answer the last level.
		Restart(p => p._Progress = 3);
		Type(Answer);
		Tap("NotifyForm OnNotify");
		Assert.StartsWith("Mail to support@puzzles.example: Notify me of new puzzles", EtceteraAndroid.LastMail);
		Tap("NotifyForm OnDismiss");
		Assert.False(G._NotifyForm.gameObject.activeSelf);
		Tap("GameScreen OnThumbs");
		Run();
		Tap("Thumb 003 OnThumbPress");
		Run();
		Type(Answer);
		// Replaying the last level from the grid shows the notify form again.
		Assert.False(Refused("NotifyForm OnDismiss"));
	}
}
