/*
 * Holds game-wide player data behind a lazily created singleton: the chosen difficulty, per-color
 * tap counts, last and best scores per difficulty, and flags and a user id kept in PlayerPrefs.
 * Best scores are read from PlayerPrefs JSON when the instance is first built and rewritten on
 * every change, while last scores live only in memory. SubmitScore records a finished game and, if
 * the score ranks better and passes ScoreChecker, stores it and sends it to MultiGameServices.
 * SyncScore adopts a returned score when it ranks better than the stored best. Achievements are
 * saved and loaded as JSON but are not kept on the instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

using Calnevan.HitTower.Data;

using Calnevan.Social;

public class GameDataHolder {
	private const string TAG_ACHIEVEMENTS = "achievements";
	private const string TAG_BEST_SCORES = "best_scores";
	private const string TAG_USERID = "userId";
	private const string TAG_TUTORIAL_FINISHED = "tutorial_finished";
	private const string TAG_RATE_GAME_FINISHED = "rate_game_finished";

	private static GameDataHolder s_Instance;

	private int[] m_ColorTapCount;
	/// <summary>
	/// Starts at 3 and is re-rolled by ScheduleNextRateGamePopup once it has been read at 0.
	/// </summary>
	private int m_RateGameCountDown = 3;
	
	private bool m_FirstSync = false;
	private Difficulty m_GameDifficulty;

	private Dictionary<Difficulty, float> m_LastScoreTable;
	private Dictionary<Difficulty, float> m_BestScoreTable;
	
	public GameDataHolder()
	{
		m_LastScoreTable = new Dictionary<Difficulty, float>();
		m_BestScoreTable = LoadScores();
	}
	
	public static GameDataHolder GetInstance()
	{
		if(s_Instance == null)
		{
			s_Instance = new GameDataHolder();
		}
		return s_Instance;
	}

	public bool IsAchievementAndLeaderboardSync
	{
		get {
			return m_FirstSync;
		}
		set {
			m_FirstSync = value;
		}
	}
	
	public int[] ColorTapCount
	{
		get {
			return m_ColorTapCount;
		}
		set {
			m_ColorTapCount = value;
		}
	}

	public int RateGameCountDown
	{
		get {
			// Reading this property has a side effect: it returns the current count and then
			// counts down, and a read at 0 re-rolls it. Starting from 3, successive reads give 3,
			// 2, 1, 0, then a value from 3 to 5.
			int count = m_RateGameCountDown;
			if(m_RateGameCountDown == 0)
			{
				ScheduleNextRateGamePopup();
			}
			else
			{
				m_RateGameCountDown--;
			}
			return count;
		}
	}

	public bool IsTutorialFinished
	{
		get {
			return PlayerPrefs.GetInt(TAG_TUTORIAL_FINISHED, 0) == 1;
		}
		set {
			PlayerPrefs.SetInt(TAG_TUTORIAL_FINISHED, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	public bool IsGameRated
	{
		get {
			return PlayerPrefs.GetInt(TAG_RATE_GAME_FINISHED, 0) == 1;
		}
		set {
			PlayerPrefs.SetInt(TAG_RATE_GAME_FINISHED, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	public string UserID
	{
		get {
			return PlayerPrefs.GetString(TAG_USERID, string.Empty);
		}
		set {
			PlayerPrefs.SetString(TAG_USERID, value);
			PlayerPrefs.Save();
		}
	}

	private void ScheduleNextRateGamePopup()
	{
		// The int overload excludes 6, so the next countdown is 3, 4 or 5.
		m_RateGameCountDown = UnityEngine.Random.Range(3, 6);
	}

	public float GetLastScore(Difficulty gameDifficulty)
	{
		float lastScore = 0F;
		// TryGetValue leaves 0 in lastScore when no game has been played at this difficulty in
		// this session.
		m_LastScoreTable.TryGetValue(gameDifficulty, out lastScore);
		return lastScore;	
	}
	
	public float GetBestScore(Difficulty gameDifficulty)
	{
		float bestScore = 0F;
		
		// A difficulty with no saved best reads as 0, and that 0 is what new scores are compared
		// against.
		if(m_BestScoreTable != null && m_BestScoreTable.ContainsKey(gameDifficulty))
		{
			bestScore = m_BestScoreTable[gameDifficulty];
		}
		
		return bestScore;
	}
	
	public void SetBestScore(Difficulty gameDifficulty, float score)
	{
		if(m_BestScoreTable.ContainsKey(gameDifficulty))
		{
			m_BestScoreTable[gameDifficulty] = score;
		}
		else
		{
			m_BestScoreTable.Add(gameDifficulty, score);
		}
		
		// Every change rewrites the whole table to PlayerPrefs.
		SaveScores(m_BestScoreTable);
	}
	
	/// <summary>
	/// The last score is always recorded; the best is replaced, and sent to the leaderboard, only when
	/// the new score ranks better under the difficulty's order and passes the tap-count check.
	/// </summary>
	public void SubmitScore(Difficulty gameDifficulty, float score)
	{
		m_LastScoreTable[gameDifficulty] = score;
		
		float currentBestScore = GetBestScore(gameDifficulty);
		
		ScoreOrder order = Calnevan.HitTower.Engine.ScoreRuleDefinitionManager.GetScoreOrder(gameDifficulty);
		
		// A result of 1 is taken to mean the new score ranks better under this difficulty's order;
		// any other result leaves the best unchanged.
		if(Calnevan.HitTower.Engine.ScoreRuleDefinitionManager.IsFirstScoreBetter(score, currentBestScore, order) == 1)
   		{
			if(Calnevan.HitTower.Engine.ScoreChecker.CheckScore(score, m_ColorTapCount))
			{
				SetBestScore(gameDifficulty, score);
				MultiGameServices.GetInstance().SubmitScore(gameDifficulty, score);
			}
		}
	}

	public void SyncScore(Difficulty dif, float returnScore)
	{
		float currentScore = GetBestScore(dif);
		
		int result = Calnevan.HitTower.Engine.ScoreRuleDefinitionManager.IsFirstScoreBetter(currentScore, returnScore, Calnevan.HitTower.Engine.ScoreRuleDefinitionManager.GetScoreOrder(dif));

		// Here the stored best is the first argument, so -1 is read as the returned score ranking
		// better; the local best is then replaced without being resubmitted.
		if(result == -1)
		{
   			SetBestScore(dif, returnScore);
		}
	}
	
	public Difficulty GameDifficulty
	{
		get {
			return m_GameDifficulty;
		}
		set {
			m_GameDifficulty = value;
		}
	}
	
	public void DeletePlayerPrefs()
	{
		PlayerPrefs.DeleteAll();
		// Last scores and the chosen difficulty in memory are left as they were.
		m_BestScoreTable.Clear();
	}
	
	public void SetPlayerPrefsUserId(string userId)
	{
		// An empty id is ignored, so it never clears a stored id.
		if(userId != string.Empty)
		{
			PlayerPrefs.SetString(TAG_USERID, userId);
		}
	}
	
	public Dictionary<string, Achievement> LoadAchievements()
	{
		Dictionary<string, Achievement> achievementDictionary = new Dictionary<string, Achievement>();

		string serializedString = PlayerPrefs.GetString(TAG_ACHIEVEMENTS, string.Empty);

		// Stored as one JSON object keyed by achievement id, with each value a map holding ID,
		// IsUnlocked and CurrentStep.
		if(serializedString != string.Empty)
		{
			IDictionary dictionary = (IDictionary)Json.Deserialize(serializedString);
			
			foreach(DictionaryEntry de in dictionary)
			{
				Dictionary<string, object> actMap = de.Value as Dictionary<string, object>;
				
				string id = string.Empty;
				bool isUnlocked = false;
				int currentStep = 0;
				
				if(actMap != null)
				{
					foreach(KeyValuePair<string, object> kvp in actMap)
					{
						switch(kvp.Key)
						{
							case "ID":
								id = kvp.Value.ToString();
								break;
							case "IsUnlocked":
								// Compared in lower case because SaveAchievements writes
								// bool.ToString, which gives "True" or "False".
								isUnlocked = (kvp.Value.ToString().ToLower() == "true");
								break;
							case "CurrentStep":
								// An unparsable step leaves currentStep at 0, since TryParse sets
								// it to 0 on failure.
								int.TryParse(kvp.Value.ToString(), out currentStep);
								break;
						}
					}
				}
				
				// Entries without an ID are dropped.
				if(!string.IsNullOrEmpty(id))
				{
					Achievement achievement = new Achievement(id);
					achievement.IsUnlocked = isUnlocked;
					achievement.CurrentStep = currentStep; 
					
					achievementDictionary.Add(id, achievement);
				}
			}
		}

		return achievementDictionary;
	}
	
	public void SaveAchievements(Dictionary<string, Achievement> achievementDictionary)
	{
		// An empty dictionary writes nothing, so previously saved achievements stay in
		// PlayerPrefs.
		if(achievementDictionary.Count > 0)
		{
			Dictionary<string, Dictionary<string, string>> achievementDataSets = new Dictionary<string, Dictionary<string, string>>();
		
			foreach(KeyValuePair<string, Achievement> kvp in achievementDictionary)
			{
				Dictionary<string, string> achievementMap = new Dictionary<string, string>();
				
				Achievement achievement = kvp.Value;
				
				achievementMap.Add("ID", achievement.ID );
				achievementMap.Add("IsUnlocked", (achievement.IsUnlocked).ToString());
				achievementMap.Add("CurrentStep", (achievement.CurrentStep).ToString());
				
				achievementDataSets.Add(kvp.Key, achievementMap);
			}
			
			string serializedString = Json.Serialize(achievementDataSets);
			PlayerPrefs.SetString(TAG_ACHIEVEMENTS, serializedString);
			PlayerPrefs.Save();
		}
	}
	
	private Dictionary<Difficulty, float> LoadScores()
	{
		Dictionary<Difficulty, float> scoreDictionary = new Dictionary<Difficulty, float>();

		string serializedString = PlayerPrefs.GetString(TAG_BEST_SCORES, string.Empty);

		if(serializedString != string.Empty)
		{
			IDictionary dictionary = (IDictionary)Json.Deserialize(serializedString);
			
			foreach(var key in dictionary.Keys)
			{
				// Keys are difficulty names; a key that is not a Difficulty name makes Enum.Parse
				// throw.
				Difficulty difficulty = (Difficulty)Enum.Parse(typeof(Difficulty), key.ToString());
				float score = float.Parse(dictionary[key].ToString());
				
				scoreDictionary.Add(difficulty, score);
			}
		}

		return scoreDictionary;
	}
	
	private void SaveScores(Dictionary<Difficulty, float> scoreDictionary)
	{
		string serializedString = Json.Serialize(scoreDictionary);
		PlayerPrefs.SetString(TAG_BEST_SCORES, serializedString);
		PlayerPrefs.Save();
	}
}
