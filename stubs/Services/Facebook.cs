// Stand-in for the Facebook SDK for Unity (not the SDK, no network): only what FBManager calls;
// it prints what was shared or sent.
using System;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "")
        {
            Host.Print("[facebook] share " + contentURL + " \"" + contentTitle + "\": " + contentDescription);
        }

        public static void AppRequest(string message, string title = "")
        {
            Host.Print("[facebook] app request \"" + title + "\": " + message);
        }
    }
}
