/*
 * Contract for a client that loads an ad from an AdRequest and reports failure or a loaded custom
 * native template ad through events.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
        void LoadAd(AdRequest request);
    }
}
