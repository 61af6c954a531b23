/*
 * Which leaderboard collection to read. It is numbered from 1, so 0 names no member.
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardCollection
    {
        Public = 1, 
        Social
    }
}
