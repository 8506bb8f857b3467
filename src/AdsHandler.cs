using UnityEngine;

using GoogleMobileAds.Api;
using GoogleMobileAds.Api.Mediation;

public class AdsHandler : MonoBehaviour
{
	public static AdsHandler Instance;

	private InterstitialAd interstitial;

	private RewardBasedVideoAd rewardAd;

	void Awake ()
	{
		Instance = this;
	}

	void Start ()
	{

		// The SDK is initialised before the interstitial request is made.
		initAdmob ();
		RequestInterstitial ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	private void initAdmob ()
	{
		Debug.Log ("Video Ad Initilize ");
		string appid = "YOUR_ADMOB_APP_ID";
		MobileAds.Initialize (appid);
		rewardAd = RewardBasedVideoAd.Instance;
		//广告加载成功
		rewardAd.OnAdLoaded += (sender, args) => {
			Debug.Log ("OnAdLoaded");
		};
		//广告加载失败
		rewardAd.OnAdFailedToLoad += (sender, args) => {
			Debug.Log ("OnAdFailedToLoad");
		};
		//广告开始显示

		rewardAd.OnAdOpening += (sender, args) => {
			Debug.Log (" OnAdOpening ");
		};
		//广告开始播放
		rewardAd.OnAdStarted += (sender, args) => {
			Debug.Log (" OnAdStarted ");
		};
		//广告播放关闭
		rewardAd.OnAdClosed += (sender, args) => {
			Debug.Log ("OnAdClosed  ");
		};
		// Called when the user should be left the application (e.g. clicking an ad that launches the Play Store).
		rewardAd.OnAdLeavingApplication += (sender, args) => {
			Debug.Log (" OnAdLeavingApplication ");
		};
		// Called when the ad is rewarded.
		rewardAd.OnAdRewarded += (sender, args) => {
			Debug.Log (" OnAdRewarded Type:  " + args.Type + "amount:  " + args.Amount);
		};
	}
	//视频广告
	public void VideoAd ()
	{
		// If no video is ready, this call only starts a load, so the caller must call VideoAd
		// again after OnAdLoaded to show it.
		if (rewardAd.IsLoaded ()) {
			rewardAd.Show ();
		} else {
			MobvistaMediationExtras mediaExtra = new MobvistaMediationExtras ();
			AdRequest request = new AdRequest.Builder ().AddMediationExtras (mediaExtra).Build ();
			rewardAd.LoadAd (request, "YOUR_REWARDED_AD_UNIT_ID");

		}
	}
	// Plays the rewarded video, once it has loaded when none was ready.
	public void ShowAds ()
	{
		if (!rewardAd.IsLoaded ()) {
			rewardAd.OnAdLoaded += ShowLoaded;
		}
		VideoAd ();
	}

	void ShowLoaded (object sender, System.EventArgs args)
	{
		rewardAd.OnAdLoaded -= ShowLoaded;
		VideoAd ();
	}
	//插页广告
	private void RequestInterstitial ()
	{

		string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
		// Initialize an InterstitialAd.
		if (interstitial != null) {
			interstitial.Destroy ();
		}
		interstitial = new InterstitialAd (adUnitId);
		// A shown interstitial is used up, so a new one is requested once it closes.
		interstitial.OnAdClosed += (sender, args) => RequestInterstitial ();
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder ().Build ();
		// Load the interstitial with the request.
		interstitial.LoadAd (request);
	}

	public void FullAd ()
	{
		// Does nothing until loading finishes. Start sets interstitial, so it is not null after
		// that.
		if (interstitial.IsLoaded ()) {
			interstitial.Show ();
		}
	}


}
