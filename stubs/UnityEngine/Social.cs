// Stand-in for Unity's Social API and the sign-in and leaderboard service behind it (not Unity,
// not Google Play Games): sign-in succeeds, the best score reported to each board is kept, and
// the leaderboard UI prints the boards.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static LocalUser user = new LocalUser();
        static Dictionary<string, long> boards = new Dictionary<string, long>();

        public static ILocalUser localUser { get { return user; } }

        internal static void Reset()
        {
            user = new LocalUser();
            boards.Clear();
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            bool signedIn = user.authenticated;
            if (signedIn && (!boards.ContainsKey(board) || boards[board] < score)) boards[board] = score;
            Host.Print("[leaderboard] report " + score + " to " + board + (signedIn ? "" : ": not signed in"));
            callback?.Invoke(signedIn);
        }

        /// <summary>Host side: the best score a board holds, or -1.</summary>
        public static long BestScore(string board) { return boards.TryGetValue(board, out long s) ? s : -1; }

        public static void ShowLeaderboardUI()
        {
            Host.Print("[leaderboard] shown");
            foreach (KeyValuePair<string, long> b in boards)
                Host.Print("[leaderboard] " + b.Key + ": " + b.Value);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Host.Print("[sign-in] local user signed in");
            callback(true);
        }
    }
}
