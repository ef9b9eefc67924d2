/*
 * Persistent singleton for scene flow and the save summary. On Awake it can wipe all PlayerPrefs,
 * registers itself in the static instance, survives scene loads and raises a stored launch
 * counter; Start then sends the player to the menu. Each Load*Scene method hides the banner ad and
 * starts a coroutine that waits for the ScreenFader fade before calling SceneManager.LoadScene.
 * The high score is not tracked on its own but rebuilt from the per-level score keys that
 * LevelData writes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public bool Reset;
    static AndroidJavaClass jc;

    const string STRHIGHSCORE = "HIGHSCORE";
    const string GAMELAUNCHSTR = "GameLaunch";

    public static int HighScore
    {
        get
        {
            return PlayerPrefs.GetInt(STRHIGHSCORE, 0);
        }
        set
        {
            PlayerPrefs.SetInt(STRHIGHSCORE, value);
            
        }
    }
    void Awake()
    {
        // The wipe runs before the launch counter is read, so with Reset set the count starts
        // again at 1.
        if (Reset)
        {
            PlayerPrefs.DeleteAll();
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        PlayerPrefs.SetInt(GAMELAUNCHSTR, GameLaunchCount() + 1);        
    }
    public int GameLaunchCount()
    {
        return PlayerPrefs.GetInt(GAMELAUNCHSTR, 0);
    }

    public static void CalculateHighScore()
    {
        int score = 0;
        // Loops over ids 1 through TotalLevel inclusive, matching keys built as "Level" + id +
        // "_Score", e.g. "Level3_Score"; a level never scored adds 0.
        for (int i = 1; i < (LevelManager.TotalLevel+1); i++)
        {
            string levelPost = LevelManager.Prefix + i;
            score += PlayerPrefs.GetInt(levelPost + LevelManager.ScorePostStr, 0);
            
        }

        HighScore = score;
        GPGSManager.SubmitScore(HighScore);
    }
    void Start()
    {
        LoadMenuScene();
    }
    public void LoadMenuScene()
    {        
        AdController.HideBannerAdmob();
        StartCoroutine(LoadMenu());      
    }

    IEnumerator LoadMenu()
    {
        yield return StartCoroutine(ScreenFader.instance.Fade(ScreenFader.FadeDirection.FadeIn));
        SceneManager.LoadScene("Menu");
    }

    public void LoadLevelScene()
    {
        AdController.HideBannerAdmob();
        StartCoroutine(LoadLevel());
    }

    IEnumerator LoadLevel()
    {
        yield return StartCoroutine(ScreenFader.instance.Fade(ScreenFader.FadeDirection.FadeIn));
        SceneManager.LoadScene("Level");
    }

    public void LoadGameScene()
    {
        AdController.HideBannerAdmob();
        StartCoroutine(LoadGame());
    }

    IEnumerator LoadGame()
    {
        yield return StartCoroutine(ScreenFader.instance.Fade(ScreenFader.FadeDirection.FadeIn));
        SceneManager.LoadScene("Game");
    }
}
