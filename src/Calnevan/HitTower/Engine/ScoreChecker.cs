/*
 * Checks a score against per-color tap counts: true only when the counts add up exactly to the
 * score, so counts {3, 2} match a score of 5.
 */
namespace Calnevan.HitTower.Engine
{
    public class ScoreChecker
    {
        public static bool CheckScore(float score, int[] tapCount)
        {
            int sum = 0;

            for (int i = 0; i < tapCount.Length; i++)
            {
                sum += tapCount[i];
            }

            return (sum == score);
        }
    }
}
