// Stand-in for the Unity engine (Component, Behaviour, MonoBehaviour, Transform, coroutines). Not
// Unity's code.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return m_GameObject.transform; }
		}

		public override string name
		{
			get { return m_GameObject.name; }
			set { m_GameObject.name = value; }
		}

		internal override bool IsDestroyed
		{
			get { return m_Destroyed || m_GameObject == null || m_GameObject.m_Destroyed; }
		}

		public T GetComponent<T>() where T : Component
		{
			return m_GameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		[SerializeField]
		private bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal float m_ResumeTime;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;

		/// <summary>
		/// Runs the routine at once up to its first yield; the player resumes it after each frame's
		/// Update, as long as the object stays active.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine();
			coroutine.m_Owner = this;
			coroutine.m_Routine = routine;
			Player.Resume(coroutine);
			return coroutine;
		}
	}

	public sealed class Transform : Component, IEnumerable
	{
		private Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		/// <summary>
		/// Position in the scene: the local positions added up the parents (no rotation or scale).
		/// </summary>
		public Vector3 position
		{
			get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
		}

		/// <summary>
		/// A scene object moved under a parent takes the parent's scene; a root in the scene stays one.
		/// </summary>
		internal void SetParent(Transform value, bool awaken)
		{
			bool inScene = value != null ? value.gameObject.m_InScene : gameObject.m_InScene || m_Parent == null;
			if (m_Parent != null)
			{
				m_Parent.m_Children.Remove(this);
			}
			Player.s_Roots.Remove(gameObject);
			m_Parent = value;
			if (value != null)
			{
				value.m_Children.Add(this);
			}
			else if (inScene)
			{
				Player.s_Roots.Add(gameObject);
			}
			Player.SetInScene(gameObject, inScene);
			if (awaken)
			{
				Player.Awaken(gameObject);
			}
		}

		public Transform FindChild(string childName)
		{
			foreach (Transform child in m_Children)
			{
				if (child.name == childName)
				{
					return child;
				}
			}
			return null;
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(m_Children).GetEnumerator();
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotation = Quaternion.Euler(localRotation.eulerAngles + new Vector3(xAngle, yAngle, zAngle));
		}
	}
}
