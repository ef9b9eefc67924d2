/*
 * Runs the main menu: it opens the info, settings and cart panels, toggles sound and starts level
 * selection. From the second launch onward, Awake shows a banner and then either the navigation ad
 * or, on every fifth visit, a forced promotion panel after a one-second wait; OnDisable hides the
 * banner again. OnEnable restores normal time and the not-running game state, sets the music icon
 * to match the sound flag, and hides the cart button once ads are removed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Games.Navigation.Panels;

public class MainMenu : MonoBehaviour
{
	public GameObject pnlInfo;
	public GameObject pnlCart;
    public GameObject btnCart;
	public GameObject pnlSetting;

    public Image musicImage;
    public Sprite musicOn;
    public Sprite musicOff;

    public FeaturingPanel m_promopanel;
    /// <summary>
    /// This field is static, so it keeps its value across scene loads and is shared with
    /// LevelScreen. It only ever increases, and each multiple of 5 is a promotion slot.
    /// </summary>
    public static int promoteCount;
    void Awake()
    {
        if (GameManager.instance.GameLaunchCount() > 1) {
            StartCoroutine (ShowAds ());
        }
    }
    IEnumerator ShowAds()
    {
        AdController.ShowBannerAdmob ();
        promoteCount++;
        if (FeatureGameManager.gameToPromote != null && FeatureGameManager.gameToPromote.isCatched && promoteCount%5 == 0 ) {
            // WaitForSecondsRealtime ignores Time.timeScale, so the delay still ends even while
            // time is paused.
            yield return new WaitForSecondsRealtime (1f);
            m_promopanel.OnForcePromote (true);
        } else {
            AdController.ShowNavigationAd ();
        }
    }
    void OnEnable()
    {		
		Time.timeScale = 1;
		PlayerController.isGameRunning = false;
        if(AudioManager.instance.SoundFlag)
			musicImage.sprite = musicOn;
        else
            musicImage.sprite = musicOff;

        if (AdController.isAdRemoved)
			btnCart.SetActive (false);
		
        // Frees loaded assets that nothing references any more, each time the menu is enabled.
        Resources.UnloadUnusedAssets ();
        // Send a screen view.
        GoogleAnalyticsV4.instance.LogScreen (new AppViewHitBuilder ()
            .SetScreenName ("MainScreen"));
    }

    void OnDisable()
    {
        AdController.HideBannerAdmob ();
    }

    void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
            AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
            GoogleAnalyticsV4.instance.LogEvent ("MainScreen", "User Interaction", "Escaped", 0);
			AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
			ca.Call<bool>("moveTaskToBack", true);
		}
	}

	public void OnMusicButtonClicked()
	{
		// The icon and the logged value both show the flag after the flip; for example, turning
		// sound off from on logs Music:False.
		AudioManager.instance.SoundFlag = !AudioManager.instance.SoundFlag;
		if (AudioManager.instance.SoundFlag)
			musicImage.sprite = musicOn;
        else
			musicImage.sprite = musicOff;
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent ("MainScreen", "User Interaction", "Music:" + AudioManager.instance.SoundFlag.ToString (), 0);
	}

	public void OnPlay()
	{
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent ("MainScreen", "User Interaction", "Play", 0);
		GameManager.instance.LoadLevelScene ();
	}

	public void OnInfo()
	{
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent ("MainScreen", "User Interaction", "Info", 0);
		pnlInfo.SetActive (true);
	}

	public void OnSettings()
	{
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent ("MainScreen", "User Interaction", "Settings", 0);
		pnlSetting.SetActive (true);
	}

	public void OnCart()
	{
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent ("MainScreen", "User Interaction", "Cart", 0);
		pnlCart.SetActive (true);
	}
}
