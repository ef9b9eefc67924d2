/*
 * Static helpers that open store, developer, mail and share targets on the device. RateApp,
 * LoadDeveloperPage and OpenMail build URLs and pass them through OpenURL. Share builds an Android
 * send intent through Java interop and starts a chooser from the current Unity activity.
 */
using UnityEngine;

public class UtilityFunc
{
    public static void RateApp()
    {
        // The market scheme opens the store app at this app's own page, using
        // Application.identifier as the package id.
        string url = "market://details?id="+ Application.identifier;
        OpenURL(url);
    }

    public static void LoadDeveloperPage(string devId)
    {
        // devId is appended as given, without URL encoding.
        string url = "https://play.google.com/store/apps/dev?id="+devId;
        OpenURL(url);
    }

    public static void OpenURL(string url)
    {
        Application.OpenURL(url);
    }

    public static void OpenMail(string emailid, string subject)
    {
        // The subject is URL-encoded and the body is left empty.
        OpenURL("mailto:" + emailid + "?subject=" + System.Uri.EscapeDataString(subject) + "&body=");
    }

    public static void Share(string msg)
    {
        // Built entirely on Android Java interop, so it targets Android builds.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        // setAction, setType and putExtra return the Intent itself, hence Call with an
        // AndroidJavaObject result.
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "Roll The Ball");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Roll The Ball");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), msg);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        // createChooser wraps the intent so the user picks the receiving app under the title Share
        // using.
        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share using");
        currentActivity.Call("startActivity", jChooser);
    }
}
