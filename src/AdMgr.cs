/*
 * Manages AdMob banner, interstitial and rewarded video ads, plus a Unity Ads rewarded placement.
 * Start initializes the SDK, then requests one of each AdMob format. Load failures and closes
 * trigger fresh requests, so an ad is usually waiting. Rewarded video completions reach
 * subscribers through OnVideoRewarded. Callers can check VideoAdIsReady or InterAdIsReady first:
 * when nothing is loaded, showAdmobVideo does nothing and showAdmobInterstitial shows an alert.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using UniRx;
using System;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;

public class AdMgr : SingletonMonoBehaviour<AdMgr> {
	#region Private Fileds
	private BannerView bannerView;
	private InterstitialAd interstitialAd;
	private RewardBasedVideoAd rewardBasedVideo;
	Subject<Unit> videoRewardedSbj = new Subject<Unit>();
	Subject<Unit> interRewardedSbj = new Subject<Unit>();

	private readonly Queue<Action> _mainQueue = new Queue<Action>();

	private string Admob_AND_AppID = "YOUR_ADMOB_ANDROID_APP_ID";
	private string Admob_iOS_AppID = "YOUR_ADMOB_IOS_APP_ID";

	private string Admob_AND_Banner = "YOUR_ADMOB_ANDROID_BANNER_ID";
	private string Admob_AND_Interstitial = "YOUR_ADMOB_ANDROID_INTERSTITIAL_ID";
	private string Admob_AND_Video = "YOUR_ADMOB_ANDROID_VIDEO_ID";
	private string Admob_iOS_Banner = "YOUR_ADMOB_IOS_BANNER_ID";
	private string Admob_iOS_Interstitial = "YOUR_ADMOB_IOS_INTERSTITIAL_ID";
	private string Admob_iOS_Video = "YOUR_ADMOB_IOS_VIDEO_ID";
	private string INTEGRATION_ID = "rewardedVideo";

	private string Maio_Android_MEDIA_ID = "";
	private string Maio_iOS_MEDIA_ID = "";
	#endregion

	#region Public Properties
	public UniRx.IObservable<Unit> OnVideoRewarded { get { return videoRewardedSbj; } }
	public UniRx.IObservable<Unit> OnInterRewarded { get { return interRewardedSbj; } }
	/// <summary>
	/// Reads rewardBasedVideo, which is only assigned in Start, so this must not be read before
	/// Start has run.
	/// </summary>
	public bool VideoAdIsReady { get { return rewardBasedVideo.IsLoaded(); } }
	public bool InterAdIsReady { get { return interstitialAd != null && interstitialAd.IsLoaded(); } }
	#endregion

	#region MonoBehaviour
	void Start() {
		MobileAds.Initialize(Admob_AND_AppID);
		AdmobRequestBanner();
		AdmobRequestInterstitial();
		// The handlers are attached once to this shared instance before the first LoadAd, so an
		// early failure is not missed and later reloads reuse them without subscribing again.
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		AdmobRequestVideo();
	}
	#endregion

	#region Admob Video
	private void AdmobRequestVideo() {
		// Each call builds a fresh request. It is called from Start, after a close, and from the
		// retry timer.
		rewardBasedVideo.LoadAd(tCreateAdmobAdRequest(), Admob_AND_Video);
	}

	/// <summary>
	/// Retries after 30 seconds when reachable; if offline at that moment, waits another 30 seconds.
	/// The subscription is not kept, so it cannot be cancelled.
	/// </summary>
	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
		Observable.Timer(TimeSpan.FromSeconds(30)).Subscribe(_ => {
			if (tCheckInternet()) {
				AdmobRequestVideo();
			} else {
				// Only schedules another timer and returns, so an offline device keeps polling
				// every 30 seconds without the stack growing.
				HandleRewardBasedVideoFailedToLoad(sender, args);
			}
		});
	}

	public void HandleRewardBasedVideoRewarded(object sender, System.EventArgs args) {
		videoRewardedSbj.OnNext(Unit.Default);
	}

	public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args) {
		// Reloads after every close, rewarded or not, so the next video can be shown.
		AdmobRequestVideo();
	}

	public void showAdmobVideo() {
		if (rewardBasedVideo.IsLoaded()) {
			rewardBasedVideo.Show();
		}
	}
	#endregion

	#region Admob Banner
	private void AdmobRequestBanner() {
		bannerView = new BannerView(Admob_AND_Banner, AdSize.Banner, AdPosition.Bottom);
		// Create an empty ad request.
		bannerView.LoadAd(tCreateAdmobAdRequest());
	}

	public void showAdmobBanner(bool isActive) {
		// Guards against calls made before Start has created the banner.
		if (bannerView == null) return;
		if (isActive) {
			bannerView.Show();
		} else {
			bannerView.Hide();
		}
	}
	#endregion

	#region Admon Inter
	public void AdmobRequestInterstitial() {
		// Each call makes a new ad object and attaches handlers to it, so handlers never pile up
		// on one instance.
		interstitialAd = new InterstitialAd(Admob_AND_Interstitial);
		// Called when an ad request failed to load.
		interstitialAd.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
		// Called when the ad is closed.
		interstitialAd.OnAdClosed += HandleInterstitialClosed;
		// Called when the ad click caused the user to leave the application.
		interstitialAd.OnAdLeavingApplication += HandleInterstitialLeftApplication;
		// Create an empty ad request.
		interstitialAd.LoadAd(tCreateAdmobAdRequest());
	}

	private void HandleInterstitialClosed(object sender, EventArgs args) {
		if (interstitialAd != null) {
			// The old ad is destroyed before the field is replaced, which releases it; a new one
			// is then requested at once.
			interstitialAd.Destroy();
		}
		AdmobRequestInterstitial();
	}

	/// <summary>
	/// Unlike the video, a failed interstitial is requested again immediately, with no delay or
	/// connectivity check.
	/// </summary>
	private void HandleInterstitialFailedToLoad(object sender, EventArgs args) {
		if (interstitialAd != null) {
			interstitialAd.Destroy();
		}
		AdmobRequestInterstitial();
	}

	/// <summary>
	/// Destroys the current ad without requesting a replacement.
	/// </summary>
	private void HandleInterstitialLeftApplication(object sender, EventArgs args) {
		if (interstitialAd != null) {
			interstitialAd.Destroy();
		}
	}

	public void showAdmobInterstitial() {
		if (interstitialAd != null && interstitialAd.IsLoaded()) {
			interstitialAd.Show();
		} else {
			// When no ad is ready, shows an alert through ViewMgr with 0.5f as its second
			// argument.
			SingletonMonoBehaviour<ViewMgr>.Instance.showAlartMsg("interstitial is not ready", 0.5f);
		}
	}
	#endregion

	#region Util
	/// <summary>
	/// Every request registers the two test device IDs, so those devices are served test ads.
	/// </summary>
	private AdRequest tCreateAdmobAdRequest() {
		return new AdRequest.Builder()
			.AddTestDevice("YOUR_TEST_DEVICE_ID_1")
			.AddTestDevice("YOUR_TEST_DEVICE_ID_2")
			.Build();
	}

	/// <summary>
	/// Returns true only when the Unity Ads placement was ready and Show was called; how the ad
	/// ended arrives later in HandleUnityAdsResult.
	/// </summary>
	public bool showVideoAd() {
		var success = false;
		if (success == false) {
			success = showUnityAds();
		}
		return success;
	}

	private bool showUnityAds() {
		bool success = false;
		// When the placement is not ready, this logs and returns false without attempting to show.
		if (!Advertisement.IsReady(INTEGRATION_ID)) {
			Debug.Log(string.Format("Ads not ready for zone '{0}'", INTEGRATION_ID));
			success = false;
			return success;
		}
		var options = new ShowOptions { resultCallback = HandleUnityAdsResult };
		Advertisement.Show(INTEGRATION_ID, options);
		success = true;
		return success;
	}

	/// <summary>
	/// Finished, Skipped and Failed each go to their own handler; any other result value is
	/// ignored.
	/// </summary>
	private void HandleUnityAdsResult(ShowResult result) {
		switch (result) {
			case ShowResult.Finished:
				Debug.Log("The ad was successfully shown.");
				unityAdSuccess();
				break;
			case ShowResult.Skipped:
				Debug.Log("The ad was skipped before reaching the end.");
				adSkipped();
				break;
			case ShowResult.Failed:
				Debug.LogError("The ad failed to be shown.");
				adFailed();
				break;
		}
	}

	private void unityAdSuccess() {
	}

	private void maioSuccess() {
		unityAdSuccess();
	}

	private void adSkipped() {
		Debug.Log("ad skipped");
	}

	private void adFailed() {
		Debug.Log("ad failed");
	}

	/// <summary>
	/// Either carrier data or local network counts as connected. NotReachable, or any value not
	/// listed, gives false.
	/// </summary>
	private bool tCheckInternet() {
		var isConnected = false;
		switch (Application.internetReachability) {
			case NetworkReachability.NotReachable:
				isConnected = false;
				break;
			case NetworkReachability.ReachableViaCarrierDataNetwork:
				isConnected = true;
				break;
			case NetworkReachability.ReachableViaLocalAreaNetwork:
				isConnected = true;
				break;
		}
		return isConnected;
	}
	#endregion
}
