// Stand-in for the Google Analytics v4 plug-in (not the plug-in): a component of the preload
// scene that prints each screen view and event it is given.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static GoogleAnalyticsV4 instance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void LogScreen(AppViewHitBuilder builder) { Host.Print("[analytics] screen " + builder.screenName); }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Host.Print("[analytics] event " + eventCategory + " / " + eventAction + " / " + eventLabel);
    }
}

public class AppViewHitBuilder
{
    internal string screenName;
    public AppViewHitBuilder SetScreenName(string screenName)
    {
        this.screenName = screenName;
        return this;
    }
}
