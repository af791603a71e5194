/*
 * Wraps the Google Mobile Ads banner and interstitial, and does nothing with ads while
 * Index.isBannerView is false. All state is static, so every instance shares one banner, one
 * interstitial and one pending callback. The banner is built on the first show_banner call and
 * only re-shown after that. An interstitial must be requested with set_interstitial before
 * show_interstitial. show_interstitial stores a target object and method name, and that method is
 * run through SendMessage either at once or when the shown ad closes. Showing an ad, or a failed
 * load, clears the request flag, so set_interstitial must be called again before the next ad.
 */
using UnityEngine;
using System;
using GoogleMobileAds;
using GoogleMobileAds.Api;


public class BannerController : MonoBehaviour {

	/// <summary>
	/// True from the request until an ad is actually shown or fails to load; it keeps
	/// set_interstitial from creating a second interstitial.
	/// </summary>
	private
		static bool isSetInterstitial = false;


	private
		static InterstitialAd interstitial = null;

	/// <summary>
	/// funcObj and funcStr are replaced on every show_interstitial call, so only the latest
	/// callback survives.
	/// </summary>
	private
		static GameObject funcObj = null;

	private
		static string funcStr;

	private static BannerView bannerView = null;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {

	}

	public void show_banner() {
		if(Index.isBannerView) { 
			// The first call creates and loads the banner, which appears once the load finishes;
			// later calls only show it again.
			if(bannerView == null) {
				RequestBanner();
			} else {
				bannerView.Show();
			}
		}
	}


	public void hide_banner() {
		if(Index.isBannerView && bannerView != null) {
			bannerView.Hide();

		}
	}



	public void set_interstitial() {
		Debug.Log("インターステシャル: 準備開始！");

		// The flag is cleared only after a successful Show or a failed load, so later calls do
		// nothing until then, even if the load has not finished.
		if(Index.isBannerView && isSetInterstitial == false) {
			isSetInterstitial = true;
			this.RequestInterstitial();
		}
	}


	/// <summary>
	/// Runs the stored callback exactly once: right away when ads are off, when nothing was
	/// requested or when the ad is not loaded yet, or otherwise from HandleInterstitialClosed. A
	/// set flag means RequestInterstitial has run, so interstitial is non-null here.
	/// </summary>
	public void show_interstitial(GameObject _funcObj, string _funcStr) {

		funcObj = _funcObj;
		funcStr = _funcStr;

		if(Index.isBannerView) {

			if(isSetInterstitial) {
				if(interstitial.IsLoaded()) {
					interstitial.Show();
					// The callback is not run here; it waits for the ad's closed event.
					isSetInterstitial = false;

					Debug.Log("ロード完了した");

				} else {
					Debug.Log("ロード完了してない");
					after_interstitial();
				}
			} else {
				after_interstitial();
			}

		} else {
			after_interstitial();
		}
	}

	void after_interstitial() {
		// SendMessage calls the named method on every component of funcObj; with the default
		// option it logs an error if no component has that method.
		funcObj.SendMessage(funcStr);
	}

	private void RequestBanner()
	{
		// Create a 320x50 banner at the bottom of the screen.
		string bannerId = "YOUR_ADMOB_BANNER_AD_UNIT_ID";

		bannerView = new BannerView(bannerId, AdSize.Banner, AdPosition.Bottom);


		// Called when an ad request has successfully loaded.
		// バナー:正常に表示された
		bannerView.OnAdLoaded += HandleAdLoaded;
		// Called when an ad request failed to load.
		// バナー:表示失敗
		bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
		// Called when an ad is clicked.
		// バナー:バナークリックで別アプリが立ち上がった
		bannerView.OnAdOpening += HandleAdOpened;
		// Called when the user returned from the app after an ad click.
		// バナー:別アプリから戻ってきた
		bannerView.OnAdClosed += HandleAdClosed;
		// Called when the ad click caused the user to leave the application.
		// バナー:バナークリック
		bannerView.OnAdLeavingApplication += HandleAdLeftApplication;


		bannerView.LoadAd(createAdRequest());

	}

	private void RequestInterstitial() {
		// Initialize an InterstitialAd.
		string interstitialId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
		if(interstitial != null) {
			interstitial.Destroy();
		}
		interstitial = new InterstitialAd(interstitialId);

		// Called when an ad request has successfully loaded.
		// バナー:正常に表示された
		interstitial.OnAdLoaded += HandleInterstitialLoaded;
		// Called when an ad request failed to load.
		// バナー:表示失敗
		interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
		// Called when an ad is clicked.
		// バナー:バナークリックで別アプリが立ち上がった
		interstitial.OnAdOpening += HandleInterstitialOpened;
		// Called when the user returned from the app after an ad click.
		// バナー:別アプリから戻ってきた
		interstitial.OnAdClosed += HandleInterstitialClosed;
		// Called when the ad click caused the user to leave the application.
		// バナー:バナークリック
		interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;


		interstitial.LoadAd(createAdRequest());
	}


	private AdRequest createAdRequest() {

		// Every banner and interstitial request carries the same fixed targeting values and marks
		// the simulator as a test device.
		return new AdRequest.Builder()
			.AddTestDevice("SIMULATOR")
				.AddKeyword("game")
				.SetGender(Gender.Male)
				.SetBirthday(new DateTime(1985, 1, 1))
				.TagForChildDirectedTreatment(false)
				.AddExtra("color_bg", "9B30FF")
				.Build();
	}


	private void ShowInterstitial()
	{
		if (interstitial.IsLoaded()) {
			interstitial.Show();
		} else {
			MonoBehaviour.print("Interstitial is not ready yet.");
		}
	}



	#region Banner callback handlers



	public void HandleAdLoaded(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleAdLoaded event received.");
	}

	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print("HandleFailedToReceiveAd event received with message: "
			+ args.Message);
	}

	public void HandleAdOpened(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleAdOpened event received");
	}

	public void HandleAdClosed(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleAdClosed event received");
	}

	public void HandleAdLeftApplication(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleAdLeftApplication event received");
	}




	#endregion



	#region Interstitial callback handlers



	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialLoaded event received.");
	}

	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialFailedToLoad event received with message: "
			+ args.Message);
		isSetInterstitial = false;
	}

	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialOpened event received");
	}

	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialClosed event received");

		// This closed event finishes the hand-off begun in show_interstitial, so the game goes on
		// only after the ad is dismissed.
		after_interstitial ();
	}

	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialLeftApplication event received");
	}


	#endregion





}
