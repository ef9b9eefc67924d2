/*
 * Runs the level-select screen. On enable it restores normal time and marks the game as not
 * running, Start shows the stored high score, and buttons open the leaderboard or the menu. From
 * the second launch onward, Awake shows a banner and then either the navigation ad or a promoted
 * game. Escape sends the Android activity to the background instead of quitting.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Games.Navigation.Panels;

public class LevelScreen : MonoBehaviour
{
    public Text textTotalScore;
    public FeaturingPanel m_promopanel;

    void Awake()
    {
        if (GameManager.instance.GameLaunchCount() > 1) {
            StartCoroutine (ShowAds ());
        }
    }
    IEnumerator ShowAds()
    {
        AdController.ShowBannerAdmob ();
        MainMenu.promoteCount++;
        // promoteCount is MainMenu's static counter, so visits here and to the main menu share it.
        // Counts such as 5 and 10 show the promo panel, but only if a promoted game exists and
        // isCatched.
        if (FeatureGameManager.gameToPromote != null && FeatureGameManager.gameToPromote.isCatched && MainMenu.promoteCount%5 == 0 ) {
            // A real-time wait still runs its full second even if Time.timeScale is 0.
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
		Resources.UnloadUnusedAssets ();
        // Send a screen view.
        GoogleAnalyticsV4.instance.LogScreen (new AppViewHitBuilder ()
            .SetScreenName ("LevelScreen"));
	}

    void OnDisable()
    {
        AdController.HideBannerAdmob ();
    }

    public void Start()
	{
		textTotalScore.text = GameManager.HighScore.ToString ("000");
	}


	/// <summary>
	/// GetKeyDown fires once per press of Escape, so the sound, event and background call run once.
	/// </summary>
	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
            AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
            GoogleAnalyticsV4.instance.LogEvent ("LevelScreen", "User Interaction", "Escaped", 0);
			AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
			ca.Call<bool>("moveTaskToBack", true);
		}
	}

	public void OnLB()
	{
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent ("LevelScreen", "User Interaction", "Leaderboard", 0);
		// Invoke names the method by string, so renaming LBLoadLeaderBoard breaks the leaderboard
		// silently. The 0.1 s delay runs in scaled time, which OnEnable sets to 1.
		Invoke ("LBLoadLeaderBoard", 0.1f);
	}

    void LBLoadLeaderBoard()
    {
        GPGSManager.ShowLeaderboard();
    }

	public void OnMenu()
	{
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent ("LevelScreen", "User Interaction", "Menu", 0);
		GameManager.instance.LoadMenuScene ();
	}
}
