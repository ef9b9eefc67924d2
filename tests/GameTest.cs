using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh through the example's scenes and typed commands, and fails
/// if a script threw.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Host.Reset();
        MainMenu.promoteCount = 0;
        // As in a new process, no ad is left over from an earlier test's AdController.
        foreach (string field in new[] { "bannerView", "interstitial" })
            typeof(AdController).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    public void Dispose()
    {
        Assert.Empty(Host.Errors);
    }

    /// <summary>Starts the app to its menu; launch 2 and on are later launches on the same phone.</summary>
    protected static void Launch(int launch = 1)
    {
        PlayerPrefs.SetInt("GameLaunch", launch - 1);
        Scenes.Start();
        Host.RunSeconds(1.5f);
    }

    /// <summary>Launches and plays level n, unlocked and past the tutorial, up to the start of play.</summary>
    protected static void StartLevel(int n, int launch = 1)
    {
        PlayerPrefs.SetInt("DontShowTutorial", 1);
        PlayerPrefs.SetInt("Level" + n + "_Locked", 0);
        Launch(launch);
        Do("click Play", "wait 1.5", "click Level" + n);
        WaitFor(() => PlayerController.isGameRunning);
    }

    /// <summary>Runs frames until the condition holds, ten seconds at most.</summary>
    protected static void WaitFor(Func<bool> condition)
    {
        for (int frame = 0; frame < 600 && !condition(); frame++)
            Host.Frame();
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Commands.Run(command);
    }

    protected static void SinkBalls(int from, int to)
    {
        for (int b = from; b <= to; b++)
            Do("hit Ball" + b + " Hole");
    }

    protected static string Out { get { return Host.Output.ToString(); } }
    protected static GameObject Find(string name) { return Host.Find(name); }
    protected static string Text(string name) { return Find(name).GetComponent<Text>().text; }
    protected static bool Active(string name) { return Find(name) != null && Find(name).activeInHierarchy; }
    protected static bool Interactable(string name) { return Find(name).GetComponent<Button>().interactable; }
}
