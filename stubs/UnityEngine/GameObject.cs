// Stand-in for the Unity engine (UnityEngine.GameObject): components, activation and lookups. Not
// Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_InScene;
		private readonly Transform m_Transform;

		/// <summary>
		/// A new object is outside the scene until a scene or a parent in the scene takes it.
		/// </summary>
		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get { return m_ActiveSelf && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Turning an object on in the scene wakes its components at once.
		/// </summary>
		public void SetActive(bool value)
		{
			m_ActiveSelf = value;
			if (value)
			{
				Player.Awaken(this);
			}
		}

		internal void Attach(Component component)
		{
			component.m_GameObject = this;
			m_Components.Add(component);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			Attach(component);
			Player.Awaken(this);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in m_Components)
			{
				if (component is T found && !component.m_Destroyed)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>
		/// Matches the type's own name or a base type's name.
		/// </summary>
		public Component GetComponent(string type)
		{
			foreach (Component component in m_Components)
			{
				for (System.Type t = component.GetType(); t != null; t = t.BaseType)
				{
					if (t.Name == type)
					{
						return component;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Searches this object and its active descendants.
		/// </summary>
		public T GetComponentInChildren<T>() where T : Component
		{
			T found = activeInHierarchy ? GetComponent<T>() : null;
			foreach (Transform child in m_Transform)
			{
				if (found == null && child.gameObject.activeInHierarchy)
				{
					found = child.gameObject.GetComponentInChildren<T>();
				}
			}
			return found;
		}
	}
}
