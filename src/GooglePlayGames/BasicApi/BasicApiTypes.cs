/*
 * Shared enums and a delegate for the Play Games basic API: data source, leaderboard collection,
 * start point and time span, and video capture mode, overlay state and quality. Video enums use -1
 * for Unknown.
 */
namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork = 0,
        ReadNetworkOnly = 1
    }

    /// <summary>
    /// Receives an incoming invitation along with a flag saying whether it should be accepted
    /// automatically.
    /// </summary>
    public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);

    public enum LeaderboardCollection
    {
        Public = 1,
        Social = 2
    }

    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2
    }

    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly = 2,
        AllTime = 3
    }

    public enum VideoCaptureMode
    {
        Unknown = -1,
        File = 0,
        Stream = 1
    }

    /// <summary>
    /// No member has value 0, so default(VideoCaptureOverlayState) is not a named state.
    /// </summary>
    public enum VideoCaptureOverlayState
    {
        Unknown = -1,
        Shown = 1,
        Started = 2,
        Stopped = 3,
        Dismissed = 4
    }

    public enum VideoQualityLevel
    {
        Unknown = -1,
        SD = 0,
        HD = 1,
        XHD = 2,
        FullHD = 3
    }
}
