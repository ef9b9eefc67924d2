/*
 * Info panel that turns the banner ad off while it is enabled and back on when it is disabled,
 * logging the matching screen names to analytics. Its buttons open mail, start the rating flow, or
 * like one of three Facebook pages through FBManager.
 */
using UnityEngine;

public class InfoScreen : MonoBehaviour
{
    void OnEnable()
    {
        AdController.HideBannerAdmob();
        GoogleAnalyticsV4.instance.LogScreen(new AppViewHitBuilder().SetScreenName("InfoScreen"));
    }
    void OnDisable()
    {
        AdController.ShowBannerAdmob();
        GoogleAnalyticsV4.instance.LogScreen(new AppViewHitBuilder().SetScreenName("MainScreen"));
    }

    public void OnContact()
    {
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent("InfoScreen", "User Interaction", "Contact", 0);
        UtilityFunc.OpenMail("support@gamestudio.example" , "Support");
    }
    public void OnRate()
    {
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent("InfoScreen", "User Interaction", "Rate", 0);
        UtilityFunc.RateApp();
    }

    /// <summary>
    /// The three page-like handlers differ only in their analytics label and the page id passed to
    /// FBLike.
    /// </summary>
    public void JalrozoPageLike()
    {
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent("InfoScreen", "User Interaction", "Jalrozo Page Open", 0);
        FBLike("FACEBOOK_PAGE_ID_1");
    }
    public void SynorioPageLike()
    {
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent("InfoScreen", "User Interaction", "Synorio Page Open", 0);
        FBLike("FACEBOOK_PAGE_ID_2");
    }
    public void SolderaPageLike()
    {
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent("InfoScreen", "User Interaction", "Soldera Page Open", 0);
        FBLike("FACEBOOK_PAGE_ID_3");
    }

    /// <summary>
    /// This is the single route for all three page buttons, so a change in how pages are liked is
    /// made here.
    /// </summary>
    void FBLike(string objectId)
    {
        FBManager.LikeObject(objectId);
    }

    public void OnClose()
    {
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent("InfoScreen", "User Interaction", "Close", 0);
        // Deactivating the object fires OnDisable, which brings the banner back and logs the main
        // screen.
        gameObject.SetActive(false);
    }
}
