/*
 * Where a leaderboard page starts: top scores (1) or centred on the player (2).
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart
    {
        TopScores = 1, 
        PlayerCentered
    }
}
