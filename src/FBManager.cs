using System;
using UnityEngine;
using Facebook.Unity;

/// <summary>
/// Facebook page likes, invites and shares. Lives in the preload scene; the scripts call it
/// statically. A like is remembered in PlayerPrefs.
/// </summary>
public class FBManager : MonoBehaviour
{
    const string PAGELIKEDSTR = "FBPageLiked";

    public static bool isPageLiked;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        GetLikeStatus();
    }

    public static void GetLikeStatus()
    {
        isPageLiked = PlayerPrefs.GetInt(PAGELIKEDSTR, 0) == 1;
    }

    public static void LikeObject(string pageId)
    {
        UtilityFunc.OpenURL("https://www.facebook.com/" + pageId);
        PlayerPrefs.SetInt(PAGELIKEDSTR, 1);
    }

    public static void Invite()
    {
        FB.AppRequest("Come and play " + Constants.App_Name + " with me!\n" + Constants.Play_Store_Link, title: Constants.APP_Title);
    }

    public static void ShareLink(string message)
    {
        FB.ShareLink(new Uri(Constants.Play_Store_Link), Constants.APP_Title, message);
    }
}
