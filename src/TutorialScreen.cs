/*
 * Tutorial popup that stores the user's don't-show choice. OnCheck records the toggle state;
 * OnClose hides the popup and starts the game. Hiding runs OnDisable, which writes
 * DontShowTutorial to PlayerPrefs as 1 or 0 and logs the game screen.
 */
using UnityEngine;

public class TutorialScreen : MonoBehaviour {
    private bool flag;
    void OnEnable() {
      
        GoogleAnalyticsV4.instance.LogScreen(new AppViewHitBuilder()
                                   .SetScreenName("TutorialScreen"));
    }

    void OnDisable()
    {
        if(flag)
        {
            PlayerPrefs.SetInt("DontShowTutorial", 1);
            GoogleAnalyticsV4.instance.LogEvent("Tutorial", "Check Status", flag.ToString(), 0);
        }
        else
        {
            PlayerPrefs.SetInt("DontShowTutorial", 0);
        }
        GoogleAnalyticsV4.instance.LogScreen(new AppViewHitBuilder()
                                   .SetScreenName("GameScreen"));
    }

    public void OnClose()
    {
		AudioManager.instance.PlaySoundClip (AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent("TutorialScreen"
                            , "User Interaction", "Close",0);
        // SetActive(false) runs OnDisable at once, so the preference is saved before StartGame
        // runs.
        gameObject.SetActive(false);
        Game.instance.StartGame();
    }

    public void OnCheck(bool _flag)
    {
        flag = _flag;
        GoogleAnalyticsV4.instance.LogEvent("TutorialScreen"
                    , "User Interaction", "Tutorial Flag:" + _flag, 0);
    }
}
