// Stand-in declarations (not the SDKs) for the Google Play Games and Play services types that the
// interface files in src/GooglePlayGames and src/Com name. Nothing in the game calls them.
namespace GooglePlayGames
{
    public interface TokenClient { }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration { }
    public enum CommonStatusCodes { Success = 0 }
    public class PlayerStats { }
    public enum ResponseStatus { Success = 1 }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public class PendingResult<R> { }
    public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats { }
    public class Stats_LoadPlayerStatsResultObject { }
}
