/*
 * Directs the initial scene. On start it loads the game language, leaderboard and score-rule
 * definitions, and registers for "PLATFORM_SERVICE_INITIALIZED". It then initializes the platform
 * services, centres and animates a loading label, and asks to go to GAME_STAGE. SceneOnDestroy
 * unregisters the listener; HandleEvent recognises the key but takes no action.
 */
using UnityEngine;
using System.Collections;
using Calnevan.Core;
using Calnevan.Events;
using Calnevan.HitTower.Engine;
using Calnevan.Ui;
using Calnevan.Social;
using System;

namespace Calnevan.HitTower.View
{
	public class InitSceneDirector : SceneDirector , IEventListener
	{
		private UILabel m_LoadingLabel;
		private int m_NumberOfDots;
		private string m_LoadingLabelString;

		protected override ISceneInfo GetSceneInfo ()
		{
			return new HitTowerSceneInfo();
		}
		protected override void SceneOnAwake ()
		{
		}
		protected override void SceneOnStart ()
		{
			LanguageManager.SetGameLanguage();
			LeaderboardDefinitionManager.LoadLeaderboardDefinition();
			ScoreRuleDefinitionManager.LoadScoreRuleDefinition();
			
			// Registering before Initialize lets a notification raised during that call reach this
			// listener.
			EventHub.RegisterEvent("PLATFORM_SERVICE_INITIALIZED",this);
			MultiGameServices.GetInstance().Initialize();

			m_LoadingLabel = GetChildGameObject ("LoadingLabel").GetComponent<UILabel>();
			m_LoadingLabelString = Localization.Get ("LOADING");
			// Centres the label using its width at this moment; later dot changes do not re-centre
			// it.
			float centeredX = -m_LoadingLabel.localSize.x * 0.5f;
			m_LoadingLabel.transform.localPosition = new Vector3(centeredX, 0, 0);
			StartCoroutine (UpdateText());

			GoToScene(HitTowerSceneInfo.GAME_STAGE);
		}
		
		protected override void SceneOnDestroy(){
			EventHub.UnregisterEvent("PLATFORM_SERVICE_INITIALIZED",this);
		}

		/// <summary>
		/// Every 0.25 s it shows the localized text followed by 0, 1, 2, then 3 dots. After 3 dots
		/// the counter reaches 4 and resets to 0, so one cycle lasts 1 s. The loop ends only when
		/// the coroutine is stopped.
		/// </summary>
		private IEnumerator UpdateText() {

			while (true) {

				m_LoadingLabel.text = m_LoadingLabelString;
				for(int i=0; i<m_NumberOfDots; i++) {
					m_LoadingLabel.text += ".";
				}
				
				if(++m_NumberOfDots == 4) {
					m_NumberOfDots = 0;
				}
				
				yield return new WaitForSeconds(0.25f); // update after this amount of seconds
			}
		}

		public void HandleEvent (object sender, string key, EventArgs args)
		{
			switch(key)
			{
				case "PLATFORM_SERVICE_INITIALIZED":
				break;
			}
		}
	}
}
