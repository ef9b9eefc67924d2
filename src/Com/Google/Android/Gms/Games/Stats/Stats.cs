/*
 * Declares a Stats service that loads player stats through a GoogleApiClient as a PendingResult,
 * and a result type exposing the loaded PlayerStats.
 */
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface Stats
    {
        PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(GoogleApiClient apiClient, bool forceReload);
    }

    public interface Stats_LoadPlayerStatsResult : Result
    {
        PlayerStats getPlayerStats();
    }
}
