namespace Calnevan.HitTower.Data
{
    /// <summary>
    /// Defines type of a group of achievement.
    /// </summary>
	public enum AchievementType
    {
        UNKNOWN = -1,

        /// <summary>
        /// The value of every achievement in the group is equal to the parent value.
        /// </summary>
        EQUAL = 0,

        /// <summary>
        /// The value of every achievement in the group follows a sequential pattern.
        /// E.g. parent.value = 3, child0.value = 1, child1.value = 2, child2.value = 3.
        /// </summary>
        INCREMENTAL = 1,

        /// <summary>
        /// Children must reach at least their own value rather than match it exactly.
        /// </summary>
        LARGER_EQUAL = 2,

        /// <summary>
        /// Children must stay at or below their own value. UNKNOWN is negative so it never collides
        /// with a real group type.
        /// </summary>
        LESS_EQUAL = 3,
    }

}
