using UnityEngine;

using Calnevan.HitTower.Data;

/// <summary>
/// Difficulty picker; each difficulty button stores its choice on the shared holder before leaving,
/// so the next scene reads it.
/// </summary>
public class DifficultySubSceneObject : Calnevan.HitTower.Engine.SubSceneObject
{	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public override void OnEnterSubScene()
	{
		// Entry is immediate, so transit is enabled as soon as the sub scene is entered.
		OnEnterSubSceneDone();
	}

	public override void OnEnterSubSceneDone()
	{
		RaiseEnableSceneTransit();
	}

	public override void OnExitSubScene(int sceneID, int transitMode, bool destroyCurrentScene)
	{
		OnExitSubSceneDone(sceneID, transitMode, destroyCurrentScene);
	}

	public void OnEasyButtonClicked()
	{
		GameDataHolder.GetInstance().GameDifficulty = Difficulty.EASY;
		// Scene 3 with transit mode 1; the difficulty has to be set before this call.
		OnExitSubScene(3, 1, true);
	}
	
	public void OnNormalButtonClicked()
	{
		GameDataHolder.GetInstance().GameDifficulty = Difficulty.NORMAL;
		OnExitSubScene(3, 1, true);
	}
	
	public void OnHardButtonClicked()
	{
		GameDataHolder.GetInstance().GameDifficulty = Difficulty.HARD;
		OnExitSubScene(3, 1, true);
	}
	
	public void OnHellButtonClicked()
	{
		GameDataHolder.GetInstance().GameDifficulty = Difficulty.HELL;
		OnExitSubScene(3, 1, true);
	}
	
	public void OnGhostButtonClicked()
	{
		GameDataHolder.GetInstance().GameDifficulty = Difficulty.GHOST;
		OnExitSubScene(3, 1, true);
	}
		
	public void OnMenuButtonClicked()
	{
		// Scene 0 with transit mode 2, the same target the result screen's menu button uses.
		OnExitSubScene(0, 2, true);
	}
	
}
