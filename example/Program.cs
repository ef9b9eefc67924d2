// The start: loads the preload scene as Unity would, then runs the frame loop on typed commands.
// PlayerPrefs are kept in a file beside the build between runs, as a phone keeps them.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        string prefs = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        PlayerPrefs.Load(prefs);
        Scenes.Start();
        Host.RunSeconds(1.5f);
        Console.WriteLine(Commands.Help);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            bool more = Commands.Run(line);
            PlayerPrefs.Save(prefs);
            if (!more) break;
        }
    }
}
