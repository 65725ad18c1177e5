// Stand-in for Google Mobile Ads (AdMob, GoogleMobileAds.Api): ads load at once (a rewarded video fails on a later frame while offline), and Show plays at once and reports the ad as rewarded and closed.
using System;

#pragma warning disable CS0067 // the interstitial's failure and leave events are never raised

namespace GoogleMobileAds.Api {
	public static class MobileAds {
		public static void Initialize(string appId) { }
	}

	public class AdRequest {
		public class Builder {
			public Builder AddTestDevice(string deviceId) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize {
		public static readonly AdSize Banner = new AdSize();
	}

	public enum AdPosition { Top, Bottom }

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class Reward : EventArgs { }

	public class BannerView {
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
		public void LoadAd(AdRequest request) { }
		public void Show() { }
		public void Hide() { }
	}

	/// <summary>One instance shows once per load; Show closes it at once.</summary>
	public class InterstitialAd {
		bool isLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public InterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest request) { isLoaded = true; }
		public bool IsLoaded() { return isLoaded; }
		public void Destroy() { isLoaded = false; }

		public void Show() {
			if (!isLoaded) return;
			isLoaded = false;
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}

	/// <summary>Shared by the whole app, as in the SDK; Show rewards and then closes at once.</summary>
	public class RewardBasedVideoAd {
		static RewardBasedVideoAd instance;
		static int generation = -1;
		/// <summary>One per run of the program: a fresh engine loop (a new test's scene) gets a new one.</summary>
		public static RewardBasedVideoAd Instance {
			get {
				if (generation != UnityEngine.EngineLoop.generation) { instance = new RewardBasedVideoAd(); generation = UnityEngine.EngineLoop.generation; }
				return instance;
			}
		}
		bool isLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;

		RewardBasedVideoAd() { }
		public void LoadAd(AdRequest request, string adUnitId) {
			isLoaded = UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable;
			if (!isLoaded) UnityEngine.EngineLoop.schedule(0, () => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs()));
		}
		public bool IsLoaded() { return isLoaded; }

		public void Show() {
			if (!isLoaded) return;
			isLoaded = false;
			OnAdRewarded?.Invoke(this, new Reward());
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
