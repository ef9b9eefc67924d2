/*
 * Runs the pause overlay. Enabling it freezes the game with time scale 0, plays the open
 * animation, syncs the music icon and shows a banner; disabling it restores time scale 1 and hides
 * the banner. Resume plays the close animation and resumes the game after a real-time wait, while
 * restart, menu and level restore time scale themselves before loading. Escape sends the Android
 * activity to the background instead of quitting.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PauseScreen : MonoBehaviour {

    public Image musicImage;
    public Sprite musicOn;
    public Sprite musicOff;

	void OnEnable ()
    {
		Time.timeScale = 0;
		GetComponent<Animator>().Play("PauseIn");
        if(AudioManager.instance.SoundFlag)
			musicImage.sprite = musicOn;
        else
			musicImage.sprite = musicOff;
        // Send a screen view.
        GoogleAnalyticsV4.instance.LogScreen (new AppViewHitBuilder ()
            .SetScreenName ("PauseScreen"));
        AdController.ShowBannerAdmob ();
	}

    void OnDisable()
    {
        Time.timeScale = 1;
        AdController.HideBannerAdmob ();
    }

    void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
            AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
            GoogleAnalyticsV4.instance.LogEvent ("PauseScreen", "User Interaction", "Escape", 0);
			AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
			ca.Call<bool>("moveTaskToBack", true);
		}
	}

    public void OnMusic()
    {
		AudioManager.instance.SoundFlag = !AudioManager.instance.SoundFlag;
		if (AudioManager.instance.SoundFlag)
			musicImage.sprite = musicOn;
        else
			musicImage.sprite = musicOff;
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent ("PauseScreen", "User Interaction", "Music:" + AudioManager.instance.SoundFlag.ToString (), 0);
    }

	public void OnResume()
    {
        AdController.HideBannerAdmob ();
		GetComponent<Animator>().Play("PauseOut");
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent ("PauseScreen", "User Interaction", "Resume Game", 0);
        StartCoroutine (ResumeOver ());
	}

    IEnumerator ResumeOver()
	{
		// A real-time wait is required because timeScale is still 0 here, and a scaled
		// WaitForSeconds would never finish. It gives PauseOut 0.4 s to play before
		// Game.ResumeGame runs.
		yield return new WaitForSecondsRealtime (0.4f);
        Game.ResumeGame ();
    }
	public void OnRestart()
	{
        // Time scale is set back to 1 before the level loads, so play does not begin frozen.
        Time.timeScale = 1;
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent ("PauseScreen", "User Interaction", "Restart Game", 0);
        LevelManager.instance.selectedLevelData.LoadLevel ();
	}

	public void OnMenu()
	{
		Time.timeScale = 1;
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent ("PauseScreen", "User Interaction", "Menu", 0);
		GameManager.instance.LoadMenuScene ();
    }

	public void OnLevel()
	{
		Time.timeScale = 1;
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent ("PauseScreen", "User Interaction", "Level", 0);
		GameManager.instance.LoadLevelScene ();
	}
}
