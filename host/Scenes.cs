// The scene builders: each creates the objects of a scene and sets their public fields as the scene file would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code: a builder creates the objects, wires their public fields
/// and the handlers of their buttons, and Loader and GamePlay end with FillAll, which gives every
/// field still null a placeholder child. Commands finds objects by name, so renaming one here
/// changes the taps that reach it.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The atlas made by the latest MakeAtlas; Fill hands it to sprites that have none, so Loader
	/// and GamePlay call MakeAtlas before their FillAll.
	/// </summary>
	static FUIAtlas atlas;

	// GAME_SERVER, without a trailing slash (the code adds "/UserScore/...").
	public static string Server => (Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:5080").TrimEnd('/');

	/// <summary>
	/// Program.Main calls this before loading its first scene; EngineLoop then runs the builder for
	/// a name, and both GamePlay names map to the same builder.
	/// </summary>
	public static void RegisterAll()
	{
		EngineLoop.RegisterScene("Loader", Loader);
		EngineLoop.RegisterScene("Home", Home);
		EngineLoop.RegisterScene("GamePlay_0", GamePlay);
		EngineLoop.RegisterScene("GamePlay_1", GamePlay);
	}

	public static void Loader()
	{
		MakeAtlas();
		var loader = Add<SceneLoader>(null, "Loader");
		loader._Bar = Add<FUIProgressBar>(loader.gameObject, "Bar", true, -250, 0);
		loader._Bar._Range = 500;
		loader._Bar._Border = 20;
		// A chained assignment: the bar's _Sprite and the loader's _ProgressSprite refer to one
		// FUISolidSprite.
		loader._Bar._Sprite = loader._ProgressSprite = Add<FUISolidSprite>(loader._Bar.gameObject, "Progress");
		loader._ProgressSprite._Anchor = EAnchor.LEFT;
		// FillAll leaves the fields set above as they are and gives placeholder children only to
		// those still null, including fields of the components it adds.
		FillAll();
	}

	/// <summary>
	/// Home uses Unity UI only and calls neither MakeAtlas nor FillAll, so no field of HomeScreen
	/// besides those set here gets an object.
	/// </summary>
	public static void Home()
	{
		var home = Add<HomeScreen>(null, "Home");
		GameObject h = home.gameObject;
		// Panels start inactive, so nothing under them is on screen; Commands.Tap refuses a
		// registered control whose object is not active in the hierarchy.
		home._panelError = Child(h, "ErrorPanel", false);
		home.txtError = Add<Text>(home._panelError, "ErrorText");
		home.panelTC = Child(h, "TermsPanel", false);
		home.toggel = Add<Toggle>(home.panelTC, "TermsToggle");
		home.btnSubmit = Add<UnityEngine.UI.Button>(home.panelTC, "Submit");
		// While this stays false, Commands.Tap refuses `Home BtnSubmit` as not interactable.
		home.btnSubmit.interactable = false;
		home._panleLoading = Child(h, "Loading", false);
		home._panelNoContest = Child(h, "NoContestPanel", false);
		home._panelLoading2 = Child(h, "LoadingGame", false);
		home.imgProgress = Add<Image>(home._panelLoading2, "Progress");
		// Commands.Show prints the fill as a percentage while it is below 1.
		home.imgProgress.fillAmount = 0;
		home._panelContestPopUp = Child(h, "ContestPopUp", false);
		home._ConnectionUrl = Server;
		// Keys are the tap text: `Home OnToggle` flips the toggle and then sends OnToggle to the
		// Home object.
		Commands.Controls["Home OnToggle"] = home.toggel;
		Commands.Controls["Home BtnSubmit"] = home.btnSubmit;
	}

	// GamePlay_0 and GamePlay_1 (the taller screens) hold the same objects.
	public static void GamePlay()
	{
		// Replaces the static atlas, so sprites filled below do not keep the one from an earlier
		// build.
		MakeAtlas();
		// Built inactive and tagged so that Camera.main finds it (CGameLogic.OnResize reads its
		// orthographicSize); its components wait until it is switched on at the end.
		var cam = Child(null, "Main Camera", false);
		cam.tag = "MainCamera";
		cam.transform.localPosition = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();
		var fuiCamera = cam.AddComponent<FUICamera>();
		Add<FUIRoot>(null, "FUIRoot");

		var logic = Add<CGameLogic>(null, "GameLogic");
		logic._InApps = Add<CInApps>(null, "InApps");
		logic._Etcetera = Add<CEtcetera>(null, "Etcetera");
		logic._Facebook = Add<CFacebook>(null, "Facebook");
		logic._PlayGameService = Add<CPlayGameService>(null, "PlayGameService");
		var animator = logic._FoldAnimator = Add<CGameAnimator>(null, "Animator");
		// Every fold and effect lasts 0.3 s; `wait 0.3` steps ceil(0.3 × 60 − 0.001) = 18 frames,
		// the same span at 60 frames a second.
		animator._FoldTime = animator._RotateCoinTime = animator._WiggleTime = animator._AttractTime = animator._PopTime = animator._PopCoinTime = animator._PopProgressLevelTime = animator._BlinkTime = 0.3f;
		animator._WiggleAmplitude = animator._AttractAmplitude = 10;
		// CGameLogic.Start hands this scheme to each screen and to the unlock form.
		logic._ColorScheme = new CColorScheme { _Primary = new Color(0.16f, 0.5f, 0.73f), _PressDown = new Color(0.1f, 0.3f, 0.5f) };

		// The game screen; its top bar stays in the visible strip when the menu area opens.
		var game = logic._GameScreen = Add<CGameScreen>(null, "GameScreen");
		GameObject g = game.gameObject;
		var top = Add<FUIAnchor>(g, "TopBar");
		top._Position = new Vector2(0.5f, 1);
		// These call handlers on the GameScreen object, so the tap is `GameScreen OnMenu`; Tap
		// refuses it unless at least one button bound to that handler (this one, or the Close of
		// shop or settings) is active with its collider enabled.
		Button(top.gameObject, "MenuButton", g, "OnMenu", -260, -50);
		Button(top.gameObject, "ThumbsButton", g, "OnThumbs", -130, -50);
		Button(top.gameObject, "HintsButton", g, "OnHints", 130, -50);
		Button(top.gameObject, "InfoButton", g, "OnInfo", 260, -50);
		game._CoinsLabel = Label(top.gameObject, "Coins", "", 0, -50);
		game._Icon = Child(g, "Icon", true, 0, 200);
		game._Slots = Grid(g, "Slots", 20, 50, 0, -280, 0);
		// Templates are inactive objects that the game screen copies; the slot's text sits on its
		// own TextMesh.
		game._SlotPrefab = Prefab("Slot");
		game._SlotPrefab.AddComponent<TextMesh>();
		game._Keyboard = Grid(g, "Keyboard", 6, 100, 100, -250, -150);
		var key = game._KeyPrefab = Prefab("Key");
		// A null name puts the button on the key object itself, bound to OnKeypress on that same
		// object, so each copy handles its own press.
		Button(key, null, key, "OnKeypress", 0, 0, 90, 90);
		key.AddComponent<CKeyboardLetterGUI>()._Label = Label(key, "Label");
		game._GameEndText = Label(g, "GameEnd", "You have solved every puzzle!").gameObject;

		// The forms start hidden under the game screen; their buttons call handlers on the form
		// object itself.
		var unlock = game._UnlockForm = Add<CUnlockForm>(g, "UnlockForm", false);
		GameObject u = unlock.gameObject;
		unlock._UnavailableView = Child(u, "Unavailable");
		unlock._PuzzlesLeft = Wrapped(unlock._UnavailableView, "PuzzlesLeft");
		unlock._AvailableView = Child(u, "Available");
		unlock._NewCount = Label(unlock._AvailableView, "NewCount");
		unlock._Buttons = Child(unlock._AvailableView, "Buttons");
		Button(unlock._Buttons, "ForCoins", u, "OnUnlockForCoins", -150, 0);
		Button(unlock._Buttons, "ForInvites", u, "OnUnlockForInvites", 150, 0);
		unlock._DoneView = Child(u, "Done");
		unlock._BackButton = Button(u, "Back", u, "OnBack", -260, 300);
		unlock._PlayNowButton = Button(u, "PlayNow", u, "OnPlayNow", 0, -100);

		var notify = game._NotifyForm = Add<CNotifyForm>(g, "NotifyForm", false);
		GameObject n = notify.gameObject;
		notify._InfoLabel = Label(n, "Info", "Get notified when new puzzles are out.");
		notify._ConfirmationLabel = Label(n, "Confirmation", "Thanks, we will let you know.");
		notify._ErrorLabel = Label(n, "Error", "That did not work, please try again.");
		notify._WrongEmailLabel = Label(n, "WrongEmail", "Please enter a valid e-mail address.");
		notify._TextBox = Add<FUITextbox>(n, "EmailBox", true, 0, 100);
		notify._TextBox.GetComponent<BoxCollider2D>().size = new Vector2(500, 60);
		notify._TextBox._Label = Label(notify._TextBox.gameObject, "Text");
		// Focusing the e-mail box calls OnTextFocus on the NotifyForm object.
		notify._TextBox._OnFocus = On(n, "OnTextFocus");
		notify._NotifyButton = Button(n, "Notify", n, "OnNotify", 0, 0);
		notify._SeeAllButton = Button(n, "SeeAll", n, "OnDone", 0, -100);
		notify._DismissButton = Button(n, "Dismiss", n, "OnDismiss", 0, -200);

		// The menu area: one screen at a time, shown by the folds.
		var menu = logic._MenuScreen = Screen<CMenuScreen>("MenuScreen");
		GameObject m = menu.gameObject;
		menu._MenuGrid = Grid(m, "Items", 1, 0, 90, 0, 400);
		// Each button is named by its handler with "On" removed (OnShop → Shop, GetLeaderboard
		// unchanged) and calls that handler on MenuScreen, so the tap is `MenuScreen OnShop`.
		menu.menuItems = new[] { "OnShop", "OnFriends", "OnAchievements", "OnShareApp", "OnSettings", "GetLeaderboard", "OnExit" }
			.Select(h => Button(menu._MenuGrid.gameObject, h.Replace("On", ""), m, h, 0, 0, 400)).ToArray();
		// Index 2 of the handler list is OnAchievements.
		menu._AchievementsItem = menu.menuItems[2].gameObject;
		// Kept out of menuItems, yet placed with them, since Layout runs after it is added.
		menu._MoreAppsItem = Button(menu._MenuGrid.gameObject, "MoreApps", m, "OnMoreApps", 0, 0, 400).gameObject;
		menu._MenuGrid.Layout();
		menu._NewPuzzles = Button(m, "NewPuzzles", m, "OnNewPuzzles", 200, 400);
		menu._MenuLargeCollider = Button(m, "Close", m, "OnBack", 0, 0, 640, 200);

		var shop = logic._ShopScreen = Screen<CShopScreen>("ShopScreen");
		GameObject s = shop.gameObject;
		shop._BackButton = Button(s, "Back", s, "OnBack", -260, 450);
		shop._InfoLabel = Label(s, "Info", "Coins buy hints and new puzzles.").gameObject;
		// This Close calls OnMenu on the game screen, not on the shop; the settings screen's Close
		// does the same.
		shop._MenuLargeCollider = Button(s, "Close", g, "OnMenu", 0, 0, 640, 200);
		shop.coinsCheckbox = Checkbox(s, "CoinsTab", s, "OnCoinsButton", -150, 380);
		shop.coinsCheckboxLabel = Label(shop.coinsCheckbox.gameObject, "Label", "Coins");
		shop.freeCheckbox = Checkbox(s, "FreeTab", s, "OnFreeButton", 150, 380);
		shop.freeCheckboxLabel = Label(shop.freeCheckbox.gameObject, "Label", "Free coins");
		// Both item grids sit at the same position.
		shop._PaidItemsGrid = Grid(s, "PaidItems", 1, 0, 110, 0, 280);
		shop._FreeItemsGrid = Grid(s, "FreeItems", 1, 0, 110, 0, 280);
		// Follow is the 5th free item.
		shop._FreeShopItems = new[] { "WatchVideo OnWatchVideo", "TweetApp OnTweetApp", "Like OnLikeUs", "Rate OnRateApp", "Follow OnTwitterFollow" }.Select(d =>
		{
			// Each entry is "Object Handler": `Like OnLikeUs` makes an item named Like whose Get
			// button calls OnLikeUs on ShopScreen.
			var item = Add<CShopItemGUI>(shop._FreeItemsGrid.gameObject, d.Split(' ')[0]);
			item._GetButton = Button(item.gameObject, "Get", s, d.Split(' ')[1], 200, 0);
			return item;
		}).ToList();
		// The indexes follow the order of the entries above.
		shop._WatchVideoItem = shop._FreeShopItems[0].gameObject;
		shop._TweetAppItem = shop._FreeShopItems[1].gameObject;
		shop._LikeItem = shop._FreeShopItems[2].gameObject;
		shop._RateItem = shop._FreeShopItems[3].gameObject;
		shop._FollowItem = shop._FreeShopItems[4].gameObject;
		var shopItem = shop._ItemPrefab = Prefab("ShopItem");
		// The template's Get button calls OnGetPress on the copied item itself.
		shopItem.AddComponent<CShopItemGUI>()._GetButton = Button(shopItem, "Get", shopItem, "OnGetPress", 200, 0);

		var settings = logic._SettingsScreen = Screen<CSettingsScreen>("SettingsScreen");
		GameObject st = settings.gameObject;
		settings._BackButton = Button(st, "Back", st, "OnBack", -260, 450);
		// Slides stand at x = 200, 80 units apart, each calling its switch handler on
		// SettingsScreen.
		settings._SoundsSlide = Slide(st, "SoundsSlide", "OnSoundsSwitch", 350);
		settings._HintNotificationsSlide = Slide(st, "NotificationsSlide", "OnNotificationsSwitch", 270);
		settings._FacebookSlide = Slide(st, "FacebookSlide", "OnFacebookSwitch", 190);
		// The cast holds because Slide makes each _OnBackground an FUISlicedSprite.
		settings.SlideSprites = new[] { settings._SoundsSlide, settings._HintNotificationsSlide, settings._FacebookSlide }.Select(x => (FUISlicedSprite)x._OnBackground).ToArray();
		// Rows step down by 90 from y = 100: Support 100, Suggest 10, Reset -80, LikeUs -170.
		settings.SettingsButtons = new[] { "Support OnEmailSupport", "Suggest OnEmailSuggest", "Reset OnResetProgress", "LikeUs OnLikeUs" }
			.Select((d, i) => Button(st, d.Split(' ')[0], st, d.Split(' ')[1], 0, 100 - 90 * i, 400)).ToArray();
		settings._LinkButton = Button(st, "Link", st, "OnIconicLink", 0, -260, 400);
		settings._MenuLargeCollider = Button(st, "Close", g, "OnMenu", 0, 0, 640, 200);

		var thumbs = logic._ThumbsScreen = Screen<CThumbsScreen>("ThumbsScreen");
		thumbs._Grid = Grid(thumbs.gameObject, "Grid", 3, 200, 200, -200, 300);
		var thumb = thumbs._ThumbPrefab = Prefab("Thumb");
		// Like the key, the thumb's button is on the template and calls OnThumbPress on each copy.
		Button(thumb, null, thumb, "OnThumbPress", 0, 0, 180, 180);
		thumb.AddComponent<CThumbItemGUI>();
		Button(thumbs.gameObject, "Back", thumbs.gameObject, "OnBack", -260, 450);

		var friend = Prefab("Friend");
		var friendItem = friend.AddComponent<CFriendItemGUI>();
		// The check box calls OnCheckedChange on its Friend item; both friends screens copy this
		// one template.
		friendItem._CheckBox = Checkbox(friend, "CheckBox", friend, "OnCheckedChange", -250, 0);
		friendItem._Name = Label(friend, "Name");
		logic._FriendsScreen = Screen<CFriendsScreen>("FriendsScreen");
		logic._FriendsUnlockScreen = Screen<CFriendsUnlockScreen>("FriendsUnlockScreen");
		// CFriendsUnlockScreen derives from CFriendsScreen, so one loop gives each its own grid
		// and its own Invite and Back buttons.
		foreach (CFriendsScreen f in new[] { logic._FriendsScreen, logic._FriendsUnlockScreen })
		{
			f._ItemPrefab = friend;
			f._Grid = Grid(f.gameObject, "Grid", 1, 0, 80, 0, 350);
			f._InviteButton = Button(f.gameObject, "Invite", f.gameObject, "OnInvite", 0, -300);
			Button(f.gameObject, "Back", f.gameObject, "OnBack", -260, 450);
		}

		logic._ExitScreen = Screen<CBaseScreen>("ExitScreen");
		Label(logic._ExitScreen.gameObject, "Text", "See you soon!");

		var hints = logic._HintsScreen = Screen<CHintsScreen>("HintsScreen");
		GameObject hs = hints.gameObject;
		// Expose, RemoveLetters and Solve call OnExpose, OnRemoveLetters and OnSolve, at y = 300,
		// 200 and 100.
		hints._UseButtons = new[] { "Expose", "RemoveLetters", "Solve" }.Select((h, i) => Button(hs, h, hs, "On" + h, 0, 300 - 100 * i, 400)).ToList();
		// The coin checkboxes are the shop's tabs: OnEarnCoins clicks the free tab after opening the shop.
		hints._GetCoins = shop.coinsCheckbox;
		hints._EarnCoins = shop.freeCheckbox;
		hints.screenDrag = hs.AddComponent<CScreenDrag>();
		// A button with no handler, started hidden.
		hints.notEnoughCoins = Button(hs, "NotEnoughCoins", null, null, 0, 0);
		hints.notEnoughCoins.gameObject.SetActive(false);
		hints._GetCoinsButton = Button(hs, "GetCoins", hs, "OnGetCoins", -150, -50);
		hints._EarnCoinsButton = Button(hs, "EarnCoins", hs, "OnEarnCoins", 150, -50);
		hints._MenuLargeCollider = Button(hs, "Close", hs, "OnBack", 0, 0, 640, 200);

		var info = logic._InfoScreen = Screen<CInfoScreen>("InfoScreen");
		GameObject i = info.gameObject;
		info._Title = Label(i, "Title", "", 0, 450);
		info._Info = Wrapped(i, "Text");
		info._LinkButton = Button(i, "Wiki", i, "OnWikiButton");
		info._iTunesButton = Button(i, "iTunes", i, "OnITunesButton");
		info._MenuLargeCollider = Button(i, "Close", i, "OnBack", 0, 0, 640, 200);

		// The contest leaderboard (Unity UI). Its tabs are read in Start, so they sit outside the hidden panel.
		var board = Add<LeaderboardHandler>(null, "Leaderboard");
		GameObject b = board.gameObject;
		board._ServerUrl = Server;
		board._panelLeaderboard = Child(b, "Panel", false);
		board._content = Child(board._panelLeaderboard, "Content");
		board.txtMyRank = Add<Text>(board._panelLeaderboard, "MyRank");
		board.txtMyRankPoins = Add<Text>(board._panelLeaderboard, "MyPoints");
		board._panelLoading = Child(b, "Loading", false);
		board._panelWinner = Child(b, "WinnerPanel", false);
		board.txtWinner = Add<Text>(board._panelWinner, "WinnerText");
		board._objHide = Child(b, "HideGame", false);
		board.objHideMenu = Child(b, "HideMenu", false);
		board.btnToday = Add<UnityEngine.UI.Button>(b, "Today");
		board.btnAllTime = Add<UnityEngine.UI.Button>(b, "AllTime");
		Add<Image>(board.btnToday.gameObject, "Hide");
		Add<Image>(board.btnAllTime.gameObject, "Hide");
		// With an argument the tap is `Leaderboard GetLeaderboard Date`; Tap passes Date as a
		// string, or parses it into the handler's enum type ignoring case.
		Commands.Controls["Leaderboard GetLeaderboard Date"] = board.btnToday;
		Commands.Controls["Leaderboard GetLeaderboard AllTime"] = board.btnAllTime;
		board._prfbLeader = Prefab("Row");
		board._prfbLeader.AddComponent<PrfbLeaderBoard>();

		Add<SharingHandler>(null, "Sharing");
		Add<AdsHandler>(null, "Ads");
		Add<CBackendHelper>(null, "Backend")._ServerUrl = Server;
		var hires = Add<CHiresAnimationGenerator>(null, "HiresGenerator");
		// The screenshot maker sits on the generator's own object.
		hires._ScreenShotMaker = hires.gameObject.AddComponent<CScreenshotMaker>();
		Add<EtceteraAndroidManager>(null, "EtceteraAndroidManager");

		// Filled before the camera starts, so the listeners it resizes already hold all their
		// parts.
		FillAll();
		// The camera's Awake resizes its listeners, so it is switched on once everything is in place.
		fuiCamera._Listeners = new[] { logic.gameObject, top.gameObject };
		cam.SetActive(true);
	}

	// ---- helpers ----

	public static GameObject Child(GameObject parent, string name, bool active = true, float x = 0, float y = 0)
	{
		// Activity is set first and the position after parenting, so x and y are relative to the
		// parent; SetParent with false keeps the local values.
		var g = new GameObject(name);
		g.SetActive(active);
		if (parent != null) g.transform.SetParent(parent.transform, false);
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	/// <summary>
	/// Creates the child and then adds T; with active false, the component's Awake waits for
	/// activation, as in Unity.
	/// </summary>
	public static T Add<T>(GameObject parent, string name, bool active = true, float x = 0, float y = 0) where T : Component =>
		Child(parent, name, active, x, y).AddComponent<T>();

	// A menu-area screen: inactive until a fold shows it.
	static T Screen<T>(string name) where T : CBaseScreen => Add<T>(null, name, false);

	/// <summary>
	/// Templates are marked isPrefab and kept inactive; the screens copy them.
	/// </summary>
	static GameObject Prefab(string name)
	{
		var g = new GameObject(name) { isPrefab = true };
		g.SetActive(false);
		return g;
	}

	static FUIEventHandler On(GameObject target, string method) => new FUIEventHandler { _Target = target, _Method = method };

	/// <summary>
	/// Needs a BoxCollider2D already on the widget; returns the size it set.
	/// </summary>
	static Vector2 Size(FUIWidget w, float width, float height) => w.GetComponent<BoxCollider2D>().size = new Vector2(width, height);

	// A button on its own child object (or on `parent` itself when name is null).
	static FUIButton Button(GameObject parent, string name, GameObject target, string method, float x = 0, float y = 0, float width = 120, float height = 70)
	{
		// With a null name the button joins parent's own components at parent's position; the size
		// defaults to 120 × 70.
		var button = name == null ? parent.AddComponent<FUIButton>() : Add<FUIButton>(parent, name, true, x, y);
		Size(button, width, height);
		button._OnClick = On(target, method);
		return button;
	}

	static FUICheckbox Checkbox(GameObject parent, string name, GameObject target, string method, float x, float y)
	{
		var box = Add<FUICheckbox>(parent, name, true, x, y);
		Size(box, 250, 60);
		box._OnCheckedChanged = On(target, method);
		return box;
	}

	static CSlideButton Slide(GameObject settings, string name, string method, float y)
	{
		// x is fixed at 200 and the handler goes to the settings object; the on-background is made
		// here, and the slide's other null fields are left to FillAll.
		var slide = Add<CSlideButton>(settings, name, true, 200, y);
		Size(slide, 100, 50);
		slide._OnCheckedChanged = On(settings, method);
		slide._OnBackground = Add<FUISlicedSprite>(slide.gameObject, "OnBackground");
		return slide;
	}

	static FUIEditorGrid Grid(GameObject parent, string name, int columns, float dx, float dy, float x, float y)
	{
		var grid = Add<FUIEditorGrid>(parent, name, true, x, y);
		grid._Columns = columns;
		grid._Spacing = new Vector2(dx, dy);
		return grid;
	}

	static TextMesh Label(GameObject parent, string name, string text = "", float x = 0, float y = 0)
	{
		var label = Add<TextMesh>(parent, name, true, x, y);
		label.text = text;
		return label;
	}

	// An FUILabel wrapping its TextMesh (on the same object) at the screen's text width.
	static FUILabel Wrapped(GameObject parent, string name)
	{
		// The object stays inactive until _TextMesh, _Mode and _Width are set, so the label's
		// start-up code finds them.
		var g = Child(parent, name, false);
		var label = g.AddComponent<FUILabel>();
		label._TextMesh = g.AddComponent<TextMesh>();
		label._Mode = FUILabel.EMode.WRAP;
		label._Width = 560;
		g.SetActive(true);
		return label;
	}

	// One blank placeholder sprite, used by every sprite of the scene.
	static void MakeAtlas()
	{
		// The texture name, the sprite's GUID and the GUID Fill gives sprites without one are all
		// "blank", so each placeholder resolves to this one entry.
		atlas = Add<FUIAtlas>(null, "Atlas");
		atlas._Material = new Material();
		atlas._SpriteTextures = new[] { new Texture2D(4, 4) { name = "blank" } };
		atlas._Sprites = new List<CSpriteInfo> { new CSpriteInfo { _GUID = "blank", _Dimensions = new Vector2(4, 4) } };
		atlas._TextureWidth = atlas._TextureHeight = 4;
	}

	static void FillAll()
	{
		// Runs Fill on every script of every listed object; Fill itself recurses into the
		// components it adds.
		foreach (GameObject g in EngineLoop.Objects)
			foreach (MonoBehaviour c in g.GetComponents<MonoBehaviour>())
				Fill(c);
	}

	// Gives each still-null public field of a game script that is a GameObject or a concrete component a child
	// object of that name (sprites: FUISolidSprite on the blank art), each curve a linear 0..1; optional parts stay null.
	static void Fill(MonoBehaviour c)
	{
		// Scripts from assemblies other than CGameLogic's are not filled.
		if (c.GetType().Assembly != typeof(CGameLogic).Assembly) return;
		if (c is FUISpriteBase sprite)
		{
			sprite._Atlas = sprite._Atlas ?? atlas;
			sprite._SpriteGUID = sprite._SpriteGUID ?? "blank";
		}
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.FieldType == typeof(AnimationCurve) && f.GetValue(c) == null) f.SetValue(c, AnimationCurve.Linear(0, 0, 1, 1));
			Type t = f.FieldType == typeof(FUISpriteBase) ? typeof(FUISolidSprite) : f.FieldType;
			// These stay null: _CurrentScreen and _Button on any script, _Sprite on buttons, and
			// _Label on buttons and check boxes.
			bool optional = f.Name == "_CurrentScreen" || f.Name == "_Button" || c is FUIButton && f.Name == "_Sprite" || (c is FUIButton || c is FUICheckbox) && f.Name == "_Label";
			// Also skipped: fields already set and any type that is neither GameObject nor a
			// concrete Component other than Transform, such as numbers and strings.
			if (f.GetValue(c) != null || optional || t != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t == typeof(Transform)))
				continue;
			// TrimStart drops every leading underscore: _OffBackground yields a child named
			// OffBackground.
			GameObject g = Child(c.gameObject, f.Name.TrimStart('_'));
			if (t == typeof(GameObject))
			{
				f.SetValue(c, g);
				continue;
			}
			Component added = g.AddComponent(t);
			f.SetValue(c, added);
			// The new script's own fields are filled in turn, so a placeholder can grow its own
			// subtree.
			if (added is MonoBehaviour b) Fill(b);
		}
	}
}
