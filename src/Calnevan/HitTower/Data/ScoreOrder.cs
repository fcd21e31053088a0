namespace Calnevan.HitTower.Data
{
    /// <summary>
    /// Stored as an integer. Used to sort highscore.
    /// </summary>
    public enum ScoreOrder
    {
        /// <summary>
        /// Stored as an integer, so existing values must not be renumbered.
        /// </summary>
        UNKNOWN = -1,
        ASCENDING = 0,
        DESCENDING = 1,
    }
}
