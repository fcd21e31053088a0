/*
 * Difficulty levels from EASY to GHOST are numbered 1 to 5, and NONE is the default zero value.
 */
namespace Calnevan.HitTower.Data 
{
    /// <summary>
    /// Defines difficulty.
    /// </summary>
    public enum Difficulty
    {
        NONE = 0,
        EASY = 1,
        NORMAL = 2,
        HARD = 3,
        HELL = 4,
        GHOST = 5
    }
}
