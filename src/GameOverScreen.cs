/*
 * Drives the end-of-level panel shown when a level fails. OnEnable shows an ad, locks every button
 * and fills the labels from Game and TimeController state. A separate StartProcess call then runs
 * ProcessScore, which counts the time and ball figures down to zero while the level score climbs.
 * It then saves the result through the current LevelData, re-enables the buttons and refreshes the
 * overall high score. The other handlers are button callbacks that log to analytics, then change
 * scene, share, open a store page or call FBManager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameOverScreen : MonoBehaviour
{
    public Text textBallScore;
    public Text txtLevelScore;
    public Text textTimeScore;

    public Text textBestScore;
    public Text txtfailMsg;

    public Button btnMenu;
    public Button btnLevel;
    public Button btnRestart;
    public Button btnNext;

    public Button btnShare;

    public Button btnApp;

    public Button btnInvite;
    public Button btnLike;

    int ballCatched = 0;
    int timeRemained = 0;

    int ballScore = 0;
    int timeScore = 0;
    int levelScore = 0;

    LevelData currLevel;
    LevelData nextLevel;
    AudioSource m_Audiosource;
    /// <summary>
    /// Seconds waited between counter steps in ProcessScore. It is also added to the animation
    /// timer on each step, so a count ends once that combined timer reaches one second.
    /// </summary>
    float interval = 0.01f;
    void OnEnable()
    {
        AdController.ShowGameOverAd();
        m_Audiosource = gameObject.GetComponent<AudioSource>();
        m_Audiosource.pitch = 1f;
        m_Audiosource.Stop();
        currLevel = LevelManager.instance.selectedLevelData;
        nextLevel = currLevel.GetNextLevelData();
        // The buttons stay disabled until ProcessScore has run FailLevel, so the player cannot
        // leave before the score is stored.
        btnMenu.interactable = false;
        btnLevel.interactable = false;
        btnRestart.interactable = false;
        btnNext.interactable = false;
        btnShare.interactable = false;
        btnApp.interactable = false;
        btnInvite.interactable = false;
        btnLike.interactable = false;
        SetParam();
        GoogleAnalyticsV4.instance.LogScreen(new AppViewHitBuilder().SetScreenName("GameOverScreen"));
    }

    void OnDisable()
    {
        FBManager.GetLikeStatus();
    }

    public void SetMsg(string msg)
    {
        txtfailMsg.text = msg;
    }

    void SetParam()
    {
        ballCatched = Game.instance.ballCollected;
        timeRemained = TimeController.timeLeft;        
        levelScore = 0;
        timeScore = 0;
                
        // Fixed here from the starting count, because the ProcessScore tally later drives
        // ballCatched down to zero.
        ballScore = ballCatched * Game.ballScoreMultiplier;

        textBallScore.text = ballCatched.ToString("000");
        // Shows seconds as mm:ss, e.g. 125 becomes "02:05".
        textTimeScore.text = (timeRemained / 60).ToString("00") + ":" + (timeRemained % 60).ToString("00");

        // The promote button is shown only when a promoted game exists and its isCatched flag is
        // set; its image is swapped to that game's icon sprite.
        if(FeatureGameManager.gameToPromote != null && FeatureGameManager.gameToPromote.isCatched)
        {
            btnApp.gameObject.SetActive(true);
            btnApp.GetComponent<Image>().sprite = FeatureGameManager.gameToPromote.sprIcon;
        }
        else
        {
            btnApp.gameObject.SetActive(false);
        }

        if(FBManager.isPageLiked)
        {
            btnInvite.gameObject.SetActive(true);
            btnLike.gameObject.SetActive(false);
        }
        else
        {
            btnInvite.gameObject.SetActive(false);
            btnLike.gameObject.SetActive(true);
        }
    }

    public void StartProcess()
    {
        StartCoroutine(ProcessScore());
    }
    IEnumerator ProcessScore()
    {
        int targetValue = 0;

        // Skipped entirely when no time is left, so a zero counter neither waits nor plays the
        // tick sound.
        if(timeRemained != targetValue)
        {
            yield return new WaitForSeconds(0.2f);
            if (AudioManager.instance.SoundFlag)
            {
                m_Audiosource.Play();
            }
            int originalValue = timeRemained;
            int timespan = 1;
            float timer = 0;
            while (timeRemained != targetValue)
            {
                // Mathf.Lerp clamps its fraction at 1, so the loop ends once timer reaches
                // timespan. The int cast truncates: starting from 90 with timer 0.5, the display
                // shows 45.
                timeRemained = (int)Mathf.Lerp(originalValue, targetValue, timer / timespan);
                textTimeScore.text = (timeRemained / 60).ToString("00") + ":" + (timeRemained % 60).ToString("00");
                // Pitch climbs 0.025 per step across both tallies, giving a rising tick; OnEnable
                // resets it to 1.
                m_Audiosource.pitch += 0.025f;
                timer += Time.deltaTime + interval;
                yield return new WaitForSeconds(interval);
            }
            m_Audiosource.Stop();
        }
        timeRemained = 0;

        textTimeScore.text = timeScore.ToString("000");
        levelScore = timeScore;
        txtLevelScore.text = levelScore.ToString("000");

        if (ballCatched != targetValue)
        {
            yield return new WaitForSeconds(0.2f);
            if (AudioManager.instance.SoundFlag)
            {
                m_Audiosource.Play();
            }
            int originalValue = ballCatched;
            int timespan = 1;
            float timer = 0;
            while (ballCatched != targetValue)
            {
                ballCatched = (int)Mathf.Lerp(originalValue, targetValue, timer / timespan);
                textBallScore.text = ballCatched.ToString("000");
                // The level score grows with the balls already counted off: 10 balls with 3 left
                // gives 7 times Game.ballScoreMultiplier.
                levelScore = (originalValue - ballCatched) * Game.ballScoreMultiplier;
                txtLevelScore.text = levelScore.ToString("000");
                m_Audiosource.pitch += 0.025f;
                timer += Time.deltaTime + interval;
                yield return new WaitForSeconds(interval);
            }
            m_Audiosource.Stop();
        }
        ballCatched = 0;

        textBallScore.text = ballScore.ToString("000");
        // The final totals come from values captured in SetParam, not from the animated counters,
        // which are zero by now.
        levelScore = ballScore + timeScore;
        txtLevelScore.text = levelScore.ToString("000");
        
        // FailLevel keeps only a higher score, so currLevel.levelScore below is the stored best.
        currLevel.FailLevel(levelScore);
        
        yield return new WaitForSeconds(0.2f);
                
        textBestScore.text = "Level Best : " + currLevel.levelScore.ToString("000");

        btnMenu.interactable = true;
        btnRestart.interactable = true;
        btnLevel.interactable = true;
        btnShare.interactable = true;
        btnApp.interactable = true;
        btnInvite.interactable = true;
        btnLike.interactable = true;


        // Next is enabled only when a following level exists (GetNextLevelData returns null after
        // the last one) and that level is unlocked.
        if (nextLevel != null)
        {
            if(!nextLevel.isLocked)
            {
                btnNext.interactable = true;
            }
        }

        // Recomputed after FailLevel so the sum includes this level's possibly new best.
        GameManager.CalculateHighScore();

        GoogleAnalyticsV4.instance.LogEvent("GamePlay", "Level Fail", currLevel.LevelName + txtfailMsg.text, 0);
    }
    
    void Update()
    {
        // On Android the Back key arrives as Escape. Here it sends the activity to the background
        // through UnityPlayer.currentActivity.moveTaskToBack rather than closing the panel.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
            GoogleAnalyticsV4.instance.LogEvent("GameOverScreen", "User Interaction", "Escape", 0);            
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call<bool>("moveTaskToBack", true);
        }
    }
    public void OnMenu()
    {
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent("GameOverScreen", "User Interaction", "Menu", 0);
        GameManager.instance.LoadMenuScene();
    }
    public void OnRestart()
    {
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent("GameOverScreen", "User Interaction", "Restart", 0);
        currLevel.LoadLevel();
        
    }
    public void OnLevel()
    {
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent("GameOverScreen", "User Interaction", "Level", 0);
        GameManager.instance.LoadLevelScene();
    }

    public void OnShare()
    {
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent("GameOverScreen", "User Interaction", "Share Click", 0);
        // Sharing runs 0.1 seconds later through Invoke, which finds the method by the string
        // "ShareNow", so renaming ShareNow breaks sharing.
        Invoke("ShareNow", 0.1f);
    }

    private void ShareNow()
    {
        // Reports the level's stored best score, read through LevelManager rather than from the
        // tally just shown.
        string shareText = "I am playing this Awesome Game and I have scored " + LevelManager.instance.selectedLevelData.levelScore 
            + " in Level " + LevelManager.instance.selectedLevelData.levelId 
            + ", Can you beat that? Try it. Its really Awesome!!!\nhttps://play.google.com/store/apps/details?id=com.soldera.rolltheball";
        UtilityFunc.Share(shareText);
    }

    public void OnNext()
    {
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent("GameOverScreen", "User Interaction", "Next Click", 0);

        // These are the same checks that set btnNext's state. If the next level is null or locked,
        // a click only plays the sound and logs the event.
        if (nextLevel != null)
        {
            if (!nextLevel.isLocked)
            {
                nextLevel.LoadLevel();
            }
        }
    }

    public void OpenApp()
    {
        if(FeatureGameManager.gameToPromote == null)
        {
            return;
        }
        // On platforms other than Android and iPhone the URL stays empty.
        string appUrl = string.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {
            appUrl = "market://details?id="+ FeatureGameManager.gameToPromote.appBundle;
        }
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            appUrl = FeatureGameManager.gameToPromote.iosStoreLink;
        }

        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent("GameOverScreen", "User Interaction", "Promote Click", 0);
        Application.OpenURL(appUrl);
    }

    public void OnFBInvite()
    {
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent("GameOverScreen", "User Interaction", "FB Invite Click", 0);
        FBManager.Invite();
    }

    public void OnFBLike()
    {
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent("GameOverScreen", "User Interaction", "FB Like Click", 0);
        FBManager.LikeObject("FACEBOOK_PAGE_ID_1");
    }
}
