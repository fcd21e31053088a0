/*
 * Checks a score by testing whether it exactly equals the sum of every entry in the tap-count
 * array.
 */
using UnityEngine;

namespace Calnevan.Jump.HitTower
{
	public class ScoreChecker
	{
		public ScoreChecker() { }

		public static bool CheckScore(float score, int[] tapCount)
		{
			int s = 0;
			for (int i = 0; i < tapCount.Length; i++)
			{
				s += tapCount[i];
			}
			if (s == score)
			{
				return true;
			}
			return false;
		}
	}
}
