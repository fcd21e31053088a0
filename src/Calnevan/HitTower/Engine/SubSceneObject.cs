/*
 * Base class for sub-scenes driven by SubSceneManager. The manager subscribes to its two events. A
 * subclass calls RaiseEnableSceneTransit when it is ready for scene changes, and
 * OnExitSubSceneDone to request one. OnExitScreenDestroy removes the whole GameObject.
 */
using UnityEngine;
using Calnevan.Ui;

namespace Calnevan.HitTower.Engine
{
	public class SubSceneObject : UIComponent {

		public delegate void EnableSceneTransitHandler();
		public event EnableSceneTransitHandler EnableSceneTransit;
		
		public delegate void GoToSceneHandler(int sceneID, int transitMode, bool destroyCurrentScene);
		public event GoToSceneHandler GoToScene;
		
		public int sceneID;

		protected void RaiseEnableSceneTransit()
		{
			if(EnableSceneTransit != null)
				EnableSceneTransit();
		}

		public virtual void OnEnterSubScene(){}

		public virtual void OnEnterSubSceneDone(){}
		
		public virtual void OnExitSubScene(int sceneID, int transitMode, bool destroyCurrentScene){}

		/// <summary>
		/// Forwards the request to the manager; with no subscriber the call does nothing.
		/// </summary>
		public virtual void OnExitSubSceneDone(int sceneID, int transitMode, bool destroyCurrentScene){
			if(GoToScene != null)
				GoToScene(sceneID,transitMode,destroyCurrentScene);
		}
		
		public virtual void OnBackButtonClicked(){}

		public virtual void OnExitScreenDestroy(){
			GameObject.Destroy(this.gameObject);
		}

	}
}
