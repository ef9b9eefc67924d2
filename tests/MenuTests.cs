/*
 * Tests the main menu and what it leads to: launch counting, the sound toggle, the back key, the
 * info and settings panels, the remove-ads store, banner and interstitial ads, the promoted-game
 * panel and analytics. Each test first sets PlayerPrefs or the billing stub's lists. It then
 * launches through GameTest, drives the UI with typed commands and checks the console output, the
 * saved prefs or which objects are active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void StartCountsTheLaunchFadesAndLoadsTheMenu()
    {
        // Launch(3) saves GameLaunch as 2 before starting, so reading 3 afterwards shows that the
        // start counted this launch.
        Launch(3);
        Assert.Equal(3, PlayerPrefs.GetInt("GameLaunch"));
        Assert.Contains("[scene] Menu loaded", Out);
        Assert.True(Active("Play"));
        Assert.False(Active("Fader"));
        Assert.NotNull(GameManager.instance);
        Assert.NotNull(FeatureGameManager.gameToPromote);
    }

    [Fact]
    public void MusicButtonFlipsSoundWhichStaysOffAndSilent()
    {
        Launch();
        Do("click Music");
        Assert.False(AudioManager.instance.SoundFlag);
        Assert.Equal("MusicOff", Find("Music").GetComponent<Image>().sprite.name);
        // With sound off, these clicks must queue no one-shot clip on the AudioManager's source.
        Do("click Info", "click Contact");
        Assert.Empty(Find("AudioManager").GetComponent<AudioSource>().oneShots);

        Host.Reset();
        // The saved SoundFlag of 0 is read at start, so the button already shows MusicOff before
        // any click.
        PlayerPrefs.SetInt("SoundFlag", 0);
        Launch(2);
        Assert.Equal("MusicOff", Find("Music").GetComponent<Image>().sprite.name);
        Do("click Music");
        Assert.True(AudioManager.instance.SoundFlag);
        Assert.Equal("MusicOn", Find("Music").GetComponent<Image>().sprite.name);
        Assert.Equal("click", Find("AudioManager").GetComponent<AudioSource>().oneShots[0].name);
    }

    [Fact]
    public void PlayOpensTheLevelMapAndBackSendsTheAppToTheBackground()
    {
        Launch();
        Do("back");
        Assert.Contains("[android] com.unity3d.player.UnityPlayer.currentActivity.moveTaskToBack(True)", Out);
        Do("click Play", "wait 1.5");
        Assert.Contains("[scene] Level loaded", Out);
        // Output is cleared so that the next check proves the level map, not the menu, sends the
        // app to the background.
        Host.Output.Clear();
        Do("back");
        Assert.Contains("moveTaskToBack(True)", Out);
    }

    [Fact]
    public void InfoPanelMailsRatesLikesPagesAndCloses()
    {
        Launch(2);
        Do("click Info");
        Assert.True(Active("InfoPanel"));
        Do("click Contact", "click Rate", "click JalrozoPage", "click SynorioPage", "click SolderaPage");
        Assert.Contains("[open url] mailto:support@gamestudio.example?subject=Support&body=", Out);
        Assert.Contains("[open url] market://details?id=" + Application.identifier, Out);
        Assert.Contains("[open url] https://www.facebook.com/FACEBOOK_PAGE_ID_1", Out);
        Assert.Contains("[open url] https://www.facebook.com/FACEBOOK_PAGE_ID_3", Out);
        // Cleared so that the banner line checked below is the one shown on closing the panel.
        Host.Output.Clear();
        Do("click InfoClose");
        Assert.False(Active("InfoPanel"));
        Assert.Contains("[ads] banner shown", Out);
    }

    [Fact]
    public void SettingsCalibrateAverageSpeedAndCloseThroughTheAnimation()
    {
        Launch();
        Do("click Settings", "tilt 0.4 0.2 -0.5", "click Calibrate");
        Assert.False(Interactable("Calibrate"));
        // The x tilt changes partway through calibration while y and z stay the same, so only CX
        // reflects a mix of both readings.
        Do("wait 1.75", "tilt 0 0.2 -0.5", "wait 2");
        Assert.Equal(new[] { 1, 2, -5 }, new[] { PlayerPrefs.GetInt("CX"), PlayerPrefs.GetInt("CY"), PlayerPrefs.GetInt("CZ") });
        // The Calibrate button was disabled during calibration and is interactable again only
        // after a further half second.
        Do("wait 0.5");
        Assert.True(Interactable("Calibrate"));
        Do("slide Speed 30");
        Assert.Equal(30, PlayerPrefs.GetInt(PlayerController.BALLSPEEDSTR));
        // Closing plays an animation first: the panel stays active and only goes inactive about
        // half a second later.
        Do("click SettingsClose");
        Assert.True(Active("SettingsPanel"));
        Do("wait 0.5");
        Assert.False(Active("SettingsPanel"));

        Do("click Settings", "click Calibrate", "wait 1");
        // Hiding the panel mid-calibration and reopening it must leave the button usable, the
        // sound stopped and the pitch back at 1.
        Find("SettingsPanel").SetActive(false);
        Do("click Settings");
        AudioSource sound = Find("SettingsPanel").GetComponent<AudioSource>();
        Assert.True(Interactable("Calibrate"));
        Assert.False(sound.isPlaying);
        Assert.Equal(1f, sound.pitch);
    }

    /// <summary>
    /// Puts the remove-ads product into the billing stub's SKU list. Without it the store offers
    /// nothing, as the first half of the test below shows.
    /// </summary>
    static void AddRemoveAdsSku()
    {
        GoogleIAB.skuDetails.Add(new GoogleSkuInfo(new Dictionary<string, object> { { "productId", "pack.removeads" }, { "price", "0.99" }, { "price_currency_code", "USD" } }));
    }

    [Fact]
    public void StoreOffersTheSkuRefusesUnpaidAndRemovesAdsOncePaid()
    {
        Launch();
        Do("click Cart");
        Assert.StartsWith("No Purchase Availalbe.", Text("StoreText"));
        Assert.False(Active("Yes"));

        Host.Reset();
        AddRemoveAdsSku();
        Launch(2);
        Do("click Cart");
        Assert.Contains("USD 0.99", Text("StoreText"));
        // Purchases fail until purchasesSucceed is set, so the first Yes only logs the failure to
        // analytics.
        Do("click Yes");
        Assert.Contains("[analytics] event IAP / Product Purchase / Failed:purchase of pack.removeads failed", Out);
        Assert.False(AdController.isAdRemoved);

        GoogleIAB.purchasesSucceed = true;
        Do("click Yes");
        Assert.True(AdController.isAdRemoved);
        Assert.StartsWith("Congratulations!", Text("StoreText"));
        Assert.False(Active("Cart"));
        Assert.True(Active("Ok"));
    }

    [Fact]
    public void OwnedPurchaseFoundAtStartRemovesAds()
    {
        GoogleIAB.owned.Add(new GooglePurchase(new Dictionary<string, object> { { "productId", "pack.removeads" } }));
        Launch(2);
        Assert.True(AdController.isAdRemoved);
        Assert.False(Active("Cart"));
        Assert.Contains("[ads] banner destroyed", Out);
    }

    [Fact]
    public void AlreadyOwnedSkuIsConsumedNotBoughtAgain()
    {
        AddRemoveAdsSku();
        GoogleIAB.owned.Add(new GooglePurchase(new Dictionary<string, object> { { "productId", "other" } }));
        Launch();
        Do("click Cart", "click Yes");
        Assert.Contains("[billing] purchase pack.removeads", Out);
        // 'other' is already owned, so buying it takes the consume path, which the billing stub
        // reports as failed.
        StoreManager._instance.Purchase("other");
        Assert.Contains("[billing] consume other: failed", Out);
    }

    [Fact]
    public void BannerOnMenusAndOneNavigationInterstitialAfterAGame()
    {
        Launch(2);
        Assert.Contains("[ads] banner shown", Out);
        Assert.DoesNotContain("interstitial", Out);
        Do("click Play", "wait 1.5");
        Assert.DoesNotContain("interstitial", Out);
        // Plays a level and closes the tutorial, so the menu navigations that follow come after a
        // game.
        Do("click Level1", "wait 5", "click TutorialClose");
        Host.Output.Clear();
        // After a game, pausing shows an interstitial, and leaving to the menu shows another along
        // with the banner. The next trip to the map shows none.
        Do("click Pause");
        Assert.Contains("[ads] interstitial", Out);
        Host.Output.Clear();
        Do("click Menu", "wait 1.5");
        Assert.Contains("[ads] banner shown", Out);
        Assert.Contains("[ads] interstitial", Out);
        Host.Output.Clear();
        Do("click Play", "wait 1.5");
        Assert.Contains("[ads] banner shown", Out);
        Assert.DoesNotContain("interstitial", Out);
    }

    [Fact]
    public void NoAdAtAllOnceAdsAreRemoved()
    {
        // With AdRemoved saved, no ad line at all appears through a game, the menu, the map and
        // the info panel.
        PlayerPrefs.SetInt("AdRemoved", 1);
        StartLevel(1, 2);
        Do("click Pause", "click Menu", "wait 1.5", "click Play", "wait 1.5", "click Info");
        Assert.DoesNotContain("[ads]", Out);
        Assert.False(Active("Cart"));
    }

    [Fact]
    public void PromotedGameRotatesAndOpensByItselfOnTheFifthVisit()
    {
        Launch(2);
        Assert.Equal("com.example.ballmaze", FeatureGameManager.gameToPromote.appBundle);
        Do("click Play", "wait 1.5", "click Level1", "wait 5");
        Assert.Equal("com.example.blockdrop", FeatureGameManager.gameToPromote.appBundle);
        // Set to 4 so that the next return to the menu is the fifth visit. The panel then appears
        // only after a further second.
        MainMenu.promoteCount = 4;
        Do("click TutorialClose", "click Pause", "click Menu", "wait 1.5");
        Assert.False(Active("FeaturingPanel"));
        Do("wait 1");
        Assert.True(Active("FeaturingPanel"));
        Assert.Same(FeatureGameManager.gameToPromote.sprIcon, Find("PromoIcon").GetComponent<Image>().sprite);
        Do("click PromoGame");
        Assert.Contains("[open url] market://details?id=com.example.blockdrop", Out);
        Assert.False(Active("FeaturingPanel"));
    }

    [Fact]
    public void PromotedGameWrapsAroundTheFeedAndIsRemembered()
    {
        // Index 2 is colorjump and ChangeGame wraps to index 0, so the feed holds three games, and
        // the new index is saved.
        PlayerPrefs.SetInt("FeatureGameIndex", 2);
        Launch();
        Assert.Equal("com.example.colorjump", FeatureGameManager.gameToPromote.appBundle);
        Assert.True(FeatureGameManager.gameToPromote.isCatched);
        FeatureGameManager.instance.ChangeGame();
        Assert.Equal("com.example.ballmaze", FeatureGameManager.gameToPromote.appBundle);
        Assert.Equal(0, PlayerPrefs.GetInt("FeatureGameIndex"));
    }

    [Fact]
    public void ScreenViewsAndEventsReachAnalytics()
    {
        Launch();
        // Both the menu's screen view and the settings screen view are logged, along with the
        // click event.
        Do("click Settings");
        Assert.Contains("[analytics] screen MainScreen", Out);
        Assert.Contains("[analytics] screen SettingScreen", Out);
        Assert.Contains("[analytics] event MainScreen / User Interaction / Settings", Out);
    }
}
