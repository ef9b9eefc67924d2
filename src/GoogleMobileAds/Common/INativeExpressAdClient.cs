/*
 * Contract for the platform client behind a native express ad view. The view is created for an ad
 * unit id and AdSize, placed either at a named AdPosition or at x and y coordinates, then loaded
 * with an AdRequest, shown, hidden or destroyed. Events report load success or failure, opening,
 * closing and leaving the application.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    public interface INativeExpressAdClient
    {
        event EventHandler<EventArgs> OnAdLoaded;
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<EventArgs> OnAdOpening;
        event EventHandler<EventArgs> OnAdClosed;
        event EventHandler<EventArgs> OnAdLeavingApplication;
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position);
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, int x, int y);
        void LoadAd(AdRequest request);
        void ShowNativeExpressAdView();
        void HideNativeExpressAdView();
        void DestroyNativeExpressAdView();
    }
}
