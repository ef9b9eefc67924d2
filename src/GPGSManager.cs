/*
 * Submits scores and opens the leaderboard through Unity's Social API. Both go through SignIn,
 * which runs the action at once for an authenticated user, else only after Authenticate succeeds,
 * and drops it on failure.
 */
using System;
using UnityEngine;

/// <summary>
/// Leaderboard through Social, signing the local user in first when needed.
/// </summary>
public class GPGSManager
{
    public static void SubmitScore(int score)
    {
        SignIn(() => Social.ReportScore(score, GPGSIds.leaderboard_high_score, success => Debug.Log("Score submitted: " + success)));
    }

    public static void ShowLeaderboard()
    {
        SignIn(Social.ShowLeaderboardUI);
    }

    static void SignIn(Action onSignedIn)
    {
        if (Social.localUser.authenticated)
        {
            onSignedIn();
            return;
        }
        Social.localUser.Authenticate(success =>
        {
            if (success)
                onSignedIn();
        });
    }
}
