/*
 * Plays levels through scripted steps (clicks, waits, tilts and collisions) and checks the text,
 * panels, physics, sounds and prefs that follow. The tests cover ball release in batches, the
 * mapping from tilt to gravity, sinking into holes and the shrink hole, the countdown with its
 * alert and time bonus, the tutorial and the pause menu. Wait lengths matter, since many checks
 * fall inside or just after the game's own delays.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    [Fact]
    public void LevelStartSetsBallsGoingFillsTheTimerAndTitles()
    {
        StartLevel(3);
        Assert.NotNull(Find("Level3(Clone)"));
        Assert.Equal("Level 3", Text("Title"));
        Assert.Equal("00 / 07", Text("Balls"));
        Assert.Equal("01 : 50", Text("Timer"));
        Assert.Equal(110, TimeController.timeLeft);
        Assert.True(PlayerController.isGameRunning);
        Assert.True(Interactable("Pause"));
    }

    [Fact]
    public void BallsAreSetGoingInBatchesOfFiveWithTheRemainderLast()
    {
        PlayerPrefs.SetInt("DontShowTutorial", 1);
        PlayerPrefs.SetInt("Level7_Locked", 0);
        Launch();
        Do("click Play", "wait 1.5", "click Level7");
        WaitFor(() => Find("Level7(Clone)") != null);
        Do("wait 0.6");
        Rigidbody2D[] balls = Find("Level7(Clone)").GetComponentsInChildren<Rigidbody2D>();
        bool[] going = balls.Select(b => b.constraints == RigidbodyConstraints2D.FreezeRotation).ToArray();
        // At 0.6 s only indexes 0 and 5, the first ball of each of the first two batches, have
        // their constraints reduced to FreezeRotation, matching the counter's 02; by 1.4 s both
        // batches of five are out, and the eleventh, the remainder, follows by 1.6 s.
        Assert.Equal(new[] { true, false, false, false, false, true, false, false, false, false, false }, going);
        Assert.Equal("00 / 02", Text("Balls"));
        Do("wait 0.8");
        Assert.Equal("00 / 10", Text("Balls"));
        Do("wait 0.2");
        Assert.Equal("00 / 11", Text("Balls"));
        Assert.True(Find("Spark11").activeSelf);
    }

    [Fact]
    public void TutorialOnLevelOneUntilDontShowIsTicked()
    {
        Launch();
        Do("click Play", "wait 1.5", "click Level1", "wait 5");
        Assert.True(Active("Tutorial"));
        Assert.False(PlayerController.isGameRunning);
        Do("toggle DontShow", "click TutorialClose");
        // Ticking plays the toggle clip as a one-shot; closing then starts play, destroys the
        // panel and saves the tick, which the restart below reads so level 1 runs without the
        // tutorial.
        Assert.Contains(Find("AudioManager").GetComponent<AudioSource>().oneShots, c => c.name == "toggle");
        Assert.True(PlayerController.isGameRunning);
        Assert.Null(Find("Tutorial"));
        Assert.Equal(1, PlayerPrefs.GetInt("DontShowTutorial"));
        Do("click Pause", "click Restart", "wait 5");
        Assert.False(Active("Tutorial"));
        Assert.True(PlayerController.isGameRunning);
    }

    [Fact]
    public void TutorialClosedWithoutTheTickShowsAgain()
    {
        PlayerPrefs.SetInt("DontShowTutorial", 1);
        Launch();
        Do("click Play", "wait 1.5", "click Level1", "wait 5");
        Assert.False(Active("Tutorial"));
        // Clearing the pref before the restart brings the tutorial back, and closing it unticked
        // leaves 0 stored.
        PlayerPrefs.SetInt("DontShowTutorial", 0);
        Do("click Pause", "click Restart", "wait 5", "click TutorialClose");
        Assert.Equal(0, PlayerPrefs.GetInt("DontShowTutorial"));
    }

    [Fact]
    public void TiltSetsGravityOnlyWhilePlayRuns()
    {
        StartLevel(1);
        Do("tilt 0.3 0.2 -0.7");
        Assert.Equal("(6.0, 10.0)", Physics2D.gravity.ToString());
        Do("tilt -0.25 -0.5 -0.9");
        Assert.Equal("(-4.0, 3.9)", Physics2D.gravity.ToString());
        Do("click Pause", "wait 0.1");
        Assert.Equal("(0.0, 0.0)", Physics2D.gravity.ToString());
    }

    [Fact]
    public void TiltIsMeasuredFromTheCalibrationAndScaledBySpeed()
    {
        // Calibration offsets and a speed of 10 turn the same tilt that gave (6.0, 10.0) in the
        // previous test into (2.0, 7.0).
        PlayerPrefs.SetInt("CX", 1);
        PlayerPrefs.SetInt("CZ", -5);
        PlayerPrefs.SetInt(PlayerController.BALLSPEEDSTR, 10);
        StartLevel(1);
        Do("tilt 0.3 0.2 -0.7");
        Assert.Equal("(2.0, 7.0)", Physics2D.gravity.ToString());
        Do("tilt 0.3 -0.2 -0.9");
        Assert.Equal("(2.0, 3.9)", Physics2D.gravity.ToString());
    }

    [Fact]
    public void BallInAHoleIsCountedRemovedAndTheLastClears()
    {
        StartLevel(1);
        // The count rises and the effect shows within 0.5 s; the ball moves to layer 11, its
        // effect hides by 1.1 s and the object is gone by 2.6 s.
        Do("hit Ball1 Hole", "wait 0.5");
        Assert.Equal("01 / 05", Text("Balls"));
        Assert.True(Active("BallEffect"));
        Assert.Equal(11, Find("Ball1").layer);
        Do("wait 0.6");
        Assert.False(Active("BallEffect"));
        Do("wait 1.5");
        Assert.Null(Find("Ball1"));
        SinkBalls(2, 5);
        Do("wait 0.5");
        Assert.Equal("05 / 05", Text("Balls"));
        // Play stops as soon as the last ball is in, but the clear panel opens only after a
        // further delay.
        Assert.False(PlayerController.isGameRunning);
        Assert.False(Active("LevelClearPanel"));
        Do("wait 1.5");
        Assert.True(Active("LevelClearPanel"));
    }

    [Fact]
    public void BallInTheShrinkHoleStopsTheOthersAndFails()
    {
        StartLevel(2);
        Do("hit Ball3 ShrinkHole", "wait 0.1");
        Assert.False(PlayerController.isGameRunning);
        Assert.NotNull(Find("Ball3").GetComponent<Rigidbody2D>());
        Assert.Null(Find("Ball1").GetComponent<Rigidbody2D>());
        Do("wait 1.7");
        Assert.True(Active("LevelFailPanel"));
        Assert.Equal("Oops ! A Ball lost in Shrink Hole.", Text("FailMsg"));
    }

    [Fact]
    public void TimerCountsDownAlertsFlashesAndFailsAtZero()
    {
        StartLevel(1);
        Do("wait 1");
        // 01 : 29 after one second means the level began at 01 : 30; after 79.5 s it reads 00 :
        // 11, and the alert waits until 00 : 10.
        Assert.Equal("01 : 29", Text("Timer"));
        Do("wait 78.5");
        Assert.Equal("00 : 11", Text("Timer"));
        AudioSource sounds = Find("AudioManager").GetComponent<AudioSource>();
        Assert.DoesNotContain(sounds.oneShots, c => c.name == "timeAlert");
        Do("wait 0.6");
        Assert.Equal("00 : 10", Text("Timer"));
        Assert.Contains(sounds.oneShots, c => c.name == "timeAlert");
        Assert.True(Active("Timer"));
        // Under ten seconds the timer text flashes, hidden again 0.65 s after the alert.
        Do("wait 0.65");
        Assert.False(Active("Timer"));
        Do("wait 10");
        Assert.Equal("00 : 00", Text("Timer"));
        Assert.False(PlayerController.isGameRunning);
        Do("wait 1.5");
        Assert.Equal("Oops ! You've run out of Time.", Text("FailMsg"));
        Assert.Equal(0, TimeController.timeLeft);
    }

    [Fact]
    public void TimeBonusShowsAfterItsBallCountAndAddsItsSeconds()
    {
        StartLevel(1);
        Assert.False(Active("TimeBonus"));
        Do("hit Ball1 Hole", "wait 0.6");
        Assert.True(Active("TimeBonus"));
        Assert.Equal("15", Find("TimeBonus").GetComponent<TextMesh>().text);
        int before = TimeController.timeLeft;
        Do("hit TimeBonus Ball2", "wait 1.2");
        // One second of the countdown went by meanwhile.
        Assert.Equal(before + 15 - 1, TimeController.timeLeft);
        // The Bonus label shows the added seconds in the timer's format with a plus sign, and the
        // pickup is destroyed.
        Assert.Equal("+00 : 15", Text("Bonus"));
        Assert.Null(Find("TimeBonus"));
    }

    [Fact]
    public void PauseStopsTimeAndItsButtonsResumeRestartAndLeave()
    {
        StartLevel(1);
        Do("back");
        Assert.True(Active("PausePanel"));
        // The back key opens the pause panel at timeScale 0, so three seconds of waiting leave the
        // timer text unchanged.
        Assert.Equal(0f, Time.timeScale);
        string timer = Text("Timer");
        Do("wait 3");
        Assert.Equal(timer, Text("Timer"));
        Do("click Music");
        Assert.False(AudioManager.instance.SoundFlag);
        Assert.Equal("MusicOff", Find("Music").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Do("click Resume");
        // Resume plays PauseOut first; the panel hides and time runs at normal speed within 0.5 s.
        Assert.Equal("PauseOut", Find("PausePanel").GetComponent<Animator>().state);
        Do("wait 0.5");
        Assert.False(Active("PausePanel"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(PlayerController.isGameRunning);
        Do("click Pause");
        Assert.False(PlayerController.isGameRunning);
        // Pausing through the button also mutes the Game object's audio, and Restart leaves
        // timeScale at 1.
        Assert.True(Find("Game").GetComponent<AudioSource>().mute);
        Do("click Restart", "wait 5");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("00 / 05", Text("Balls"));
        Do("click Pause", "click LevelMap", "wait 1.5");
        Assert.True(Active("Level1"));
        Do("click Level1", "wait 5", "click Pause", "click Menu", "wait 1.5");
        Assert.True(Active("Play"));
    }
}
