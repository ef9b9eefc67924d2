using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Controlls game start and stop and interacton with UI
/// </summary>
public class Game : MonoBehaviour {
    public const int ballScoreMultiplier = 100;
    public const int timeScoreMultiplier = 10;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy. The static methods use it without a check, so they
    /// must only run while a Game exists.
    /// </summary>
    public static Game instance;

    public GameObject objPause;
    public GameObject objClear;
    public GameObject objFail;
    public GameObject objTutor;

    [HideInInspector]
    public int ballCollected;

    public AudioClip winSound;
    public AudioClip failSound;

    #region private Varible
    private GameObject selectedLevelObj;
    #endregion

    #region Public
    public Level selectedLevel;
    #endregion
    
    #region events
    /// <summary>
    /// The arguments are balls collected, ball total, and true when raised by an actual collection.
    /// </summary>
    public static Action<int, int, bool> OnBallUpdated;
    public static Action OnGameStart;
    public static Action OnGamePause;
    public static Action OnGameResume;
    public static Action OnLevelClear;
    public static Action OnLevelFail;
    #endregion
    
    #region unity calls
    private void Awake()
    {
        instance = this;   
    }

    private void OnEnable()
    {
        AdController.HideBannerAdmob();
    }

    public IEnumerator Start()      //When Game Starts Level is Initialized 
    {
        // Resets the time scale so the WaitForSeconds delays below run at normal speed.
        Time.timeScale = 1;                         //Time is Set Rightly
        Application.targetFrameRate = 60;           //Set frame rate =60
        ballCollected = 0;                          //No. of Balls Collected =0;
        // The level prefab must sit in Resources/Levels under the selected LevelName.
        selectedLevelObj = Instantiate(Resources.Load("Levels/" + LevelManager.instance.selectedLevelData.LevelName) as GameObject);
        selectedLevel = selectedLevelObj.GetComponent<Level>();
        yield return new WaitForSeconds(0.5f);

        // Waits for the staggered ball setup to finish before reporting 0 of NoOfBalls.
        yield return StartCoroutine(selectedLevel.Init());         //Balls are Initialized in Level                     
        OnBallUpdated(ballCollected, selectedLevel.NoOfBalls, false);
        yield return new WaitForSeconds(0.5f); //practically after ball falls
        TimeController m_timeController = gameObject.AddComponent<TimeController>();             //Timer Starts or set time for the level
        yield return StartCoroutine(m_timeController.InitializeTimer(selectedLevel.levelTime));
        FeatureGameManager.instance.ChangeGame();

        GoogleAnalyticsV4.instance.LogScreen(new AppViewHitBuilder().SetScreenName("GameScreen"));
        Resources.UnloadUnusedAssets();
        AdController.EnableNavigationAd();
        AdController.HideBannerAdmob();

        // The tutorial shows only on level id 1 unless DontShowTutorial is set. Otherwise play
        // starts at once.
        if (LevelManager.instance.selectedLevelData.levelId == 1 && PlayerPrefs.GetInt("DontShowTutorial", 0) == 0)
            objTutor.SetActive(true);
        else
            StartGame();
    }

    public void StartGame()         //Game Starts
    {
        // Runs whether or not the tutorial was shown.
        Destroy(objTutor);
        if (OnGameStart != null)
            OnGameStart();

        AdController.HideBannerAdmob();
        PlayerController.isGameRunning = true;
        AudioManager.instance.PlaySoundClip(AudioManager.instance.bonusShown);     //Bonus Sound Plays When Game Starts
        LevelManager.instance.selectedLevelData.LevelStarted();
    }

    private void Update()
    {
        // GetKeyDown is true only on the frame the key goes down, and the pause opens only while
        // play is running.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (PlayerController.isGameRunning)
            {
                AudioManager.instance.PlaySoundClip(AudioManager.instance.click);  //Click Sound Plays When Back Button is Clicked
                GoogleAnalyticsV4.instance.LogEvent("GameScreen", "User Interaction", "Pause Back", 0);
                objPause.SetActive(true);
            }
        }
    }
    #endregion

    #region public
    public static void CollectBall(Ball ball) //Ball Collected
    {
        instance.ballCollected++;

        if (OnBallUpdated != null)
            OnBallUpdated(instance.ballCollected, instance.selectedLevel.NoOfBalls, true);

        ball.Destroy();      //Destroy Ball When it Collect

        // An exact match, so the clear fires once, when the last ball is counted.
        if (instance.ballCollected == instance.selectedLevel.NoOfBalls)
            LevelClear();           //When All Balls are Collected Level is Cleared
    }

    public static void PauseGame()    //When Screen Pauses
    {
        PlayerController.isGameRunning = false;
        AdController.ShowPuaseAd();
        instance.objPause.SetActive(true);
        instance.gameObject.GetComponent<AudioSource>().mute = true;
        GoogleAnalyticsV4.instance.LogEvent("GameScreen", "User Interaction", "Pause Game", 0);
        if (OnGamePause != null)
            OnGamePause();
    }

    public static void ResumeGame()  //Game Resume Again
    {
        instance.objPause.SetActive(false);
        AdController.HideBannerAdmob();
        PlayerController.isGameRunning = true;     
        instance.gameObject.GetComponent<AudioSource>().mute = false;  //Sound Plays Again when Resume
        if (OnGameResume != null)
            OnGameResume();
        GoogleAnalyticsV4.instance.LogScreen(new AppViewHitBuilder().SetScreenName("GameScreen"));
    }

    public static void LevelClear()  //When Game Clears
    {
        
        if (OnLevelClear != null)
            OnLevelClear();
        AudioManager.instance.PlaySoundClip(instance.winSound);    //Win Sound Plays
        // A 1.5 s delay lets the win sound play before the screen appears.
        instance.Invoke("LoadGameClearScreen", 1.5f);
    }

    void LoadGameClearScreen()
    {
        objClear.SetActive(true);
    }

    public static void LevelFail(string msg) //when Level Fails
    {
        if (OnLevelFail != null)
            OnLevelFail();
        // The message is set before the fail screen is shown after the delay.
        instance.objFail.GetComponent<GameOverScreen>().SetMsg(msg);
        AudioManager.instance.PlaySoundClip(instance.failSound);
        instance.Invoke("LoadGameFailScreen", 1.5f);
    }
    #endregion
    
    void LoadGameFailScreen()
    {
        objFail.SetActive(true);
    }

    /// <summary>
    /// The static events are cleared so handlers of destroyed objects are not called in the next
    /// game.
    /// </summary>
    private void OnDestroy()
    {
        instance = null;
        OnBallUpdated = null;
        OnLevelClear = null;
        OnLevelFail = null;
        OnGamePause = null;
        OnGameResume = null;
        OnGameStart = null;

        if (selectedLevelObj != null) //levels prefabs destroying
            Destroy(selectedLevelObj);
    }

}
