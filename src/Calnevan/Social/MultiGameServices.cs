/*
 * Keeps the player's achievements and leaderboard scores in step between locally saved data and
 * the Play Games service, through one lazily created instance. Initialize either dispatches
 * PLATFORM_SERVICE_INITIALIZED at once when already signed in or starts authentication. A
 * successful sign-in then runs user-change cleanup, achievement sync and score sync in that order,
 * and both this chain and a failed sign-in end by dispatching the same event. The achievement
 * dictionary is the shared state: it is loaded at construction, merged with server data, updated
 * by gameplay actions and written back through GameDataHolder. Calls that submit, show or load
 * service data are skipped while not signed in.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using mygame;
using Calnevan.HitTower.Data;
using Calnevan.Events;

namespace Calnevan.Social
{
	public class MultiGameServices
	{
		private const int SCORE_COUNT = 5;

		private const string TAG_LEADERBOARD_ID_EASY = "LEADERBOARD_ID_EASY";
		private const string TAG_LEADERBOARD_ID_NORMAL = "LEADERBOARD_ID_NORMAL";
		private const string TAG_LEADERBOARD_ID_HARD = "LEADERBOARD_ID_HARD";
		private const string TAG_LEADERBOARD_ID_HELL = "LEADERBOARD_ID_HELL";
		private const string TAG_LEADERBOARD_ID_GHOST = "LEADERBOARD_ID_GHOST";

		/// <summary>
		/// Created by the first GetInstance call and reused by every later one.
		/// </summary>
		private static MultiGameServices s_Instance			= null;
		/// <summary>
		/// Achievements keyed by ID, holding the merged local and server progress; the sync and
		/// submit methods replace or edit it.
		/// </summary>
		private Dictionary<string, Achievement> m_AchievementDictionary;

		/// <summary>
		/// Saved achievements are loaded before subscribing, so the dictionary already exists when
		/// the sign-in callbacks use it.
		/// </summary>
		public MultiGameServices()
		{
			m_AchievementDictionary = GameDataHolder.GetInstance().LoadAchievements();

			GPGManager.authenticationSucceededEvent += SignedInSucceed;
			GPGManager.loadScoresSucceededEvent += ScoreLoaded;
			GPGManager.authenticationFailedEvent += SignedInFailed;
		}

		~MultiGameServices()
		{
			GPGManager.authenticationSucceededEvent -= SignedInSucceed;
			GPGManager.loadScoresSucceededEvent -= ScoreLoaded;
			GPGManager.authenticationFailedEvent -= SignedInFailed;
		}

		public static MultiGameServices GetInstance()
		{
			if (s_Instance == null)
			{
				s_Instance = new MultiGameServices();
			}
			return s_Instance;
		}

		/// <summary>
		/// A caller that is already signed in gets the event at once, with no fresh sync; otherwise
		/// the outcome arrives later through SignedInSucceed or SignedInFailed.
		/// </summary>
		public void Initialize()
		{
			if (IsSignedIn)
			{
				EventHub.DispatchEvent(this, "PLATFORM_SERVICE_INITIALIZED");
			}
			else
			{
				PlayGameServices.authenticate();
			}
		}

		#region Private Achievement & Leaderboard Functions
		private bool IsSignedIn
		{
			get
			{
				return PlayGameServices.isSignedIn();
			}
		}

		private void SignedInSucceed(string userID)
		{
			SignedInWithUserIDSucceed(userID);
		}

		/// <summary>
		/// A failed sign-in ends with the same event as the success path, so listeners get one
		/// signal either way.
		/// </summary>
		private void SignedInFailed(string returnString)
		{
			EventHub.DispatchEvent(this, "PLATFORM_SERVICE_INITIALIZED");
		}

		private void SignedInWithUserIDSucceed(string userID)
		{
			string oldUserID = GameDataHolder.GetInstance().UserID;
			// After user login and their user id is different from local saved user id
			// clear all save data 
			if (oldUserID != string.Empty && oldUserID != userID)
			{
				GameDataHolder.GetInstance().DeletePlayerPrefs();
				m_AchievementDictionary.Clear();
			}

			// Stored before syncing so that ScoreLoaded can match leaderboard entries against this
			// user.
			GameDataHolder.GetInstance().UserID = userID;

			RequestSyncAchievements();
		}		

		/// <summary>
		/// Only entries whose player ID matches the stored user are used; each is mapped from
		/// leaderboard ID to difficulty and converted to float for SyncScore.
		/// </summary>
		public void ScoreLoaded(List<GPGScore> scoreList)
		{
			foreach (GPGScore one in scoreList)
			{
				if (one.playerId == GameDataHolder.GetInstance().UserID)
				{
					Difficulty dif = LeaderboardDefinitionManager.GetDifficultyFromID(one.leaderboardId);
					float score = Convert.ToSingle(one.value);
					GameDataHolder.GetInstance().SyncScore(dif, score);
				}
			}
		}

		public void ShowAchievements()
		{
			if (IsSignedIn)
			{
				PlayGameServices.showAchievements();
			}
		}
		#endregion

		#region Private Achievement Functions
		/// <summary>
		/// Builds a dictionary from the service's metadata, with unlocked state and completed
		/// steps, merges it into local data, then moves on to score sync.
		/// </summary>
		private void AchievementLoaded()
		{
			Dictionary<string, Achievement> achievementDictionary = new Dictionary<string, Achievement>();
			List<GPGAchievementMetadata> achievementMetadatas = PlayGameServices.getAllAchievementMetadata();

			foreach (GPGAchievementMetadata one in achievementMetadatas)
			{
				Achievement newAchievement = new Achievement(one.achievementId);
				newAchievement.IsUnlocked = one.state == GPG_ACHIEVEMENT_STATE.UNLOCKED;
				newAchievement.CurrentStep = one.completedSteps;
				achievementDictionary[newAchievement.ID] = newAchievement;
			}
			SyncAchievements(achievementDictionary);

			RequestSyncScores();
		}

		/// <summary>
		/// When signed out, saved achievements are reloaded, and the current dictionary is kept if
		/// the load returns null. RequestSyncScores still runs so that the event is dispatched.
		/// </summary>
		private void RequestSyncAchievements()
		{
			if (IsSignedIn)
			{
				AchievementLoaded();
			}
			else
			{
				Dictionary<string, Achievement> achievementDictionary = GameDataHolder.GetInstance().LoadAchievements();
				if (achievementDictionary != null)
				{
					m_AchievementDictionary = achievementDictionary;
				}
				RequestSyncScores();
			}
		}

		private void SyncAchievements(Dictionary<string, Achievement> achievementListFromWeb)
		{
			int achievementCompleteCount = 0;
			// With no local entries, the server dictionary is taken over whole and nothing is
			// pushed back.
			if (m_AchievementDictionary.Count == 0)
			{
				m_AchievementDictionary = achievementListFromWeb;
			}
			else
			{
				// Only server entries drive this loop, so entries that exist only locally are left
				// as they are.
				foreach (KeyValuePair<string, Achievement> achievementPair in achievementListFromWeb)
				{
					achievementCompleteCount++;
					string achievementID = achievementPair.Key;
					AchievementType type = AchievementDefinitionManager.GetAchievementType(achievementID);
					// Local has this achievement
					if (m_AchievementDictionary.ContainsKey(achievementID))
					{
						Achievement localAchievementData = m_AchievementDictionary[achievementID];
						// Server data
						Achievement serverAchievementData = achievementPair.Value;

						// Server data is complete
						if (serverAchievementData.IsUnlocked)
						{
							// local data is un-complete
							if (!localAchievementData.IsUnlocked)
							{
								// A server unlock wins: the local entry becomes unlocked whatever
								// its step count.
								localAchievementData.IsUnlocked = true;
							}
						}
						// Server data is NOT complete
						else
						{
							// Local data is complete
							if (localAchievementData.IsUnlocked)
							{
								// A local unlock that the server lacks is pushed up: incremental
								// achievements by their missing steps, all others by a direct
								// unlock.
								switch (type)
								{
									case AchievementType.INCREMENTAL:
										uint needStep = AchievementDefinitionManager.GetNumberOfStepsToComplete(achievementID);
										// Sends the steps still missing on the server. For
										// example, needing 10 with 4 on the server sends 6.
										float stepToSubmit = needStep - serverAchievementData.CurrentStep;
										ReportAchievementIncrement(achievementID, stepToSubmit);
										break;
										default:
										UnlockAchievement(achievementID);
										break;
								}
							}
							// Local data is NOT complete
							else
							{
								if (type == AchievementType.INCREMENTAL)
								{
									// With neither side unlocked, the larger count wins. Local 7
									// and server 3 sends 4, while local 2 and server 5 sets local
									// to 5; equal counts change nothing.
									float stepDifference = localAchievementData.CurrentStep - serverAchievementData.CurrentStep;
									if (stepDifference > 0)
									{
										ReportAchievementIncrement(localAchievementData.ID, stepDifference);
									}
									else if (stepDifference < 0)
									{
										// This will sync server data to local
										localAchievementData.CurrentStep = serverAchievementData.CurrentStep;
									}
								}
							}
						}
					}
					else
					{
						// A server achievement that is unknown locally is copied in as it is.
						m_AchievementDictionary.Add(achievementID, achievementPair.Value);
					}
				}
			}
			// Runs in both branches, so the adopted or merged dictionary is saved.
			GameDataHolder.GetInstance().SaveAchievements(m_AchievementDictionary);
		}

		private void SaveAchievement(Dictionary<string, Achievement> achievementData)
		{
			m_AchievementDictionary = achievementData;
			GameDataHolder.GetInstance().SaveAchievements(achievementData);
		}

		private void UnlockAchievement(string achievementID)
		{
			if (IsSignedIn)
			{
				PlayGameServices.unlockAchievement(achievementID, true);
			}
		}

		/// <summary>
		/// Returns true only when signed in and the call was made. Steps are cast to int, so 2.7
		/// sends 2.
		/// </summary>
		private bool ReportAchievementIncrement(string achievementID, float stepsToUpdate)
		{
			bool result = false;
			if (IsSignedIn)
			{
				PlayGameServices.incrementAchievement(achievementID, (int)stepsToUpdate);
				result = true;
			}
			return result;
		}
		#endregion

		/// <summary>
		/// Each key names a gameplay action and each value is its amount. Zero amounts are skipped,
		/// achievements missing locally are first created locked at step 0, and unlocked ones are
		/// not touched.
		/// </summary>
		public void SubmitAchievementAction(Dictionary<string, float> actionPairDictionary)
		{
			bool modifiedAchievement = false;
			foreach (KeyValuePair<string, float> actionPair in actionPairDictionary)
			{
				float value = actionPair.Value;
				if (value == 0)
				{
					continue;
				}
				
				List<string> achievementIDs = AchievementDefinitionManager.GetAchievementIDs(actionPair.Key);
				foreach (string achievementID in achievementIDs)
				{
					Achievement curAchievement;
					AchievementType type = AchievementDefinitionManager.GetAchievementType(achievementID);
					if (m_AchievementDictionary.ContainsKey(achievementID))
					{
						curAchievement = m_AchievementDictionary[achievementID];
					}
					else
					{
						curAchievement = new Achievement(achievementID);
						curAchievement.CurrentStep = 0;
						curAchievement.IsUnlocked = false;
						m_AchievementDictionary.Add(achievementID, curAchievement);
					}

					if (!curAchievement.IsUnlocked)
					{
						modifiedAchievement = true;
						switch (type)
						{
							case AchievementType.INCREMENTAL:
								// The value is sent and added as steps: needing 10 with 8 done, a
								// value of 3 gives 11 and marks the achievement unlocked locally.
								int needStepToComplete = (int)AchievementDefinitionManager.GetNumberOfStepsToComplete(curAchievement.ID);
								ReportAchievementIncrement(curAchievement.ID, value);
								curAchievement.CurrentStep += (int)value;
								if (curAchievement.CurrentStep >= needStepToComplete)
								{
									curAchievement.IsUnlocked = true;
								}
								break;
							// For comparison types the step count acts as a threshold: with 100,
							// LARGER_EQUAL unlocks on 120, LESS_EQUAL on 80, and EQUAL only on
							// exactly 100.
							case AchievementType.LARGER_EQUAL:
								if (value >= AchievementDefinitionManager.GetNumberOfStepsToComplete(achievementID))
								{
									UnlockAchievement(achievementID);
									curAchievement.IsUnlocked = true;
								}
								break;
							case AchievementType.LESS_EQUAL:
								if (value <= AchievementDefinitionManager.GetNumberOfStepsToComplete(achievementID))
								{
									UnlockAchievement(achievementID);
									curAchievement.IsUnlocked = true;
								}
								break;
							case AchievementType.EQUAL:
								if (value == AchievementDefinitionManager.GetNumberOfStepsToComplete(achievementID))
								{
									UnlockAchievement(achievementID);
									curAchievement.IsUnlocked = true;
								}
								break;
						}
					}
				}
			}
			
			// Saves when any locked achievement was evaluated, even if none changed state.
			if (modifiedAchievement)
			{
				GameDataHolder.GetInstance().SaveAchievements(m_AchievementDictionary);
			}
		}
		#region Leaderboard
		/// <summary>
		/// Convert.ToInt64 rounds to the nearest integer with halves going to even, so 12.5 submits
		/// 12 and 13.5 submits 14.
		/// </summary>
		public void SubmitScore(Difficulty difficulty, float score)
		{
			if (IsSignedIn)
			{
				PlayGameServices.submitScore(LeaderboardDefinitionManager.GetLeaderboardID(difficulty), Convert.ToInt64(score));
			}
		}
		
		public void ShowLeaderboards()
		{
			if (IsSignedIn)
			{
				PlayGameServices.showLeaderboards();
			}
		}
		
		public void ShowLeaderboard(Difficulty difficulty)
		{
			string ldID = LeaderboardDefinitionManager.GetLeaderboardID(difficulty);
			if (IsSignedIn)
			{
				PlayGameServices.showLeaderboard(ldID, GPGLeaderboardTimeScope.AllTime);
			}
		}

		private void RequestSyncScores()
		{
			if (!IsSignedIn)
			{
				EventHub.DispatchEvent(this, "PLATFORM_SERVICE_INITIALIZED");
				return;
			}
			
			// Requests all-time scores for each Difficulty value, and the results are handled by
			// ScoreLoaded. The event is dispatched right after the requests, without this method
			// waiting for their results.
			foreach (Difficulty one in Enum.GetValues(typeof(Difficulty)))
			{
				PlayGameServices.loadScoresForLeaderboard(LeaderboardDefinitionManager.GetLeaderboardID(one), GPGLeaderboardTimeScope.AllTime, true, true);
			}
			EventHub.DispatchEvent(this, "PLATFORM_SERVICE_INITIALIZED");
		}
		#endregion

	}
}
