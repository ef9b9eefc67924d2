/*
 * Tests the level-select map that the menu's Play button opens. Each test writes saved progress
 * into PlayerPrefs, then launches and checks the map: tile scores, stars and locks, how far the
 * scrolling Content sits and how wide it is, and what clicking a tile or the leaderboard does. The
 * last two tests check the LevelData rules that read and write that progress. The GameTest base
 * starts every test afresh and fails it if a script threw.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelMapTests : GameTest
{
    static void OpenMap(int launch = 1)
    {
        Launch(launch);
        Do("click Play", "wait 1.5");
    }

    /// <summary>
    /// The Content's x offset is how far the map has scrolled, and the tests compare it to exact
    /// values.
    /// </summary>
    static float ContentX { get { return Find("Content").GetComponent<RectTransform>().anchoredPosition3D.x; } }

    [Fact]
    public void TilesShowSavedProgressAndTheViewCentresOnTheNextLevel()
    {
        PlayerPrefs.SetInt("Level1_Score", 1234);
        PlayerPrefs.SetInt("Level1_Star", 2);
        PlayerPrefs.SetInt("Level1_Cleared", 1);
        PlayerPrefs.SetInt("Level2_Locked", 0);
        GameManager.HighScore = 1234;
        OpenMap();
        Assert.Equal("1234", Text("Score1"));
        Assert.Equal("1234", Text("TotalScore"));
        // Two saved stars for level 1 fill the first two star images and leave the third with no
        // sprite.
        Assert.Equal(new[] { "Star", "Star", null }, new[] { "Star1a", "Star1b", "Star1c" }.Select(s => Find(s).GetComponent<Image>().sprite?.name));
        Assert.Equal("000", Text("Score2"));
        Assert.False(Active("Lock2"));
        Assert.True(Active("Lock3"));
        Assert.False(Active("Score3"));
        Assert.False(Active("Star3a"));
        Assert.Equal(0f, ContentX);
    }

    [Fact]
    public void ScrollIsClampedToTheContentAndUsesFullWidthWhenAllAreCleared()
    {
        PlayerPrefs.SetInt("Level10_Locked", 0);
        for (int n = 1; n < 10; n++)
            PlayerPrefs.SetInt("Level" + n + "_Cleared", 1);
        OpenMap();
        Assert.Equal(2750f, Find("Content").GetComponent<RectTransform>().sizeDelta.x);
        Assert.Equal(125f, ContentX);

        // Restarts the game as the base constructor does before each test, so the 20-level case
        // begins from a fresh launch.
        Host.Reset();
        PlayerPrefs.SetInt("Level20_Locked", 0);
        for (int n = 1; n < 20; n++)
            PlayerPrefs.SetInt("Level" + n + "_Cleared", 1);
        OpenMap();
        Assert.Equal(-2125f, ContentX);

        // The map is reopened through the menu so that it is built again after level 20 is marked
        // cleared.
        PlayerPrefs.SetInt("Level20_Cleared", 1);
        Do("click Menu", "wait 1.5", "click Play", "wait 1.5");
        Assert.Equal(5000f, Find("Content").GetComponent<RectTransform>().sizeDelta.x);
        Assert.Equal(2125f, ContentX);
    }

    [Fact]
    public void UnlockedTileLoadsItsLevelAndALockedOneDoesNothing()
    {
        PlayerPrefs.SetInt("Level2_Locked", 0);
        OpenMap();
        Do("click Level3");
        Assert.Contains("Level3 is not interactable", Out);
        // Calling the handler directly skips the button's interactable check, so the assertion
        // below shows that the tile itself refuses to load a locked level.
        Find("Level3").GetComponent<LevelMap>().OnLevelClicked();
        Do("wait 1.5");
        Assert.DoesNotContain("[scene] Game loaded", Out);
        Do("click Level2", "wait 1.5");
        Assert.Contains("[scene] Game loaded", Out);
        Assert.Equal(2, LevelManager.instance.selectedLevelData.levelId);
    }

    [Fact]
    public void LeaderboardShowsTheSubmittedHighScoreAndMenuReturns()
    {
        PlayerPrefs.SetInt("Level1_Score", 700);
        PlayerPrefs.SetInt("Level5_Score", 1100);
        // The high score is the sum of the per-level scores: 700 + 1100 = 1800.
        GameManager.CalculateHighScore();
        Assert.Equal(1800, GameManager.HighScore);
        OpenMap();
        Do("click Leaderboard", "wait 0.2");
        Assert.Contains("[leaderboard] shown", Out);
        Assert.Contains("[leaderboard] " + GPGSIds.leaderboard_high_score + ": 1800", Out);
        Do("click Menu", "wait 1.5");
        Assert.True(Active("Play"));
    }

    [Fact]
    public void LevelDataLockRules()
    {
        Launch();
        Assert.False(new LevelData(1).isLocked);
        LevelData second = new LevelData(2);
        Assert.True(second.isLocked);
        second.UnLockLevel();
        Assert.False(second.isLocked);
        // A new LevelData for level 2 is unlocked too, so UnLockLevel saved the change and did not
        // only set the field.
        Assert.False(new LevelData(2).isLocked);
        Assert.Null(new LevelData(20).GetNextLevelData());
        Assert.Equal(20, new LevelData(19).GetNextLevelData().levelId);
        LevelManager.instance.allUnlock = true;
        Assert.False(new LevelData(7).isLocked);
    }

    [Fact]
    public void LevelDataKeepsTheBestScoreAndStars()
    {
        Launch();
        LevelData level = new LevelData(4);
        level.ClearLevel(900, 2);
        // A lower score with more stars keeps 900 but raises the stars to 3. The failed 800 below
        // lowers neither and leaves the level cleared, while the failed 1000 later still raises
        // the best score.
        level.ClearLevel(500, 3);
        level.FailLevel(800);
        LevelData saved = new LevelData(4);
        Assert.Equal(900, saved.levelScore);
        Assert.Equal(3, saved.starCount);
        Assert.True(saved.isLevelCleared);
        level.FailLevel(1000);
        Assert.Equal(1000, new LevelData(4).levelScore);
    }
}
