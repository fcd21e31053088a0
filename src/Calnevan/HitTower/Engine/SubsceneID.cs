namespace Calnevan.HitTower.Engine
{
	/// <summary>
	/// The sceneID of each sub-screen prefab; 3 is the game screen, which the code names by number.
	/// </summary>
	public enum SubsceneID
	{
		MAIN_MENU_SCREEN = 0,
		CHOOSE_LEVEL_SCREEN = 1,
		SETTINGS_SCREEN = 2,
		SCORE_SCREEN = 4,
		INTRO_SCREEN = 5
	}
}
