namespace Calnevan.HitTower.Engine
{
	/// <summary>
	/// SubSceneManager's transition into each screen: forward counterclockwise, back to the menu
	/// clockwise. None is TRANSITION_NONE, which would tell a screen it entered before its Start ran.
	/// </summary>
	public enum TransitMode
	{
		MAIN_MENU_SCREEN_WITH_CHOOSE_LEVEL = SubSceneManager.TRANSITION_ROTATE_COUNTERCLOCKWISE,
		SETTINGS_SCREEN = SubSceneManager.TRANSITION_ROTATE_COUNTERCLOCKWISE,
		INTRO_SCREEN = SubSceneManager.TRANSITION_ROTATE_COUNTERCLOCKWISE,
		RESULT_SCREEN = SubSceneManager.TRANSITION_ROTATE_COUNTERCLOCKWISE,
		MAIN_MENU_SCREEN = SubSceneManager.TRANSITION_ROTATE_CLOCKWISE
	}
}
