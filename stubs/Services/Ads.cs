// Stand-in for the Google Mobile Ads plug-in (not the SDK, no ad network): a request loads at
// once and each show, hide and destroy is printed. Plus the types src/GoogleMobileAds names.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom = 1 }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs { public string Message; }
    public class CustomNativeEventArgs : EventArgs { }

    public class BannerView
    {
        readonly string adUnitId;
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { Host.Print("[ads] banner " + adUnitId + " loaded"); }
        public void Show() { Host.Print("[ads] banner shown"); }
        public void Hide() { Host.Print("[ads] banner hidden"); }
        public void Destroy() { Host.Print("[ads] banner destroyed"); }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Host.Print("[ads] interstitial " + adUnitId + " shown");
        }

        public void Destroy() { loaded = false; }
    }
}
