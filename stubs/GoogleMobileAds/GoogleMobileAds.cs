/*
 * Stands in for the Google Mobile Ads plug-in's Api classes that src/ lacks: AdRequest, AdSize, the
 * event arguments, BannerView (through a log-only IBannerClient) and InterstitialAd. Nothing is
 * fetched: a load succeeds at once (an interstitial's fails while Host.noAdFill is set), and every
 * step writes one line to the log.
 */
using System;
using GoogleMobileAds.Api;


namespace GoogleMobileAds.Api
{
	// A request carries nothing here: whether a load succeeds is up to the stand-in.
	public class AdRequest
	{
		public class Builder
		{
			public Builder AddTestDevice(string deviceId) { return this; }
			public Builder AddKeyword(string keyword) { return this; }
			public Builder SetGender(Gender gender) { return this; }
			public Builder SetBirthday(DateTime birthday) { return this; }
			public Builder TagForChildDirectedTreatment(bool tag) { return this; }
			public Builder AddExtra(string key, string value) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(320, 50);

		public int Width { get; }
		public int Height { get; }

		public AdSize(int width, int height) { Width = width; Height = height; }
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class CustomNativeEventArgs : EventArgs
	{
	}

	public class BannerView
	{
		GoogleMobileAds.Common.IBannerClient client = new GoogleMobileAds.Common.BannerClient();

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		// The client's events are passed on as this view's own.
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) {
			client.OnAdLoaded += (sender, args) => OnAdLoaded?.Invoke(this, args);
			client.OnAdFailedToLoad += (sender, args) => OnAdFailedToLoad?.Invoke(this, args);
			client.OnAdOpening += (sender, args) => OnAdOpening?.Invoke(this, args);
			client.OnAdClosed += (sender, args) => OnAdClosed?.Invoke(this, args);
			client.OnAdLeavingApplication += (sender, args) => OnAdLeavingApplication?.Invoke(this, args);
			client.CreateBannerView(adUnitId, adSize, position);
		}

		public void LoadAd(AdRequest request) { client.LoadAd(request); }
		public void Show() { client.ShowBannerView(); }
		public void Hide() { client.HideBannerView(); }
	}

	// A loaded interstitial is shown and dismissed at once, so OnAdOpening and OnAdClosed both
	// come within Show.
	public class InterstitialAd
	{
		string adUnitId;
		bool isLoaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public InterstitialAd(string adUnitId) {
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request) {
			if(UnityEngine.Host.noAdFill) {
				log("failed to load");
				OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
				return;
			}
			isLoaded = true;
			log("loaded");
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded() {
			return isLoaded;
		}

		public void Show() {
			if(!isLoaded) return;
			isLoaded = false;
			log("shown");
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			log("closed");
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		public void Destroy() {
			isLoaded = false;
			log("destroyed");
		}

		void log(string step) {
			UnityEngine.Debug.Log("ad: interstitial " + adUnitId + " " + step);
		}
	}
}

namespace GoogleMobileAds.Common
{
	// The banner client that runs here: a banner loads at once and is shown once loaded.
	internal class BannerClient : IBannerClient
	{
		string adUnitId;
		bool isLoaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position) {
			this.adUnitId = adUnitId;
			log("created, " + adSize.Width + "x" + adSize.Height + " at " + position);
		}

		public void LoadAd(AdRequest request) {
			isLoaded = true;
			log("loaded");
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
			ShowBannerView();
		}

		public void ShowBannerView() {
			if(isLoaded) log("shown");
		}

		public void HideBannerView() {
			if(isLoaded) log("hidden");
		}

		public void DestroyBannerView() {
			isLoaded = false;
			log("destroyed");
		}

		void log(string step) {
			UnityEngine.Debug.Log("ad: banner " + adUnitId + " " + step);
		}
	}
}
