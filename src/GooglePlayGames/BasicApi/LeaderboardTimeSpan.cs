/*
 * Time window for leaderboard scores, numbered 1 to 3 with no zero member.
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardTimeSpan
    {
        Daily = 1, 
        Weekly, 
        AllTime
    }
}
