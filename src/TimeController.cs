/*
 * Level countdown clock kept in the static timeLeft. InitializeTimer must run first: it sets the
 * static instance and audio source, zeroes the clock and fills it to the level's seconds with a
 * counting effect. Game events then start and stop a once-per-second countdown. That countdown
 * fires OnTimeUpdated, plays an alert in the last ten seconds and fails the level at zero.
 */
using UnityEngine;
using System.Collections;
using System;

public class TimeController : MonoBehaviour
{
   
    static TimeController instance;
    static public int timeLeft;
    static AudioSource m_Audiosource;

    public static System.Action<int> OnTimeUpdated;

    void OnEnable()
    {
        Game.OnGameStart += OnGameStart;
        Game.OnLevelClear += OnGameStop;
        Game.OnLevelFail += OnGameStop;        
    }

    void OnDisable()
    {
        Game.OnGameStart -= OnGameStart;
        Game.OnLevelClear -= OnGameStop;
        Game.OnLevelFail -= OnGameStop;
    }

    public void OnGameStart()
    {
        StartTimer();
    }
    public void OnGameStop()
    {
        StopTimer();
    }

    public IEnumerator InitializeTimer(int totalSecond)
    {
        instance = this;
        timeLeft = 0;
        m_Audiosource = gameObject.GetComponent<AudioSource>();
        m_Audiosource.Stop();
        yield return StartCoroutine(AddTimeWithEffect(totalSecond, false));        
    }
    
    public void StartTimer()
    {
        InvokeRepeating("TimerCountDown", 1.0f, 1.0f);        
    }

    public void StopTimer()
    {
        CancelInvoke("TimerCountDown");        
    }

    /// <summary>
    /// Referred to only by the string in InvokeRepeating and CancelInvoke, so renaming it stops the
    /// clock.
    /// </summary>
    void TimerCountDown()
    {
        UpdateTime(-1);
        
        if(timeLeft <= 10)
        {
            AudioManager.instance.PlaySoundClip(AudioManager.instance.timeAlert);
        }
        // Only exactly 0 triggers the fail.
        if(timeLeft == 0)
        {
            Game.LevelFail("Oops ! You've run out of Time.");
        }
    }

    static void UpdateTime(int seconds)
    {
        timeLeft += seconds;
        if (OnTimeUpdated != null)
        {
            OnTimeUpdated(timeLeft);
        }
    }

    public static void AddBonusTime(int seconds)
    {
        instance.StartCoroutine(AddTimeWithEffect(seconds,true));        
    }

    static IEnumerator AddTimeWithEffect(int seconds, bool bonusflag)
    {
        int targetSec = 0;
        int lastTargetAdded = 0;
        float timespan = 1.0f;
        float timer = 0;
        float interval = 0.1f;
        m_Audiosource.pitch = 1f;
        if (AudioManager.instance.SoundFlag)
        {
            m_Audiosource.Play();
        }
        else
        {
            m_Audiosource.Stop();
        }
        while (targetSec < seconds)
        {
            // Only the difference from the previous step is added, so the total added equals
            // seconds. For 30 seconds, timer 0.5 brings the target to 15 and later steps add the
            // rest. Zero or negative seconds skip the loop and add nothing.
            targetSec = (int)Mathf.Lerp(0, seconds, timer / timespan);
            UpdateTime(targetSec - lastTargetAdded);
            lastTargetAdded = targetSec;
            m_Audiosource.pitch += interval;
            timer += Time.deltaTime + interval;
            yield return new WaitForSeconds(interval);
        }
        m_Audiosource.Stop();
        if (bonusflag)
        {
            HUDScreen.ShowBonusEffect(seconds);
        }
    }
    void OnDestroy()
    {
        CancelInvoke();
        // Clearing the static callback drops every subscriber left from this scene.
        OnTimeUpdated = null;
        instance = null;
    }
   
}
