/*
 * Runs the coin shop with two tabs: paid coin packs built from the store's product list, and free
 * items that grant coins for a video, a tweet, a follow, a like or a rating. Activate asks for the
 * product list and lays out the items. The store answers through OnProductList, which rebuilds the
 * paid grid, and confirmed purchases arrive through OnPurchase. Every reward goes through
 * IncrementCoins, which saves the player and refreshes the coin display.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using KHD;

public class CShopScreen : CBaseScreen, IContextScreen
{
	public FUIButton _BackButton;
	public GameObject _InfoLabel;
	public FUIButton _MenuLargeCollider;
	public FUICheckbox coinsCheckbox;
	public TextMesh coinsCheckboxLabel;
	public FUICheckbox freeCheckbox;
	public TextMesh freeCheckboxLabel;
	public FUIEditorGrid _FreeItemsGrid;
	public FUIEditorGrid _PaidItemsGrid;
	public List< CShopItemGUI > _FreeShopItems;
	public List< CShopItemGUI > _PaidShopItems = new List< CShopItemGUI >();
	public GameObject _ItemPrefab;
	public GameObject _WatchVideoItem;
	public GameObject _TweetAppItem;
	public GameObject _FollowItem;
	public GameObject _LikeItem;
	public GameObject _RateItem;
	public GameObject restorePurchases;
	
	private const string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";
	private const string TWEET_LANGUAGE = "en";
	/// <summary>
	/// Static, so the hints screen can set it before folding the shop in. OnEnable clears it.
	/// </summary>
	public static bool _FreeTabFlag = false;
	/// <summary>
	/// Holds the scheme for paid items that OnProductList creates later. It stays null until
	/// SetColorScheme first runs.
	/// </summary>
	private CColorScheme currentScheme;
	private bool videoRewardReady;
	private bool openingTwitter;
	private bool openingFB;
	/// <summary>
	/// Set by OnApplicationPause. The open coroutines use it to decide whether to fall back to a
	/// web address.
	/// </summary>
	private bool leftApp;
	
	/// <summary>
	/// Target that OnBack folds out to, so it needs to be set before Back is used.
	/// </summary>
	public CBaseScreen _FromScreen { get; set; }
	
	public override void OnResize()
	{
		// Places the info label 40 units above the bottom edge given by the transition.
		_InfoLabel.transform.localPosition = _InfoLabel.transform.localPosition.WithY( -_GameLogic._GameScreenTransition + 40.0f );
		
		_MenuLargeCollider.transform.localPosition = _MenuLargeCollider.transform.localPosition.WithY( -_GameLogic._GameScreenTransition );
	}
	
	public override void Activate()
	{
		_GameLogic._InApps.UpdateProductList();
		Layout();
	}
	
	public void Layout()
	{
		videoRewardReady = true;
		_WatchVideoItem.SetActive( false );
		
		// Each one-time social item shows until the player record marks it done.
		_LikeItem.SetActive( !_GameLogic._Player._LikeDone );
		_TweetAppItem.SetActive( !_GameLogic._Player._TweetAppDone );
		_FollowItem.SetActive( !_GameLogic._Player._FollowDone );
		_RateItem.SetActive( !_GameLogic._Player._RateDone );
		
		// Example: with a transition of 800 and every free item active, Follow is hidden. At 900
		// it stays.
		if( _GameLogic._GameScreenTransition < 840.0f && AllItemsActive() )
		{
			// Follow is the 5th item in the free grid
			// It should be deactivated on smaller screens if all items are active
			_FollowItem.SetActive( false );
		}
		
		_FreeItemsGrid.Layout();
		_PaidItemsGrid.Layout();
	}
	
	private bool AllItemsActive()
	{
		foreach( var item in _FreeShopItems )
		{
			// activeSelf reads the item's own flag, so an inactive parent grid does not change the
			// result.
			if( ! item.gameObject.activeSelf )
			{
				return false;
			}
		}
		return true;
	}
	
	private void OnEnable()
	{
		
		// In Normal mode the coin tab can be clicked and opens. In any other mode, including no
		// stored mode, its label fades to 0.35 alpha, its collider turns off and the free tab
		// opens.
		if( PlayerPrefs.GetString("GameMode").Equals("Normal") )
		{
			coinsCheckbox.GetComponent<BoxCollider2D>().enabled =true;
			coinsCheckbox.SetChecked(true,true);
			coinsCheckboxLabel.color = new Color(coinsCheckboxLabel.color.r,coinsCheckboxLabel.color.g,coinsCheckboxLabel.color.b,1);
		}
		else
		{
			coinsCheckboxLabel.color = new Color(coinsCheckboxLabel.color.r,coinsCheckboxLabel.color.g,coinsCheckboxLabel.color.b,0.35f);
			freeCheckbox.SetChecked(true,true);
			coinsCheckbox.GetComponent<BoxCollider2D>().enabled =false;
		}
		// Cleared on every enable, after the game mode has chosen the tab.
		_FreeTabFlag = false;
	}
	
	public override void OnBack()
	{
		CAudioManager.PlayMenuClick();
		
		_GameLogic.FoldOutHorizontal( _FromScreen );
	}
	
	public void OnFreeButton( bool isChecked )
	{
		CAudioManager.PlayMenuClick();
		// Opening a tab unchecks the other one and disables the open tab's collider, so it cannot
		// be clicked off. OnCoinsButton mirrors this.
		if( isChecked )
		{
			_FreeItemsGrid.gameObject.SetActive(true);
			_PaidItemsGrid.gameObject.SetActive(false);
			coinsCheckbox.SetChecked(false,true);
			freeCheckbox.GetComponent<Collider2D>().enabled =false;
			coinsCheckbox.GetComponent<Collider2D>().enabled =true;
		}
	}
	
	public void OnCoinsButton( bool isChecked )
	{
		CAudioManager.PlayMenuClick();
		if( isChecked )
		{
			_PaidItemsGrid.gameObject.SetActive(true);
			_FreeItemsGrid.gameObject.SetActive(false);
			freeCheckbox.SetChecked(false,true);
			freeCheckbox.GetComponent<Collider2D>().enabled =true;
			coinsCheckbox.GetComponent<Collider2D>().enabled =false;
		}
	}
	
	public override void SetColorScheme( CColorScheme scheme )
	{
		base.SetColorScheme( scheme );
		
		_BackButton._NormalColor = scheme._Primary;
		_BackButton.UpdateState();
		freeCheckbox._CheckSprite.ChangeColor( scheme._Primary );
		coinsCheckbox._CheckSprite.ChangeColor( scheme._Primary );
		freeCheckboxLabel.color = scheme._Primary;
		coinsCheckboxLabel.color = scheme._Primary;
		
		foreach( var item in _PaidShopItems )
		{
			item._GetButton._NormalColor = scheme._Primary;
			item._GetButton._PressColor = scheme._PressDown;
			item._GetButton.UpdateState();
		}
		
		foreach( var item in _FreeShopItems )
		{
			item._GetButton._NormalColor = scheme._Primary;
			item._GetButton._PressColor = scheme._PressDown;
			item._GetButton.UpdateState();
		}
		
		// Stored last for OnProductList, which colours the items it creates.
		currentScheme = scheme;
	}
	
	public void OnProductList( bool status )
	{
		if( status )
		{
			// The paid grid is rebuilt from scratch: Clear receives the grid and the item list,
			// and then one item is made for each product.
			Clear( _PaidItemsGrid.transform, _PaidShopItems, null );
			
			Debug.Log( "Product list reported received." );
			var index = 0;
			// Items follow the declaration order of the Products values. index names each child
			// and decides which items show the info element.
			foreach( CInApps.Products enumValue in Enum.GetValues( typeof( CInApps.Products ) ) )
			{
				var product = _GameLogic._InApps.GetProduct(enumValue);
				Debug.Log( product.ToString() + "\n" );
				var item = CUtils.InstantiateIndexedChild<CShopItemGUI>( _PaidItemsGrid.transform, _ItemPrefab, index, "Item" );
				item._Product = enumValue;
				if( !string.IsNullOrEmpty( product.title ) )
				{
					// The coin amount is the first space-separated word of the store title. A
					// title of "250 Coins" sets the label to 250 and shows the Get button. A first
					// word that is not an integer, or an empty title, hides the button.
					var splitTitle = product.title.Split( new char[] { ' ' } );
					int coinAmount;
					if( int.TryParse( splitTitle[ 0 ], out coinAmount ) )
					{
						item._Label.text = splitTitle[ 0 ];
						item._GetButton.gameObject.SetActive( true );
					}
					else
					{
						Debug.LogError( "Product received with undefined coin amount in title!" );
						item._GetButton.gameObject.SetActive( false );
					}
				}
				else
				{
					Debug.LogError( "Product received with undefined coin amount in title!" );
					item._GetButton.gameObject.SetActive( false );
				}
				
				item._Price.text = product.price;
				item._Price.gameObject.SetActive( true );
				
				// Every item except the first shows its info element.
				if( index != 0 )
				{
					item._Info.gameObject.SetActive( true );
				}
				else
				{
					item._Info.gameObject.SetActive( false );
				}

				_PaidShopItems.Add( item );
				++ index;
			}
			
			_PaidItemsGrid.Layout();
			
			// On initial layout the buttons are not coloured
			if( currentScheme != null )
			{
				// Only the normal colour is applied here, while SetColorScheme also sets the press
				// colour.
				foreach( var item in _PaidShopItems )
				{
					item._GetButton._NormalColor = currentScheme._Primary;
					item._GetButton.UpdateState();
				}
			}
		}
		else
		{
			Debug.LogWarning( "Product list was not returned" );
		}
	}
	
	public void OnPurchase( CInApps.Products? product )
	{
		// A null product means no confirmed purchase, and nothing changes.
		if( product != null )
		{
			Debug.Log( "Purchase of product confirmed: " + product );
			var splitTitle = _GameLogic._InApps.GetProduct(product.Value).title.Split( new char[] { ' ' } );
			
			// Any pack other than Coins1 also turns on ad-free play.
			if (product.Value != CInApps.Products.Coins1)
			{
				Debug.Log( "Activating Ad Free" );
				_GameLogic._Player._AdFree = true;
			}

			int coinAmount;
			
			// Coins come from the title's first word, as in OnProductList. The switch below is the
			// fallback when that word is not a number. It uses a fixed amount per pack, for
			// example 750 for Coins3, and only this path sends the analytics event.
			if( int.TryParse( splitTitle[ 0 ], out coinAmount ) )
			{
				IncrementCoins( coinAmount );
			}
			else
			{
				Debug.LogError( "Product received with undefined coin amount in title!" );
				var eventDict = new Dictionary<string, object> ();
				
				if( product != null )
				{
					switch( product.Value )
					{
						case CInApps.Products.Coins1:
							IncrementCoins( 100 );
							eventDict.Add("Action", "Start");
	  						eventDict.Add("Coins Purchased", 100);
		  					Melnofen.Analytics.SendEvent("iapFunnel", eventDict);
							break;
							
						case CInApps.Products.Coins2:
							IncrementCoins( 250 );
							eventDict.Add("Action", "Start");
	  						eventDict.Add("Coins Purchased", 250);
		  					Melnofen.Analytics.SendEvent("iapFunnel", eventDict);
							break;
							
						case CInApps.Products.Coins3:
							IncrementCoins( 750 );
							eventDict.Add("Action", "Start");
	  						eventDict.Add("Coins Purchased", 750);
		  					Melnofen.Analytics.SendEvent("iapFunnel", eventDict);
							break;
							
						case CInApps.Products.Coins4:
							IncrementCoins( 2000 );
							eventDict.Add("Action", "Start");
	  						eventDict.Add("Coins Purchased", 2000);
		  					Melnofen.Analytics.SendEvent("iapFunnel", eventDict);
							break;
							
						case CInApps.Products.Coins5:
							IncrementCoins( 5000 );
							eventDict.Add("Action", "Start");
	  						eventDict.Add("Coins Purchased", 5000);
		  					Melnofen.Analytics.SendEvent("iapFunnel", eventDict);
							break;
					}
				}
			}
		}
	}
	
	public void OnGetCoins( CInApps.Products product )
	{
		CAudioManager.PlayMenuClick();
		print("Hello");
		// The result comes back later through OnPurchase.
		_GameLogic._InApps.Purchase( product );
	}

	public void OnWatchVideo()
	{
		CAudioManager.PlayMenuClick();
		CAudioManager.MuteMusic();
		// Adds 3 coins right after ShowAds is called, then lays the shop out again.
		if(videoRewardReady)
		{
			videoRewardReady=false;
			AdsHandler.Instance.ShowAds();
			IncrementCoins( 3 );
			Layout();
		}
	}
	
	void VideoResult(string tag, string Adtag)
	{
		print("Video Result");
	}
	
	public void OnTweetApp()
	{
		// Opens the tweet composer and grants 20 coins at once. TweetAppDone makes the following
		// Layout hide the item.
		ShareToTwitter( "Can you guess brand logos from icons? Download mobile #IconicLogoQuiz for free: http://app-download.example" );
		_GameLogic._Player._TweetAppDone = true;
		IncrementCoins( 20 );
		Layout();
	}
	
	void OnApplicationPause()
	{
		// Any pause, such as switching to another app, marks leftApp for the coroutines below.
		leftApp = true;
	}
	
	public void OnTwitterFollow()
	{
		FlurryAnalytics.Instance.LogEvent( "Twitter Follow" );
		CAudioManager.PlayMenuClick();
		if( !openingTwitter )
		{
			openingTwitter = true;
			StartCoroutine( OpenTwitter() );
		}
	}
	
	IEnumerator OpenTwitter()
	{
		// Tries the app scheme first and opens the web address after one second if no pause was
		// seen. FollowDone and 30 coins are granted after the wait in both cases.
		leftApp = false;
		Application.OpenURL( "twitter:///user?screen_name=ObvaDor" );
		yield return new WaitForSeconds( 1.0f );
		if( !leftApp )
		{
			Application.OpenURL( "https://twitter.com/intent/user?screen_name=ObvaDor" );
		}
		openingTwitter = false;
		_GameLogic._Player._FollowDone = true;
		IncrementCoins( 30 );
		Layout();
	}
	
	public void OnLikeUs()
	{
		FlurryAnalytics.Instance.LogEvent( "Facebook Like" );
		CAudioManager.PlayMenuClick();
		if( !openingFB )
		{
			openingFB = true;
			StartCoroutine( OpenFacebookPage() );
		}
	}
	
	IEnumerator OpenFacebookPage()
	{
		// Same sequence as OpenTwitter for the page like, also worth 30 coins.
		leftApp = false;
		Application.OpenURL( "fb://page/100000000000002" );
		yield return new WaitForSeconds( 1.0f );
		if( !leftApp )
		{
			Application.OpenURL( "https://www.facebook.com/rensarix" );
		}
		openingFB = false;
		_GameLogic._Player._LikeDone = true;
		IncrementCoins( 30 );
		Layout();
	}
	
	public void OnRateApp()
	{
		FlurryAnalytics.Instance.LogEvent( "Rate App" );
		CAudioManager.PlayMenuClick();
		// The rating outcome is handled by OnRated, which unsubscribes itself from RatedApp.
		_GameLogic._Etcetera.AskForReviewNow();
	}
	
	public void OnRated()
	{
		// Marks the rating done so Layout hides the item. IncrementCoins(0) still saves the player
		// and refreshes the display.
		_GameLogic._Player._RateDone = true;
		IncrementCoins( 0 );
		Layout();
		_GameLogic._Etcetera.RatedApp -= OnRated;
	}
	
	public void IncrementCoins( int amount )
	{
		// Adds, saves, then refreshes, so each reward is stored at once. Example: 120 coins plus a
		// 30-coin follow gives 150.
		_GameLogic._Player._Coins += amount;
		_GameLogic.SavePlayer();
		_GameLogic._GameScreen.UpdateCoins();
	}
	
	private void ShareToTwitter( string textToDisplay )
	{
		// Show a dialog prompting the user to publish a story to Twitter's feed only.
		FlurryAnalytics.Instance.LogEvent( "Twitter Share" );
		
		// The text and the language are URL-escaped into the query string of the tweet intent
		// address.
		Application.OpenURL( TWITTER_ADDRESS +
			"?text=" + WWW.EscapeURL( textToDisplay ) +
			"&lang=" + WWW.EscapeURL( TWEET_LANGUAGE ) );
	}

	void OnInviteFriends()
	{
		// Reuses the menu's friends flow, including its login step.
		_GameLogic._MenuScreen.OnFriends();
	}
	
	public void Post_FB()
	{
	}
}
