/*
 * Covers what follows a level's end: the clear and fail panels' score tally, the saved score,
 * stars and lock prefs, and the high score and leaderboard. It also covers the buttons for
 * sharing, inviting, rating, promoting another game, resetting progress and moving between levels.
 * Each test reaches its panel by scripted play and waits out the tally before pressing buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResultTests : GameTest
{
    /// <summary>
    /// Sinks only ball lastBall, so earlier ones must already be in, then waits for the clear panel
    /// and for tallySeconds; six suits short tallies, and level 20 passes 12.
    /// </summary>
    static void ClearLevel(int lastBall, float tallySeconds = 6f)
    {
        SinkBalls(lastBall, lastBall);
        WaitFor(() => Active("LevelClearPanel"));
        Do("wait " + tallySeconds);
    }

    [Fact]
    public void LevelClearTalliesSavesUnlocksSubmitsAndEnablesItsButtons()
    {
        StartLevel(1);
        SinkBalls(1, 5);
        WaitFor(() => Active("LevelClearPanel"));
        // Ten points per second left plus 100 per ball: with 60 s left that would be 600 + 500 =
        // 1100.
        int score = TimeController.timeLeft * 10 + 5 * 100;
        // Buttons stay disabled until the tally ends.
        Assert.False(Interactable("Menu"));
        Do("wait 6");
        Assert.Equal(score.ToString("000"), Text("LevelScore"));
        Assert.Equal("Level Best : " + score, Text("BestScore"));
        Assert.True(Active("ClearStar3"));
        // Level2_Locked is read with a default of 1, so 0 proves the clear stored the unlock.
        Assert.Equal(new[] { score, 3, 1, 0 }, new[] { PlayerPrefs.GetInt("Level1_Score"), PlayerPrefs.GetInt("Level1_Star"), PlayerPrefs.GetInt("Level1_Cleared"), PlayerPrefs.GetInt("Level2_Locked", 1) });
        Assert.Equal(score, GameManager.HighScore);
        Assert.Equal(score, Social.BestScore(GPGSIds.leaderboard_high_score));
        Assert.True(Interactable("Menu") && Interactable("Restart") && Interactable("LevelMap") && Interactable("Next"));
        Assert.True(Active("FBShare"));
        Assert.False(Active("Invite"));

        Do("click Share", "click FBShare", "wait 0.2");
        // Share hands the score text to an Android chooser; FBShare posts the store link and title
        // with the same text.
        Assert.Contains("[android] android.content.Intent.putExtra(android.content.Intent.EXTRA_TEXT, I am playing this fun Game and I have scored " + score + " in Level 1", Out);
        Assert.Contains("[android] com.unity3d.player.UnityPlayer.currentActivity.startActivity(android.content.Intent.createChooser())", Out);
        Assert.Contains("[facebook] share " + Constants.Play_Store_Link + " \"" + Constants.APP_Title + "\": I am playing this fun Game and I have scored " + score, Out);
        Do("click Next", "wait 1.5");
        Assert.Equal(2, LevelManager.instance.selectedLevelData.levelId);
        Assert.Contains("[scene] Game loaded", Out);
    }

    [Fact]
    public void StarsFollowTheShareOfTheLevelsMaximumScore()
    {
        StartLevel(1);
        SinkBalls(1, 4);
        // Waiting 57 s lowers the time part of the score, dropping the result from three stars to
        // two, which also shows the Invite button.
        Do("wait 57");
        ClearLevel(5);
        Assert.True(Active("ClearStar2"));
        Assert.False(Active("ClearStar3"));
        Assert.Equal(2, PlayerPrefs.GetInt("Level1_Star"));
        Assert.True(Active("Invite"));
        Do("click Invite");
        Assert.Contains("[facebook] app request \"" + Constants.APP_Title + "\": Come and play", Out);
    }

    [Fact]
    public void RatePromptChainsToTheStorePageOrAFeedbackMail()
    {
        PlayerPrefs.SetInt("FBPageLiked", 1);
        StartLevel(1);
        SinkBalls(1, 4);
        ClearLevel(5);
        Assert.False(Active("Like"));
        Do("click Rate");
        Assert.Equal("Do you Enjoy playing\nthe Game ?", Text("PopupText"));
        // Each answer needs 0.4 s before the next prompt: Yes then Yes opens this app's store
        // page, and No then Yes opens a feedback mail.
        Do("click PopupYes", "wait 0.4");
        Assert.Equal("Help us with your Valuable\nRating & Reviews!", Text("PopupText"));
        Do("click PopupYes", "wait 0.4");
        Assert.False(Active("Popup"));
        Assert.Contains("[open url] market://details?id=" + Application.identifier, Out);
        Do("click Rate", "click PopupNo", "wait 0.4");
        Assert.Equal("Would you Like to give your\nFeedback & Suggestion ?", Text("PopupText"));
        Do("click PopupYes", "wait 0.4");
        Assert.Contains("[open url] mailto:feedback@rollgame.example?subject=Feedback&body=", Out);
    }

    [Fact]
    public void LevelTwentyClearedOffersAResetThatLocksAndClearsEveryLevel()
    {
        PlayerPrefs.SetInt("Level2_Locked", 0);
        PlayerPrefs.SetInt("Level2_Score", 900);
        StartLevel(20);
        SinkBalls(1, 23);
        ClearLevel(24, 12f);
        Assert.True(Active("AllClearedMsg"));
        // Clearing the last level shows the all-cleared message instead of Next.
        Assert.False(Active("Next"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level20_Cleared"));
        Do("click Reset");
        Assert.Equal("This will Reset & Lock all Levels. Do you want to continue ?", Text("PopupText"));
        Do("click PopupNo", "wait 0.4");
        Assert.Equal(0, PlayerPrefs.GetInt("Level2_Locked"));
        Do("click Reset", "click PopupYes", "wait 0.4");
        // Yes locks levels 2 and 20 again, clears level 20's cleared flag and both saved scores,
        // and zeroes the high score.
        Assert.Equal(new[] { 1, 1, 0, 0, 0, 0 }, new[] { PlayerPrefs.GetInt("Level2_Locked"), PlayerPrefs.GetInt("Level20_Locked"), PlayerPrefs.GetInt("Level20_Cleared"), PlayerPrefs.GetInt("Level20_Score"), PlayerPrefs.GetInt("Level2_Score"), GameManager.HighScore });
        Assert.True(Active("ResetNotice"));
        Do("wait 1");
        // The notice slides up, above y = 0 after a second, and is destroyed by three seconds.
        Assert.True(Find("ResetNotice").transform.localPosition.y > 0);
        Do("wait 2");
        Assert.Null(Find("ResetNotice"));
        Do("click LevelMap", "wait 1.5");
        Assert.True(Active("Lock2"));
    }

    [Fact]
    public void LevelFailTalliesBallsSavesTheBestAndOffersNextWhenUnlocked()
    {
        PlayerPrefs.SetInt("Level3_Locked", 0);
        StartLevel(2);
        Do("hit Ball1 Hole", "wait 0.6", "hit Ball2 ShrinkHole");
        WaitFor(() => Active("LevelFailPanel"));
        Assert.Equal("Oops ! A Ball lost in Shrink Hole.", Text("FailMsg"));
        Assert.False(Interactable("Restart"));
        Do("wait 3");
        // One ball and no time score: 1 × 100 + 0 = 100, with the time part shown as 000.
        Assert.Equal(new[] { "100", "000", "100", "Level Best : 100" }, new[] { Text("BallScore"), Text("TimeScore"), Text("LevelScore"), Text("BestScore") });
        Assert.Equal(100, PlayerPrefs.GetInt("Level2_Score"));
        Assert.Equal(100, GameManager.HighScore);
        // Next is usable because level 3 was unlocked up front, in contrast with the next test.
        Assert.True(Interactable("Next") && Interactable("Restart") && Interactable("App"));
        // The App button carries the promoted game's icon and opens its store page.
        Assert.Same(FeatureGameManager.gameToPromote.sprIcon, Find("App").GetComponent<Image>().sprite);
        Do("click App", "click Share", "click Like", "wait 0.2");
        Assert.Contains("[open url] market://details?id=" + FeatureGameManager.gameToPromote.appBundle, Out);
        Assert.Contains("scored 100 in Level 2", Out);
        Assert.Contains("[open url] https://www.facebook.com/FACEBOOK_PAGE_ID_1", Out);
        Do("click Restart", "wait 1.5");
        Assert.Equal(2, LevelManager.instance.selectedLevelData.levelId);
        Assert.True(FBManager.isPageLiked);
    }

    [Fact]
    public void FailKeepsNextOffWhileTheNextLevelIsLocked()
    {
        StartLevel(1);
        Do("hit Ball1 ShrinkHole");
        WaitFor(() => Active("LevelFailPanel"));
        Do("wait 3");
        Assert.True(Interactable("Menu"));
        // Next stays disabled while level 2 is locked, so clicking it does nothing and Menu still
        // leads to the main screen.
        Assert.False(Interactable("Next"));
        Assert.Equal("000", Text("LevelScore"));
        Do("click Next", "click Menu", "wait 1.5");
        Assert.True(Active("Play"));
    }
}
