using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Games.Navigation.Panels;
#if UNITY_ANDROID
using Facebook.Unity;
#endif
using System.Collections;
public class LevelClearScreen : MonoBehaviour
{
    public GameObject objBall;
    public GameObject objTime;
    public GameObject objMsg;
    public GameObject objResetPanel;
    public Text textBallScore;
    public Text txtLevelScore;
    public Text textTimeScore;
    public Text textBestScore;

    public GameObject[] stars;
    public Button btnMenu;
    public Button btnLevel;
    public Button btnRestart;
    public Button btnNext;
    public Button btnShare;
    public Button btnReset;
    public Button btnRate;
    public Button btnLike;
    public Button btnInvite;
    public Button btnFBShare;

    private int ballCatched;
    private int timeRemained;
    private int ballScore;
    private int timeScore;
    private int levelScore;
    private int starcount = 0;
    private LevelData currLevel;
    private LevelData nextLevel;
    private AudioSource m_Audiosource;
    public PopupPrompt m_Popup;
    float interval = 0.01f;
    void OnEnable()
    {
        AdController.ShowGameOverAd();
        m_Audiosource = gameObject.GetComponent<AudioSource> ();
        m_Audiosource.pitch = 1f;
        m_Audiosource.Stop();
        btnMenu.interactable = false;
        btnLevel.interactable = false;
        btnRestart.interactable = false;
        btnNext.interactable = false;
        btnShare.interactable = false;  
        btnRate.interactable  = false; 
        btnLike.interactable  = false; 
        btnInvite.interactable  = false; 
        btnFBShare.interactable  = false; 
        objMsg.SetActive (false); 
        currLevel = LevelManager.instance.selectedLevelData;
        nextLevel = currLevel.GetNextLevelData ();
        if (nextLevel != null) {
            nextLevel.UnLockLevel();
        }

        if (currLevel.levelId == LevelManager.TotalLevel) {
            objTime.GetComponent<RectTransform> ().localPosition = new Vector3 (-170, 60, 0);
            objBall.GetComponent<RectTransform> ().localPosition = new Vector3 (170, 60, 0);
        }

        SetParam ();
        // Send a screen view.
        GoogleAnalyticsV4.instance.LogScreen (new AppViewHitBuilder ()
            .SetScreenName ("LevelClearScreen"));
    }

    void OnDisable()
    {
        FBManager.GetLikeStatus ();
    }

    void SetParam()
    {
        ballCatched = Game.instance.ballCollected;
        timeRemained = TimeController.timeLeft;
        levelScore = starcount = 0;

        timeScore = timeRemained * Game.timeScoreMultiplier;
        ballScore = ballCatched * Game.ballScoreMultiplier;

        textBallScore.text = ballCatched.ToString ("000");
        textTimeScore.text = (timeRemained / 60).ToString("00") + ":" + (timeRemained % 60).ToString("00");
        int maxScore = Game.instance.selectedLevel.NoOfBalls * Game.ballScoreMultiplier + Game.instance.selectedLevel.levelTime * Game.timeScoreMultiplier;
        int score = timeScore + ballScore;
        if (score > maxScore * 0.6f)
            starcount = 3;
        else if (score > maxScore * 0.3f)
            starcount = 2;
        else if (score > maxScore * 0.1f)
            starcount = 1;

        if (FBManager.isPageLiked) {
            btnRate.gameObject.SetActive (true);
            btnLike.gameObject.SetActive (false);
        } else {
            if (Random.Range (0, 200) % 5 == 0) {
                btnRate.gameObject.SetActive (false);
                btnLike.gameObject.SetActive (true);
            } else {
                btnRate.gameObject.SetActive (true);
                btnLike.gameObject.SetActive (false);
            }
        }

        if (starcount == 3) {
            btnFBShare.gameObject.SetActive (true);
            btnInvite.gameObject.SetActive (false);
        } else {
            btnFBShare.gameObject.SetActive (false);
            btnInvite.gameObject.SetActive (true);
        }
    }

    public void StartProcess()
    {
        StartCoroutine (ProcessScore());
    }

    IEnumerator ProcessScore()
    {
        int targetValue = 0;
        // Animate 
        if (timeRemained != targetValue) {
            yield return new WaitForSeconds (0.2f);
			if(AudioManager.instance.SoundFlag)
				m_Audiosource.Play ();
            int originalValue = timeRemained;
            int timespan = originalValue / 50 > 0 ? originalValue/50 : 1;
            float timer = 0f;
            while (timeRemained != targetValue) {
                timeRemained = (int)Mathf.Lerp (originalValue, targetValue, timer / timespan);
                textTimeScore.text = (timeRemained / 60).ToString("00") + ":" + (timeRemained % 60).ToString("00");
                levelScore = (originalValue - timeRemained) * Game.timeScoreMultiplier;
                txtLevelScore.text = levelScore.ToString("000");
                m_Audiosource.pitch += 0.025f;
                timer += Time.deltaTime + interval;
                yield return new WaitForSeconds (interval);
            }
            m_Audiosource.Stop ();
        }
        timeRemained = 0;
        textTimeScore.text = timeScore.ToString ("000");
        levelScore = timeScore;
        txtLevelScore.text = levelScore.ToString("000");

        if (ballCatched != targetValue) {
            yield return new WaitForSeconds (0.2f);
			if(AudioManager.instance.SoundFlag)
				m_Audiosource.Play ();
            int originalValue = ballCatched;
            int timespan = originalValue/14 > 0 ? originalValue/14 : 1;
            float timer = 0f;
            while (ballCatched != targetValue) {
                ballCatched = (int)Mathf.Lerp (originalValue, targetValue, timer / timespan);
                textBallScore.text = ballCatched.ToString ("000");
                levelScore = timeScore + (originalValue - ballCatched) * Game.ballScoreMultiplier;
                txtLevelScore.text = levelScore.ToString("000");
                m_Audiosource.pitch += 0.025f;
                timer += Time.deltaTime + interval;
                yield return new WaitForSeconds (interval);
            }
            m_Audiosource.Stop ();
        }
        ballCatched = 0;
        textBallScore.text = ballScore.ToString ("000");
        levelScore = ballScore + timeScore;
        txtLevelScore.text = levelScore.ToString("000");
        currLevel.ClearLevel(levelScore, starcount);
        yield return new WaitForSeconds (0.2f);
        textBestScore.text = "Level Best : " + currLevel.levelScore.ToString("000");
        for (int i = 0; i < starcount; i++) {
            stars [i].SetActive (true);
            yield return new WaitForSeconds (0.5f);
        }

        btnMenu.interactable = true;
        btnRestart.interactable = true;
        btnLevel.interactable = true;
        btnShare.interactable = true;
        btnRate.interactable = true;
        btnLike.interactable = true;
        btnInvite.interactable = true;
        btnFBShare.interactable = true;

        if (currLevel.levelId == LevelManager.TotalLevel) {
            objMsg.SetActive (true);
            btnNext.gameObject.SetActive (false);
            btnReset.gameObject.SetActive (true);
        } else {
            if(nextLevel != null && !nextLevel.isLocked)
                btnNext.interactable = true;
        }
        GameManager.CalculateHighScore ();
        string txtresult = "Level:" + currLevel.levelId.ToString () + ",Star:" + currLevel.starCount.ToString () + ",Score:" + levelScore.ToString () + ",High:" + currLevel.levelScore.ToString ();
        GoogleAnalyticsV4.instance.LogEvent ("GamePlay", "Level Clear",txtresult , 0);
    }

    void Update()
    {
        if (Input.GetKeyDown (KeyCode.Escape)) {
            AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
            GoogleAnalyticsV4.instance.LogEvent ("LevelClearScreen", "User Interaction", "Escape", 0);
            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
            ca.Call<bool>("moveTaskToBack", true);
        }
    }
    public void OnMenu()
    {
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent ("LevelClearScreen", "User Interaction", "Menu", 0);
        GameManager.instance.LoadMenuScene ();
    }
    public void OnRestart()
    {
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent ("LevelClearScreen", "User Interaction", "Restart", 0);
        currLevel.LoadLevel ();
    }

    public void OnLevel(string fromscreen)
    {
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent ("LevelClearScreen", "User Interaction", "Level", 0);
        GameManager.instance.LoadLevelScene ();
    }

    public void OnShare()
    {
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent ("LevelClearScreen", "User Interaction", "Share", 0);
		Invoke ("ShareNow", 0.1f);
    }

	void ShareNow()
	{
		string msg = "I am playing this fun Game and I have scored " + LevelManager.instance.selectedLevelData.levelScore + " in Level " + LevelManager.instance.selectedLevelData.levelId +
			", Can you beat that? Try it. This game is really Exciting & Fun!!!!!!\nhttps://play.google.com/store/apps/details?id=com.example.rolltheball";
		UtilityFunc.Share(msg);
	}

    public void OnNext()
    {
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent ("LevelClearScreen", "User Interaction", "Next", 0);
        if(nextLevel != null && !nextLevel.isLocked)
           nextLevel .LoadLevel ();
    }

    public void OnReset()
    {
        m_Popup.LaunchPanel ("This will Reset & Lock all Levels. Do you want to continue ?", "Reset", "Back", OnResetResult);
        GoogleAnalyticsV4.instance.LogEvent ("LevelClearScreen", "User Interaction", "Reset Dialogue", 0);
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
    }

    public void OnResetResult(PopupResult result)
    {
        if (result == PopupResult.yes) {
            ResetLevels ();
            GoogleAnalyticsV4.instance.LogEvent ("LevelClearScreen", "Game Reset", "Reset Succ", 0);
        } else {
            GoogleAnalyticsV4.instance.LogEvent ("LevelClearScreen", "User Interaction", "Reset:No", 0);
        }
    }

    public void ResetLevels()
    {
        for (int i = 1; i < LevelManager.TotalLevel + 1; i++) {
            string levelName = LevelManager.Prefix + i.ToString ();
            if (i > 1)
                PlayerPrefs.SetInt (levelName + LevelManager.LockPostStr, 1);
            PlayerPrefs.SetInt (levelName + LevelManager.ClearPostStr, 0);
            PlayerPrefs.SetInt (levelName + LevelManager.ScorePostStr, 0);
            PlayerPrefs.SetInt (levelName + LevelManager.StarPostStr, 0);
        }
        GameManager.HighScore = 0;
        objResetPanel.SetActive (true);
    }

    public void OnRatePrompt()
    {
        GoogleAnalyticsV4.instance.LogEvent ("LevelClearScreen", "User Interaction", "Rate Dialogue", 0);
        m_Popup.LaunchPanel ("Do you Enjoy playing\nthe Game ?", "Yes, Like It!", "Not Much!", OnPromptResult);
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
    }

    public void OnPromptResult(PopupResult result)
    {
        if (result == PopupResult.yes) {
            GoogleAnalyticsV4.instance.LogEvent ("LevelClearScreen", "User Interaction", "Review Dialogue", 0);
            m_Popup.LaunchPanel ("Help us with your Valuable\nRating & Reviews!", "Rate Now!", "Not Now!", OnRatePromptResult);
        } else {
            GoogleAnalyticsV4.instance.LogEvent ("LevelClearScreen", "User Interaction", "Feedback Dialogue", 0);
            m_Popup.LaunchPanel ("Would you Like to give your\nFeedback & Suggestion ?", "Write Us!", "No Thanks!", OnFeedbackPromptResult);
        }
    }

    public void OnRatePromptResult(PopupResult result)
    {
        if (result == PopupResult.yes) {
            UtilityFunc.RateApp ();
            GoogleAnalyticsV4.instance.LogEvent ("LevelClearScreen", "User Interaction", "Review Present", 0);
        }
        else
            GoogleAnalyticsV4.instance.LogEvent ("LevelClearScreen", "User Interaction", "Review Reject", 0);
    }

    public void OnFeedbackPromptResult(PopupResult result)
    {
        if (result == PopupResult.yes) {
            UtilityFunc.OpenMail ("feedback@rollgame.example", "Feedback");
            GoogleAnalyticsV4.instance.LogEvent ("LevelClearScreen", "User Interaction", "Mail Present", 0);
        }
        else
            GoogleAnalyticsV4.instance.LogEvent ("LevelClearScreen", "User Interaction", "Mail Reject", 0);
    }

    public void OnFBInvite()
    {
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent ("LevelClearScreen", "User Interaction", "FB Invite Click", 0);
        FBManager.Invite ();
    }

    public void OnFBLike()
    {
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        GoogleAnalyticsV4.instance.LogEvent ("LevelClearScreen", "User Interaction", "FB Like Click", 0);
        FBManager.LikeObject ("YOUR_FACEBOOK_PAGE_ID");
    }

    public void OnFBShare()
    {
        AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
        string msg = "I am playing this fun Game and I have scored " + LevelManager.instance.selectedLevelData.levelScore + " in Level " + LevelManager.instance.selectedLevelData.levelId +
                     ", Can you beat that? Try it. This game is really Exciting & Fun!!!";
        FBManager.ShareLink (msg);
        GoogleAnalyticsV4.instance.LogEvent ("LevelClearScreen", "User Interaction", "FB Share Click", 0);
    }
}
