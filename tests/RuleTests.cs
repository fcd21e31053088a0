/*
 * Checks the rules under the game one at a time: the score check, how scores compare under each
 * order, the rate countdown, and how achievement actions move each kind of achievement.
 */
using System.Collections.Generic;
using Calnevan.HitTower.Data;
using Calnevan.HitTower.Engine;
using Calnevan.Social;
using mygame;
using Xunit;

namespace Calnevan.HitTower.Tests
{
	/// <summary>
	/// The rules the jobs rest on.
	/// </summary>
	public class RuleTests
	{
		[Fact]
		public void ScoreCheckPassesOnlyWhenTheScoreIsTheSumOfTheTaps()
		{
			// The taps sum to 2 + 3 = 5, so 5 passes and 6 fails.
			Assert.True(ScoreChecker.CheckScore(5, new[] { 2, 3, 0, 0, 0, 0 }));
			Assert.False(ScoreChecker.CheckScore(6, new[] { 2, 3, 0, 0, 0, 0 }));
		}

		[Fact]
		public void ScoreOrderDecidesWhichScoreIsBetterAndTiesAreNot()
		{
			// 1 means the first is better: ascending, 3 beats 5; descending it does not; a tie
			// counts as not better (-1); an unknown order gives 0.
			Assert.Equal(1, ScoreRuleDefinitionManager.IsFirstScoreBetter(3, 5, ScoreOrder.ASCENDING));
			Assert.Equal(-1, ScoreRuleDefinitionManager.IsFirstScoreBetter(3, 5, ScoreOrder.DESCENDING));
			Assert.Equal(-1, ScoreRuleDefinitionManager.IsFirstScoreBetter(5, 5, ScoreOrder.DESCENDING));
			Assert.Equal(0, ScoreRuleDefinitionManager.IsFirstScoreBetter(9, 5, ScoreOrder.UNKNOWN));
		}

		[Fact]
		public void RateCountdownCountsToZeroThenStartsAgainFromThreeToFive()
		{
			using (GameRun run = new GameRun(settle: false))
			{
				GameDataHolder data = GameDataHolder.GetInstance();
				// Each read counts down, so four reads give 3, 2, 1, 0 and the fifth restarts
				// somewhere from 3 to 5.
				Assert.Equal(new[] { 3, 2, 1, 0 }, new[] { data.RateGameCountDown, data.RateGameCountDown, data.RateGameCountDown, data.RateGameCountDown });
				Assert.InRange(data.RateGameCountDown, 3, 5);
			}
		}

		[Fact]
		public void AchievementActionsFollowEachTypesRuleSkipZeroAndLeaveUnlockedOnesAlone()
		{
			using (GameRun run = new GameRun(player: "alice", settle: false))
			{
				run.Do("wait 0.02");
				MultiGameServices services = MultiGameServices.GetInstance();
				// First batch: key 7 at 0 is skipped and makes no entry; 4 for key 6 and 6 for key
				// 11 unlock nothing; 2 for key 1 leaves the three-game one locked.
				services.SubmitAchievementAction(new Dictionary<string, float> { { "7", 0 }, { "6", 4 }, { "11", 6 }, { "1", 2 } });
				Dictionary<string, Achievement> local = GameDataHolder.GetInstance().LoadAchievements();
				Assert.DoesNotContain("achievement_normal_score_at_most_1", local.Keys);
				Assert.False(local["achievement_easy_score_5"].IsUnlocked);
				Assert.False(local["achievement_red_taps_7"].IsUnlocked);
				Assert.False(local["achievement_play_easy_3"].IsUnlocked);

				// Second batch: 2 for key 7 makes the at-most-1 entry, locked; 5 and 7 unlock; key
				// 1 adds 1 to both counters, 2 + 1 = 3 unlocking the three-game one.
				services.SubmitAchievementAction(new Dictionary<string, float> { { "7", 2 }, { "6", 5 }, { "11", 7 }, { "1", 1 } });
				local = GameDataHolder.GetInstance().LoadAchievements();
				Assert.False(local["achievement_normal_score_at_most_1"].IsUnlocked);
				Assert.True(local["achievement_easy_score_5"].IsUnlocked);
				Assert.False(local["achievement_easy_score_50"].IsUnlocked);
				Assert.True(local["achievement_red_taps_7"].IsUnlocked);
				Assert.True(local["achievement_play_easy_3"].IsUnlocked);
				Assert.Equal(3, local["achievement_play_easy_10"].CurrentStep);

				// Third batch: 1 for key 7 unlocks; 4 more steps leave the unlocked counter at 3
				// and take the other from 3 to 7.
				services.SubmitAchievementAction(new Dictionary<string, float> { { "7", 1 }, { "1", 4 } });
				local = GameDataHolder.GetInstance().LoadAchievements();
				Assert.True(local["achievement_normal_score_at_most_1"].IsUnlocked);
				Assert.Equal(3, local["achievement_play_easy_3"].CurrentStep);
				Assert.Equal(7, local["achievement_play_easy_10"].CurrentStep);
				Assert.Contains(PlayGameServices.getAllAchievementMetadata(), a => a.achievementId == "achievement_red_taps_7" && a.state == GPG_ACHIEVEMENT_STATE.UNLOCKED);
			}
		}
	}
}
