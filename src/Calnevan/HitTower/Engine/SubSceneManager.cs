/*
 * Switches between sub-scene prefabs inside one Unity scene. At Awake it loads the prefabs from
 * Resources into a dictionary keyed by each prefab's SubSceneObject.sceneID. Live scenes ask for a
 * change through their GoToScene event, and the request is queued only while m_SceneInTransit is
 * false. Update runs at most one change per frame and sets the flag back to true. The flag clears
 * again only when a scene raises EnableSceneTransit, so every scene must raise it once it is ready
 * or no later change runs. Instantiated scenes are kept in a list and reused instead of being
 * created again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Calnevan.HitTower.Engine
{	
	public class SubSceneManager : MonoBehaviour
	{
		/// <summary>
		/// Transition modes passed to GoToScene; only 1 and 2 set up slide-and-turn tweens.
		/// </summary>
		public const int TRANSITION_NONE = 0;
		public const int TRANSITION_ROTATE_COUNTERCLOCKWISE = 1;
		public const int TRANSITION_ROTATE_CLOCKWISE = 2;

		public static SubSceneManager s_Instance;

		/// <summary>
		/// A queued scene-change request; it is a struct, so it is stored in the queue by value.
		/// </summary>
		struct ChangeSceneTask{
			public int m_ToSceneID;
			public int m_TransitMode;
			public bool m_DestroyCurrentScene;
		}

		private Dictionary<int, GameObject> m_SubScenePrefabsDictionary;
		private List<GameObject> m_InstantiatedScenesList;
		/// <summary>
		/// While true, GoToScene drops requests and Update runs none. It starts true, so nothing
		/// happens until the first scene raises EnableSceneTransit.
		/// </summary>
		private bool m_SceneInTransit = true;
		private Queue<ChangeSceneTask> m_ChangeSceneTaskQueue;

		private GameObject m_CurrentScene;
		void Awake () {
			s_Instance = this;
			m_SubScenePrefabsDictionary = new Dictionary<int, GameObject>();
			m_InstantiatedScenesList = new List<GameObject>();
			m_ChangeSceneTaskQueue = new Queue<ChangeSceneTask>();
			GameObject[] subScenes = Resources.LoadAll<GameObject>("Prefab/SubScenePrefabs");
			foreach(GameObject prefab in subScenes){
				AddPrefabToList(prefab);
			}
		}
		// Use this for initialization
		void Start () {
			Calnevan.Sound.SoundConfiguration.Initialize ();
			InstantiateFirstSubScene();
		}

		/// <summary>
		/// Deactivating the prefab makes each copy made from it start inactive, so scenes are
		/// switched on explicitly. A repeated sceneID makes Dictionary.Add throw ArgumentException.
		/// </summary>
		private void AddPrefabToList(GameObject subScenePrefab){
			SubSceneObject subSceneObject = subScenePrefab.GetComponent<SubSceneObject>();
			subScenePrefab.SetActive(false);
			m_SubScenePrefabsDictionary.Add(subSceneObject.sceneID,subScenePrefab);
		}

		/// <summary>
		/// Needs a prefab whose sceneID is 0, otherwise the indexer throws KeyNotFoundException.
		/// The first scene enters at once with no tween, and the manager subscribes to both of its
		/// events.
		/// </summary>
		private void InstantiateFirstSubScene(){
			m_CurrentScene = NGUITools.AddChild(this.gameObject, m_SubScenePrefabsDictionary[0]);
			m_CurrentScene.SetActive(true);
			m_InstantiatedScenesList.Add(m_CurrentScene);
			m_CurrentScene.GetComponent<SubSceneObject>().EnableSceneTransit += EnableSceneTransit;
			m_CurrentScene.GetComponent<SubSceneObject>().GoToScene += GoToScene;
			m_CurrentScene.GetComponent<SubSceneObject>().OnEnterSubScene();
		}
		/// <summary>
		/// Scans the live scenes in order and returns the first with a matching sceneID, or null
		/// when none is live.
		/// </summary>
		private GameObject FindInstantiatedSubScene(int sceneID){
			GameObject ret = null;
			foreach(GameObject obj in m_InstantiatedScenesList){
				if((obj.GetComponent("SubSceneObject") as SubSceneObject).sceneID == sceneID){
					ret = obj;
					break;
				}
			}
			return ret;
		}

		public void EnableSceneTransit(){
			m_SceneInTransit = false;
		}

		/// <summary>
		/// Requests that arrive during a change, or before the first EnableSceneTransit, are
		/// discarded rather than deferred.
		/// </summary>
		public void GoToScene(int sceneID, int transitMode, bool destroyCurrentScene){
			if(m_SceneInTransit == false){
				ChangeSceneTask task;
				task.m_ToSceneID = sceneID;
				task.m_TransitMode = transitMode;
				task.m_DestroyCurrentScene = destroyCurrentScene;
				m_ChangeSceneTaskQueue.Enqueue(task);
			}
		}

		void Update () {
			if(m_ChangeSceneTaskQueue.Count > 0 && m_SceneInTransit == false){
				m_SceneInTransit = true;
				ExecuteSceneTransit();
			}
		}

		void ExecuteSceneTransit(){
			ChangeSceneTask task = m_ChangeSceneTaskQueue.Dequeue();
			GameObject foundScene = FindInstantiatedSubScene(task.m_ToSceneID);
			
			// A scene that is not yet live is instantiated from its prefab, which is inactive, and
			// the manager subscribes to its events.
			if(foundScene == null){
				foundScene = NGUITools.AddChild(this.gameObject, m_SubScenePrefabsDictionary[task.m_ToSceneID]);
				foundScene.GetComponent<SubSceneObject>().EnableSceneTransit += EnableSceneTransit;
				foundScene.GetComponent<SubSceneObject>().GoToScene += GoToScene;
				m_InstantiatedScenesList.Add(foundScene);
			}

			TweenPosition currentScenePosition = m_CurrentScene.GetComponent<TweenPosition>();
			TweenRotation currentSceneRotation = m_CurrentScene.GetComponent<TweenRotation>();
			TweenPosition foundScenePosition = foundScene.GetComponent<TweenPosition>();
			TweenRotation foundSceneRotation = foundScene.GetComponent<TweenRotation>();
			
			// Rewinding all four tweens first lets a reused scene replay from its start values.
			if(task.m_TransitMode != TRANSITION_NONE)
			{
				currentScenePosition.ResetToBeginning();
				currentSceneRotation.ResetToBeginning();
				foundScenePosition.ResetToBeginning();
				foundSceneRotation.ResetToBeginning();
			}


			// Counter-clockwise: over 1 s the current scene eases from the origin to (-1650, -600)
			// while turning to 40 degrees on z. The incoming scene starts at (1650, -600), turned
			// -40 degrees, and eases to the origin at 0 degrees. The clockwise branch mirrors the
			// x signs and the angles.
			if(task.m_TransitMode == TRANSITION_ROTATE_COUNTERCLOCKWISE)
			{
				currentScenePosition.from = new Vector3(0,0,0);
				currentScenePosition.to = new Vector3(-1650f, -600f, 0);
				currentScenePosition.style = UITweener.Style.Once;
				currentScenePosition.method = UITweener.Method.EaseOut;
				currentScenePosition.duration = 1;
				currentScenePosition.Play(true);

				currentSceneRotation.from = new Vector3(0,0,0);
				currentSceneRotation.to = new Vector3(0,0,40);	
				currentSceneRotation.style = UITweener.Style.Once;
				currentSceneRotation.method = UITweener.Method.EaseOut;
				currentSceneRotation.duration = 1;
				currentSceneRotation.Play(true);

				foundScene.transform.localPosition = new Vector3(1650f, -600f, 0);
				foundScenePosition.from = foundScene.transform.localPosition;
				foundScenePosition.to = new Vector3(0,0,0);	
				foundScenePosition.style = UITweener.Style.Once;
				foundScenePosition.method = UITweener.Method.EaseOut;
				foundScenePosition.duration = 1;
				foundScenePosition.Play(true);
				
				foundSceneRotation.from = new Vector3(0,0,-40);
				foundSceneRotation.to = new Vector3(0,0,0);	
				foundSceneRotation.style = UITweener.Style.Once;
				foundSceneRotation.method = UITweener.Method.EaseOut;
				foundSceneRotation.duration = 1;
				foundSceneRotation.Play(true);
				
			}
			else if(task.m_TransitMode == TRANSITION_ROTATE_CLOCKWISE)
			{
				currentScenePosition.from = new Vector3(0,0,0);
				currentScenePosition.to = new Vector3(1650f, -600f, 0);
				currentScenePosition.style = UITweener.Style.Once;
				currentScenePosition.method = UITweener.Method.EaseOut;
				currentScenePosition.duration = 1;
				currentScenePosition.Play(true);
				
				currentSceneRotation.from = new Vector3(0,0,0);
				currentSceneRotation.to = new Vector3(0,0,-40);	
				currentSceneRotation.style = UITweener.Style.Once;
				currentSceneRotation.method = UITweener.Method.EaseOut;
				currentSceneRotation.duration = 1;
				currentSceneRotation.Play(true);
				
				foundScene.transform.localPosition = new Vector3(-1650f, -600f, 0);
				foundScenePosition.from = foundScene.transform.localPosition;
				foundScenePosition.to = new Vector3(0,0,0);	
				foundScenePosition.style = UITweener.Style.Once;
				foundScenePosition.method = UITweener.Method.EaseOut;
				foundScenePosition.duration = 1;
				foundScenePosition.Play(true);
				
				foundSceneRotation.from = new Vector3(0,0,40);
				foundSceneRotation.to = new Vector3(0,0,0);	
				foundSceneRotation.style = UITweener.Style.Once;
				foundSceneRotation.method = UITweener.Method.EaseOut;
				foundSceneRotation.duration = 1;
				foundSceneRotation.Play(true);
			}
			
			// With animation, the incoming scene's OnEnterSubScene waits for its rotation tween to
			// finish. When destroying, the old scene's OnExitScreenDestroy waits for the same
			// tween. The old scene leaves the list and loses its subscriptions at once, so it can
			// no longer request scenes. If it is not destroyed, it stays active at its tween end
			// point.
			if(task.m_TransitMode != TRANSITION_NONE){
				EventDelegate.Add(foundSceneRotation.onFinished,foundScene.GetComponent<SubSceneObject>().OnEnterSubScene);
				if(task.m_DestroyCurrentScene){
					m_InstantiatedScenesList.Remove(m_CurrentScene);
					m_CurrentScene.GetComponent<SubSceneObject>().EnableSceneTransit -= EnableSceneTransit;
					m_CurrentScene.GetComponent<SubSceneObject>().GoToScene -= GoToScene;
					EventDelegate.Add(foundSceneRotation.onFinished,m_CurrentScene.GetComponent<SubSceneObject>().OnExitScreenDestroy);
				}
			}else{
				// Without animation the swap is immediate. The old scene is either destroyed or
				// only deactivated, and a deactivated scene stays in the list for reuse.
				if(task.m_DestroyCurrentScene){
					m_InstantiatedScenesList.Remove(m_CurrentScene);
					m_CurrentScene.GetComponent<SubSceneObject>().EnableSceneTransit -= EnableSceneTransit;
					m_CurrentScene.GetComponent<SubSceneObject>().GoToScene -= GoToScene;
					m_CurrentScene.GetComponent<SubSceneObject>().OnExitScreenDestroy();
				}else{
					m_CurrentScene.SetActive(false);
				}
				foundScene.GetComponent<SubSceneObject>().OnEnterSubScene();
			}

			foundScene.SetActive(true);
			// m_SceneInTransit stays true until this new scene raises EnableSceneTransit.
			m_CurrentScene = foundScene;
		}	
		
	}
}
