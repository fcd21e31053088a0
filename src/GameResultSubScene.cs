/*
 * Fills in the result screen from GameDataHolder and reports the finished game as achievement
 * progress. Start decides whether to show the rating popup, sets the difficulty, last score and
 * best score labels, and builds a table of string keys to values for
 * MultiGameServices.SubmitAchievementAction. The popup found in Start is shown only when
 * OnEnterSubSceneDone runs, just before scene transit is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

using Calnevan.HitTower.Data;
using Calnevan.HitTower.Engine;

public class GameResultSubScene : SubSceneObject
{
	private UILabel m_LastGameScoreLabel;
	private UILabel m_BestScoreLabel;
	private UILabel m_DifficultyLabel;
	private GameObject m_RateGamePopup;

	// Use this for initialization
	void Start () {
		m_RateGamePopup = null;
		// The && stops early, so once the game is rated, RateGameCountDown is neither read nor
		// counted down.
		if(!GameDataHolder.GetInstance().IsGameRated
			&& GameDataHolder.GetInstance().RateGameCountDown == 0)
		{
			m_RateGamePopup = GetChildGameObject("ratePopup");
		}
		
		m_LastGameScoreLabel = GetChildGameObject("LastGameScoreLabel").GetComponent<UILabel>();
		m_BestScoreLabel = GetChildGameObject("BestScoreLabel").GetComponent<UILabel>();
		m_DifficultyLabel = GetChildGameObject("DifficultyLabel").GetComponent<UILabel>();
		
		Difficulty gameDifficulty = GameDataHolder.GetInstance().GameDifficulty;
		
		Dictionary<string, float> achievementTable = new Dictionary<string,float>();
		
		string winnerRecord = "-1";
		string difficultyRecord = "-1";
		
		// Each difficulty picks two achievement keys; for HARD, key "3" gets 1 and key "8" gets
		// the last score.
		switch(gameDifficulty)
		{
			case Difficulty.EASY:
				m_DifficultyLabel.text= Localization.Get("EASY");
				winnerRecord = "1";
				difficultyRecord = "6";
				break;
			case Difficulty.NORMAL:
				m_DifficultyLabel.text = Localization.Get("NORMAL");
				winnerRecord = "2";
				difficultyRecord = "7";
				break;
			case Difficulty.HARD:
				m_DifficultyLabel.text = Localization.Get("HARD");
				winnerRecord = "3";
				difficultyRecord = "8";
				break;
			case Difficulty.HELL:
				m_DifficultyLabel.text = Localization.Get("HELL");
				winnerRecord = "4";
				difficultyRecord = "9";
				break;
			case Difficulty.GHOST:
				m_DifficultyLabel.text = Localization.Get("GHOST");
				winnerRecord = "5";
				difficultyRecord = "10";
				break;
		}
		
		int[] colorArray = GameDataHolder.GetInstance().ColorTapCount;
		
		for(int i = 0; i < colorArray.Length; i++)
		{
			if(colorArray[i] > 0)
			{
				string colorRecord = string.Empty;
				// Tap-count index i maps to key 11 + i for indexes 0 to 5; colors with no taps, or
				// with a higher index, add nothing.
				switch(i)
				{
					case 0:
						colorRecord = "11";
						break;
					case 1:
						colorRecord = "12";
						break;
					case 2:
						colorRecord = "13";
						break;
					case 3:
						colorRecord = "14";
						break;
					case 4:
						colorRecord = "15";
						break;
					case 5:
						colorRecord = "16";
						break;

				}
				
				if(colorRecord != string.Empty)
				{
					achievementTable.Add(colorRecord, colorArray[i]);
				}
			}
		}
		
		float lastScore = GameDataHolder.GetInstance().GetLastScore(gameDifficulty);
		m_LastGameScoreLabel.text = string.Format(Localization.Get("LAST_SCORE"), lastScore.ToString());
		
		float bestScore = GameDataHolder.GetInstance().GetBestScore(gameDifficulty);
		m_BestScoreLabel.text = string.Format(Localization.Get("BEST_SCORE"), bestScore.ToString());
		
		achievementTable.Add(winnerRecord, 1);
		// The float score is truncated for the table, so 12.7 is reported as 12.
		achievementTable.Add(difficultyRecord, (int)lastScore);
		Calnevan.Social.MultiGameServices.GetInstance().SubmitAchievementAction(achievementTable);

	}

	public override void OnEnterSubScene()
	{
		OnEnterSubSceneDone();
	}

	public override void OnEnterSubSceneDone()
	{
		// Null unless Start chose to show the popup on this visit.
		if(m_RateGamePopup != null)
		{
			m_RateGamePopup.SetActive(true);
		}

		RaiseEnableSceneTransit();
	}

	public override void OnExitSubScene(int sceneID, int transitMode, bool destroyCurrentScene)
	{
		OnExitSubSceneDone(sceneID, transitMode, destroyCurrentScene);
	}

	public void OnMenuButtonClicked()
	{
		OnExitSubScene((int) SubsceneID.MAIN_MENU_SCREEN, (int) TransitMode.MAIN_MENU_SCREEN, true);
	}

	public void OnRetryButtonClicked()
	{
		// Replays by going back to scene 3 with a clockwise transition, while the difficulty
		// buttons use a counterclockwise one.
		OnExitSubScene(3, SubSceneManager.TRANSITION_ROTATE_CLOCKWISE, true);
	}
}
