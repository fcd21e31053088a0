/*
 * Maps scene IDs to GameScene entries carrying the scene name. Each call to GetSceneList builds a
 * new dictionary, and FirstSceneID returns INIT, which is 0.
 */
using System.Collections.Generic;
using Calnevan.Core;

namespace Calnevan.HitTower
{
	public class HitTowerSceneInfo : ISceneInfo
	{
		/// <summary>
		/// Static fields rather than constants, used both as the dictionary keys and as the
		/// GameScene IDs.
		/// </summary>
		public static int INIT = 0;
		public static int SPLASHSCREEN = 1;
		public static int START_SCREEN = 2;
		public static int GAME_STAGE = 3;
		public Dictionary<int, GameScene> GetSceneList()
		{
			Dictionary<int, GameScene> sceneList = new Dictionary<int, GameScene>();
			sceneList.Add(INIT, new GameScene(INIT,"InitScene"));
			sceneList.Add(SPLASHSCREEN, new GameScene(SPLASHSCREEN,"SplashscreenScene"));
			sceneList.Add(START_SCREEN, new GameScene(START_SCREEN,"StartScreenScene"));
			sceneList.Add(GAME_STAGE, new GameScene(GAME_STAGE,"GameScene"));
			return sceneList;
		}

		public int FirstSceneID
		{
			get{ return INIT; }
		}
		
	}
}
