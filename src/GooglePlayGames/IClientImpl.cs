/*
 * Internal contract for platform-specific parts of the Play Games client: building a platform
 * configuration, creating a token client, and fetching player stats from a native API client
 * pointer.
 */
using System;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    internal interface IClientImpl
    {
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);
        TokenClient CreateTokenClient(bool reset);
        void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);
    }

    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
