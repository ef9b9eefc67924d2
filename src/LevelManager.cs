/*
 * Holds the level count, the key names and each level's save data. LevelManager is a persistent
 * singleton that carries the selected level and an unlock-all switch. LevelData reads score, stars
 * and the cleared and lock flags from PlayerPrefs keys built as Prefix + id + suffix. It writes
 * back only better values and selects itself before GameManager loads the game scene.
 */
using UnityEngine;
using System;

public class LevelManager : MonoBehaviour
{
    public const int TotalLevel = 20;

    public const string Prefix = "Level";
    public const string LockPostStr = "_Locked";
    public const string ScorePostStr = "_Score";
    public const string StarPostStr = "_Star";
    public const string ClearPostStr = "_Cleared";

    public static LevelManager instance;
    public LevelData selectedLevelData;
    public bool allUnlock;    

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);       
    }    
}

public class LevelData
{
    public string LevelName;
    public int levelId;
    public int levelScore;
    public int starCount;
    public bool isLocked;
    public bool isLevelCleared;

    /// <summary>
    /// IsLevelLocked reads LevelManager.instance, so a LevelManager must have run Awake before any
    /// LevelData is built.
    /// </summary>
    public LevelData(int id)
    {
        levelId = id;
        LevelName = LevelManager.Prefix + levelId;

        levelScore = PlayerPrefs.GetInt(LevelName + LevelManager.ScorePostStr, 0);
        starCount = PlayerPrefs.GetInt(LevelName + LevelManager.StarPostStr, 0);
        // The cleared flag is stored as 0 or 1, and any nonzero value reads as true.
        isLevelCleared = Convert.ToBoolean(PlayerPrefs.GetInt(LevelName + LevelManager.ClearPostStr, 0));
        
        isLocked = IsLevelLocked();
    }

    bool IsLevelLocked()
    {
        if(LevelManager.instance.allUnlock)
        {
            return false;
        }

        if(levelId == 1)
        {
            return false;
        }
        
        // The lock key defaults to 1, so every level after the first stays locked until
        // UnLockLevel writes 0 to it.
        if(PlayerPrefs.GetInt(LevelName + LevelManager.LockPostStr, 1) == 1)
        {
            return true;
        }

        return false;
    }
    public void LoadLevel()
    {
        // Set before the scene change so the game and game-over screens find this level in
        // selectedLevelData.
        LevelManager.instance.selectedLevelData = this;
        GameManager.instance.LoadGameScene();        
    }
    public void LevelStarted()
    {
        if(isLevelCleared)
        {
            GoogleAnalyticsV4.instance.LogEvent("Level Progression", "Repeat-Start", LevelName, 0);
            return;
        }
        
        GoogleAnalyticsV4.instance.LogEvent("Level Progression", "Start", LevelName, 0);
    }

    public void FailLevel(int score)
    {
        // Only a strictly higher score is written, so an equal or lower result keeps the saved
        // best.
        if(score > levelScore)
        {
            levelScore = score;
            PlayerPrefs.SetInt(LevelName + LevelManager.ScorePostStr, levelScore);
        }

        GoogleAnalyticsV4.instance.LogEvent("Level Progression","Failed", LevelName, 0);
    }

    public void ClearLevel(int score , int star)
    {
        // Cleared is recorded on every call, even when neither the score nor the stars improve.
        PlayerPrefs.SetInt(LevelName + LevelManager.ClearPostStr, 1);
        isLevelCleared = true;

        if(score > levelScore)
        {
            levelScore = score;
            PlayerPrefs.SetInt(LevelName + LevelManager.ScorePostStr, levelScore);
        }

        if (star > starCount)
        {
            starCount = star;
            PlayerPrefs.SetInt(LevelName + LevelManager.StarPostStr, starCount);
        }

        GoogleAnalyticsV4.instance.LogEvent("Level Progression", "Cleared", LevelName, 0);
    }

    public void UnLockLevel()
    {
        PlayerPrefs.SetInt(LevelName + LevelManager.LockPostStr, 0);
        isLocked = IsLevelLocked();
        GoogleAnalyticsV4.instance.LogEvent("Level Progression", "Unlocked", LevelName, 0);
    }

    
    public LevelData GetNextLevelData()
    {
        // Builds a fresh object from storage instead of reusing one, so it reflects the current
        // saved values; for level 20 it returns null.
        if(levelId < LevelManager.TotalLevel)
        {
            return new LevelData(levelId + 1);
        }
        return null;
    }
}
