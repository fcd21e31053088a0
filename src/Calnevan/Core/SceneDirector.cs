using UnityEngine;
using Calnevan.Ui;

namespace Calnevan.Core
{
	/// <summary>
	/// Base of a scene's director: Unity's Awake, Start and OnDestroy run the scene's own hooks, and
	/// GoToScene loads another scene of the scene list.
	/// </summary>
	public abstract class SceneDirector : UIComponent
	{
		protected abstract ISceneInfo GetSceneInfo();
		protected abstract void SceneOnAwake();
		protected abstract void SceneOnStart();
		protected abstract void SceneOnDestroy();

		void Awake()
		{
			SceneOnAwake();
		}

		void Start()
		{
			SceneOnStart();
		}

		void OnDestroy()
		{
			SceneOnDestroy();
		}

		/// <summary>
		/// The ID must be a key of the scene list; the Unity scene of that name replaces this one.
		/// </summary>
		protected void GoToScene(int sceneID)
		{
			Application.LoadLevel(GetSceneInfo().GetSceneList()[sceneID].Name);
		}
	}
}
