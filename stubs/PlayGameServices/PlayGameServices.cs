// Stand-in for the Play Games plugin (sign-in, achievements, leaderboards); the sign-in service is not
// rebuilt. It keeps the run's achievements and scores in memory and signs in only the player that the
// environment variable PLAY_GAMES_PLAYER names. Not the plugin's code.
using System;
using System.Collections.Generic;

namespace mygame
{
	public enum GPG_ACHIEVEMENT_STATE
	{
		HIDDEN,
		REVEALED,
		UNLOCKED
	}

	public enum GPGLeaderboardTimeScope
	{
		AllTime
	}

	public class GPGAchievementMetadata
	{
		public string achievementId;
		public GPG_ACHIEVEMENT_STATE state;
		public int completedSteps;
	}

	public class GPGScore
	{
		public string playerId;
		public string leaderboardId;
		public long value;
	}

	public static class GPGManager
	{
		public static event Action<string> authenticationSucceededEvent;
		public static event Action<string> authenticationFailedEvent;
		public static event Action<List<GPGScore>> loadScoresSucceededEvent;

		internal static void Clear()
		{
			authenticationSucceededEvent = null;
			authenticationFailedEvent = null;
			loadScoresSucceededEvent = null;
		}

		internal static void RaiseAuthentication(string playerId)
		{
			if (playerId != null && authenticationSucceededEvent != null)
			{
				authenticationSucceededEvent(playerId);
			}
			else if (playerId == null && authenticationFailedEvent != null)
			{
				authenticationFailedEvent("no player to sign in");
			}
		}

		internal static void RaiseScoresLoaded(List<GPGScore> scores)
		{
			if (loadScoresSucceededEvent != null)
			{
				loadScoresSucceededEvent(scores);
			}
		}
	}

	public static class PlayGameServices
	{
		private static string s_Player;
		private static string s_SignedInPlayer;
		private static readonly Dictionary<string, GPGAchievementMetadata> s_Achievements = new Dictionary<string, GPGAchievementMetadata>();
		private static readonly List<GPGScore> s_Scores = new List<GPGScore>();

		/// <summary>
		/// For tests: signs out, forgets achievements, scores and event handlers, and names the player
		/// that authenticate signs in (null: the one PLAY_GAMES_PLAYER names).
		/// </summary>
		public static void Reset(string player)
		{
			s_Player = player;
			s_SignedInPlayer = null;
			s_Achievements.Clear();
			s_Scores.Clear();
			GPGManager.Clear();
		}

		/// <summary>
		/// For tests: an achievement's state on the server.
		/// </summary>
		public static void SetServerAchievement(string id, bool unlocked, int steps)
		{
			GPGAchievementMetadata achievement = Achievement(id);
			achievement.state = unlocked ? GPG_ACHIEVEMENT_STATE.UNLOCKED : GPG_ACHIEVEMENT_STATE.REVEALED;
			achievement.completedSteps = steps;
		}

		public static bool isSignedIn()
		{
			return s_SignedInPlayer != null;
		}

		public static void authenticate()
		{
			string player = s_Player ?? Environment.GetEnvironmentVariable("PLAY_GAMES_PLAYER");
			s_SignedInPlayer = string.IsNullOrEmpty(player) ? null : player;
			GPGManager.RaiseAuthentication(s_SignedInPlayer);
		}

		private static GPGAchievementMetadata Achievement(string id)
		{
			if (!s_Achievements.ContainsKey(id))
			{
				s_Achievements[id] = new GPGAchievementMetadata { achievementId = id, state = GPG_ACHIEVEMENT_STATE.REVEALED };
			}
			return s_Achievements[id];
		}

		public static List<GPGAchievementMetadata> getAllAchievementMetadata()
		{
			return new List<GPGAchievementMetadata>(s_Achievements.Values);
		}

		public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
		{
			Achievement(achievementId).state = GPG_ACHIEVEMENT_STATE.UNLOCKED;
		}

		public static void incrementAchievement(string achievementId, int numSteps)
		{
			Achievement(achievementId).completedSteps += numSteps;
		}

		public static void showAchievements()
		{
			Console.WriteLine("[achievements]");
			foreach (GPGAchievementMetadata achievement in s_Achievements.Values)
			{
				Console.WriteLine("  " + achievement.achievementId + " " + achievement.state + " steps " + achievement.completedSteps);
			}
		}

		public static void submitScore(string leaderboardId, long score)
		{
			SetServerScore(leaderboardId, s_SignedInPlayer, score);
		}

		/// <summary>
		/// For tests, and behind submitScore: keeps each player's best (highest) score.
		/// </summary>
		public static void SetServerScore(string leaderboardId, string playerId, long score)
		{
			GPGScore entry = s_Scores.Find(s => s.leaderboardId == leaderboardId && s.playerId == playerId);
			if (entry == null)
			{
				s_Scores.Add(new GPGScore { leaderboardId = leaderboardId, playerId = playerId, value = score });
			}
			else if (score > entry.value)
			{
				entry.value = score;
			}
		}

		public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalWindow)
		{
			GPGManager.RaiseScoresLoaded(s_Scores.FindAll(s => s.leaderboardId == leaderboardId));
		}

		public static void showLeaderboards()
		{
			List<string> shown = new List<string>();
			foreach (GPGScore score in s_Scores)
			{
				if (!shown.Contains(score.leaderboardId))
				{
					shown.Add(score.leaderboardId);
					showLeaderboard(score.leaderboardId, GPGLeaderboardTimeScope.AllTime);
				}
			}
		}

		public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope)
		{
			Console.WriteLine("[leaderboard " + leaderboardId + "]");
			foreach (GPGScore score in s_Scores.FindAll(s => s.leaderboardId == leaderboardId))
			{
				Console.WriteLine("  " + score.playerId + " " + score.value);
			}
		}
	}
}
