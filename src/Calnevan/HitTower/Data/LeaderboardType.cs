/*
 * Leaderboard ordering kind: ASCENDING is the default zero value, and UNKNOWN is -1.
 */
namespace Calnevan.HitTower.Data
{
   public enum LeaderboardType
    {
        UNKNOWN = -1,
        ASCENDING = 0,
        DESCENDING = 1,
    }
}
