/*
 * Shows AdMob banner and interstitial ads through static members, so every caller shares one
 * banner, one interstitial and the navigation flag. Awake loads both unless the AdRemoved
 * preference is 1. ShowInterstitial shows a loaded ad and then requests the next one. RemoveAds
 * records the preference and destroys both ads, so later show calls find them null or removed and
 * return.
 */
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Banner and interstitial ads. Lives in the preload scene; the scripts call it statically.
/// Removing ads is kept in PlayerPrefs and stops every ad.
/// </summary>
public class AdController : MonoBehaviour
{
    const string BannerAdUnitID = "YOUR_ADMOB_BANNER_ID";
    const string InterstitialAdUnitID = "YOUR_ADMOB_INTERSTITIAL_ID";
    const string ADREMOVEDSTR = "AdRemoved";

    static BannerView bannerView;
    static InterstitialAd interstitial;
    static bool isNavigationAdEnabled;

    public static bool isAdRemoved
    {
        get { return PlayerPrefs.GetInt(ADREMOVEDSTR, 0) == 1; }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // Cleared at start, so no navigation ad shows until EnableNavigationAd is called.
        isNavigationAdEnabled = false;
        if (isAdRemoved)
            return;
        bannerView = new BannerView(BannerAdUnitID, AdSize.Banner, AdPosition.Bottom);
        bannerView.LoadAd(new AdRequest.Builder().Build());
        RequestInterstitial();
    }

    static void RequestInterstitial()
    {
        interstitial = new InterstitialAd(InterstitialAdUnitID);
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public static void ShowBannerAdmob()
    {
        if (!isAdRemoved && bannerView != null)
            bannerView.Show();
    }

    public static void HideBannerAdmob()
    {
        if (bannerView != null)
            bannerView.Hide();
    }

    /// <summary>
    /// Game calls this at each game start, so one navigation ad may follow each game.
    /// </summary>
    public static void EnableNavigationAd()
    {
        isNavigationAdEnabled = true;
    }

    public static void ShowNavigationAd()
    {
        if (!isNavigationAdEnabled)
            return;
        // Cleared before showing, so two navigation calls after one game give one ad.
        isNavigationAdEnabled = false;
        ShowInterstitial();
    }

    public static void ShowPuaseAd()
    {
        ShowInterstitial();
    }

    public static void ShowGameOverAd()
    {
        ShowInterstitial();
    }

    static void ShowInterstitial()
    {
        if (isAdRemoved || interstitial == null)
            return;
        // If the ad has not finished loading nothing shows, but a fresh one is still requested in
        // its place.
        if (interstitial.IsLoaded())
            interstitial.Show();
        RequestInterstitial();
    }

    public static void RemoveAds()
    {
        PlayerPrefs.SetInt(ADREMOVEDSTR, 1);
        if (bannerView != null)
        {
            bannerView.Hide();
            bannerView.Destroy();
            bannerView = null;
        }
        if (interstitial != null)
        {
            interstitial.Destroy();
            interstitial = null;
        }
    }
}
