using System.Text.Json;
using UnityEngine;

/// <summary>
/// Holds the screens and services of the game scene, the player, and moves the screens: the game
/// screen slides down to uncover the menu area, which shows one screen at a time.
/// </summary>
public class CGameLogic : MonoBehaviour, IFUICameraListener
{
	public CGameScreen _GameScreen;
	public CMenuScreen _MenuScreen;
	public CShopScreen _ShopScreen;
	public CSettingsScreen _SettingsScreen;
	public CThumbsScreen _ThumbsScreen;
	public CFriendsScreen _FriendsScreen;
	public CFriendsUnlockScreen _FriendsUnlockScreen;
	public CBaseScreen _ExitScreen;
	public CHintsScreen _HintsScreen;
	public CInfoScreen _InfoScreen;
	public CInApps _InApps;
	public CFacebook _Facebook;
	public CPlayGameService _PlayGameService;
	public CEtcetera _Etcetera;
	public CGameAnimator _FoldAnimator;
	public CColorScheme _ColorScheme = new CColorScheme();
	/// <summary>
	/// Height of the strip of the game screen that stays in view while the menu area is open.
	/// </summary>
	public float _GameScreenVisible = 200;
	public CPlayer _Player;
	public CBaseScreen _CurrentScreen;
	public float _GameScreenTransition;

	// FUICamera keeps the view 640 units across; a horizontal fold slides in from one side.
	const float ScreenWidth = 640;
	const string PlayerKey = "Player";
	static readonly JsonSerializerOptions PlayerJson = new JsonSerializerOptions { IncludeFields = true };
	static CGameLogic instance;

	public static CGameLogic GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
		// Loaded here rather than in Start, since the screens' Start and OnEnable read it.
		string saved = PlayerPrefs.GetString(PlayerKey);
		_Player = string.IsNullOrEmpty(saved) ? new CPlayer() : JsonSerializer.Deserialize<CPlayer>(saved, PlayerJson);
	}

	void Start()
	{
		_InApps.GetProductListEvent += _ShopScreen.OnProductList;
		_InApps.PurchaseEvent += _ShopScreen.OnPurchase;
		_InApps.Init();
		if (!_Player._RateDone)
		{
			_Etcetera.RatedApp += _ShopScreen.OnRated;
		}
		foreach (CBaseScreen screen in Screens())
		{
			screen.SetColorScheme(_ColorScheme);
		}
		_GameScreen._UnlockForm.SetColorScheme(_ColorScheme);
		if (_Player._MusicEnabled)
		{
			CAudioManager.EnableMusic();
			CAudioManager.PlayMenuTrack();
		}
		else
		{
			// As the settings' sound switch left it.
			CAudioManager.MuteMusic();
			CAudioManager.MuteSound();
		}
		_GameScreen.LoadLevel(_Player._Progress, false);
	}

	CBaseScreen[] Screens()
	{
		return new CBaseScreen[] { _GameScreen, _MenuScreen, _ShopScreen, _SettingsScreen, _ThumbsScreen, _FriendsScreen, _FriendsUnlockScreen, _ExitScreen, _HintsScreen, _InfoScreen };
	}

	public void OnResize()
	{
		_GameScreenTransition = 2 * Camera.main.orthographicSize - _GameScreenVisible;
		foreach (CBaseScreen screen in Screens())
		{
			screen.OnResize();
		}
		_GameScreen._UnlockForm.OnResize();
	}

	public void SavePlayer()
	{
		PlayerPrefs.SetString(PlayerKey, JsonSerializer.Serialize(_Player, PlayerJson));
	}

	void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			SavePlayer();
		}
	}

	void OnApplicationQuit()
	{
		SavePlayer();
	}

	/// <summary>
	/// Opens the menu area on `screen`: the game screen slides down.
	/// </summary>
	public void FoldOutVertical(CBaseScreen screen)
	{
		Show(screen, 0);
		_FoldAnimator.Fold(_GameScreen.gameObject, _GameScreen.transform.localPosition.WithY(-_GameScreenTransition));
	}

	/// <summary>
	/// Closes the menu area: the game screen slides back up.
	/// </summary>
	public void FoldInVertical()
	{
		_CurrentScreen.Deactivate();
		_CurrentScreen = null;
		_FoldAnimator.Fold(_GameScreen.gameObject, _GameScreen.transform.localPosition.WithY(0));
	}

	public void FoldInHorizontal(CBaseScreen screen, bool animated = true)
	{
		IContextScreen context = screen as IContextScreen;
		if (context != null)
		{
			context._FromScreen = _CurrentScreen;
		}
		Show(screen, animated ? ScreenWidth : 0);
	}

	public void FoldOutHorizontal(CBaseScreen screen)
	{
		Show(screen, -ScreenWidth);
	}

	/// <summary>
	/// Puts `screen` in place of the current one in the menu area, sliding it in from fromX when
	/// that is not 0.
	/// </summary>
	void Show(CBaseScreen screen, float fromX)
	{
		if (_CurrentScreen != null)
		{
			_CurrentScreen.Deactivate();
		}
		_CurrentScreen = screen;
		screen.gameObject.SetActive(true);
		screen.Activate();
		if (fromX != 0)
		{
			Vector3 to = screen.transform.localPosition.WithX(0);
			screen.transform.localPosition = to.WithX(fromX);
			_FoldAnimator.Fold(screen.gameObject, to);
		}
	}
}
