// Stands in for the Google Mobile Ads SDK: ads load at once with no content; the video's Show raises opening, started, rewarded and closed in order, the interstitial's closed.
using System;

namespace GoogleMobileAds.Api.Mediation
{
	public abstract class MediationExtras { }
	public class MobvistaMediationExtras : MediationExtras { }
}

namespace GoogleMobileAds.Api
{
	using GoogleMobileAds.Api.Mediation;

	public static class MobileAds
	{
		public static void Initialize(string appId) { Console.WriteLine("Ad: initialized " + appId); }
	}

	public class AdRequest
	{
		public class Builder
		{
			public Builder AddMediationExtras(MediationExtras extras) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class Reward : EventArgs
	{
		public string Type;
		public double Amount;
	}

	public class RewardBasedVideoAd
	{
		public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication, OnAdFailedToLoad;
		public event EventHandler<Reward> OnAdRewarded;
		bool _Loaded;

		public bool IsLoaded() { return _Loaded; }

		/// <summary>
		/// Loads at once and never fails, raising OnAdLoaded during the call; the real SDK loads in
		/// the background.
		/// </summary>
		public void LoadAd(AdRequest request, string adUnitId)
		{
			_Loaded = true;
			Console.WriteLine("Ad: video loaded " + adUnitId);
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public void Show()
		{
			if(!_Loaded) return;
			_Loaded = false;
			Console.WriteLine("Ad: video shown");
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdStarted?.Invoke(this, EventArgs.Empty);
			// The reward has Type null and Amount 0, where the SDK fills both from the ad unit.
			OnAdRewarded?.Invoke(this, new Reward());
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}

	public class InterstitialAd
	{
		readonly string _UnitId;
		bool _Loaded;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId) { _UnitId = adUnitId; }
		public void LoadAd(AdRequest request) { _Loaded = true; Console.WriteLine("Ad: interstitial loaded " + _UnitId); }
		public bool IsLoaded() { return _Loaded; }

		public void Show()
		{
			if(!_Loaded) return;
			_Loaded = false;
			Console.WriteLine("Ad: interstitial shown " + _UnitId);
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		public void Destroy() { _Loaded = false; }
	}
}
