/*
 * Filters for leaderboard queries: public or social collection, a daily, weekly or all-time span,
 * and a top or player-centered start.
 */
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardCollection {
        Public = 1,
        Social = 2
    }

    public enum LeaderboardTimeSpan {
        Daily = 1,
        Weekly = 2,
        AllTime = 3,
    }

    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2,
    }
}
