using UnityEngine;

using Calnevan.HitTower.Data;
using Calnevan.HitTower.Engine;

/// <summary>
/// Difficulty picker; each difficulty button stores its choice on the shared holder before leaving,
/// so the next scene reads it.
/// </summary>
public class DifficultySubSceneObject : SubSceneObject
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
		// Scene 3 is the game screen; the difficulty has to be set before this call.
		OnExitSubScene(3, SubSceneManager.TRANSITION_ROTATE_COUNTERCLOCKWISE, true);
	}
	
	public void OnNormalButtonClicked()
	{
		GameDataHolder.GetInstance().GameDifficulty = Difficulty.NORMAL;
		OnExitSubScene(3, SubSceneManager.TRANSITION_ROTATE_COUNTERCLOCKWISE, true);
	}
	
	public void OnHardButtonClicked()
	{
		GameDataHolder.GetInstance().GameDifficulty = Difficulty.HARD;
		OnExitSubScene(3, SubSceneManager.TRANSITION_ROTATE_COUNTERCLOCKWISE, true);
	}
	
	public void OnHellButtonClicked()
	{
		GameDataHolder.GetInstance().GameDifficulty = Difficulty.HELL;
		OnExitSubScene(3, SubSceneManager.TRANSITION_ROTATE_COUNTERCLOCKWISE, true);
	}
	
	public void OnGhostButtonClicked()
	{
		GameDataHolder.GetInstance().GameDifficulty = Difficulty.GHOST;
		OnExitSubScene(3, SubSceneManager.TRANSITION_ROTATE_COUNTERCLOCKWISE, true);
	}
		
	public void OnMenuButtonClicked()
	{
		// The same target the result screen's menu button uses.
		OnExitSubScene((int) SubsceneID.MAIN_MENU_SCREEN, (int) TransitMode.MAIN_MENU_SCREEN, true);
	}
	
}
