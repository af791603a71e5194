/*
 * Declares the Google Mobile Ads contract types, with no logic of their own. Public enums cover
 * banner anchor, gender, native ad type and purchase outcome. Public interfaces pass in-app
 * purchases between the ad library and the app. Internal client interfaces set out what a platform
 * implementation must provide for ad loaders, banners and custom native templates, through calls
 * and load, open, close and leave events.
 */
using System;
using System.Collections.Generic;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Screen anchor that is passed to IBannerClient.CreateBannerView.
    /// </summary>
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
    }
    public enum Gender
    {
        Unknown,
        Male,
        Female,
    }
    /// <summary>
    /// The app reports how a purchase ended by calling RecordResolution with a
    /// PurchaseResolutionType value.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        string ProductId { get; }
        void RecordResolution(PurchaseResolutionType resolution);
    }

    public interface ICustomInAppPurchaseProcessor
    {
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }

    /// <summary>
    /// IsValidPurchase screens a product by its sku, and ProcessCompletedInAppPurchase receives the
    /// result, which is finished with FinishPurchase.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        bool IsValidPurchase(string sku);

        string AndroidPublicKey { get; }
    }

    public interface IInAppPurchaseResult
    {
        string ProductId { get; }

        void FinishPurchase();
    }

    /// <summary>
    /// Only custom templates are listed, which matches IAdLoaderClient's single loaded event for
    /// custom native ads.
    /// </summary>
    public enum NativeAdType
    {
        CustomTemplate,
    }

    public enum PurchaseResolutionType
    {
        Failure,
        Success,
        Cancelled,
        InvalidProduct,
    }
}

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// After LoadAd, the outcome is reported through one of the two events: a failure or a custom
    /// native template ad.
    /// </summary>
    internal interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        void LoadAd(AdRequest request);
    }

    internal interface IBannerClient
    {
        // Registers the OnAdLoaded event.
        event EventHandler<EventArgs> OnAdLoaded;

        // Registers the OnAdFailedToLoad event.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Registers the OnAdOpening event.
        event EventHandler<EventArgs> OnAdOpening;

        // Registers the OnAdClosed event.
        event EventHandler<EventArgs> OnAdClosed;

        // Registers the OnAdLeavingApplication event.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates a banner view.
        void CreateBannerView(string adUnitId,
                              AdSize adSize, AdPosition position);

        // Loads the ad.
        void LoadAd(AdRequest request);

        // Show the banner view on the screen.
        void ShowBannerView();

        // Hide the banner view from the screen.
        void HideBannerView();

        // Destroys the banner view.
        void DestroyBannerView();
    }

    internal interface ICustomNativeTemplateClient
    {
        // Gets the unique id that identifies the native ad configuration.
        string GetTemplateId();

        // Gets the image asset that corresponds to the specified key in byte[]
        // format.
        byte[] GetImageByteArray(string key);

        // Gets the list of available asset names.
        List<string> GetAvailableAssetNames();

        // Gets the text asset for given key.
        string GetText(string key);

        // Performs the click action specified by the given key.
        void PerformClick(string assetName);

        // Records impression.
        void RecordImpression();
    }
}
