using UnityEngine;
using Calnevan.Events;

namespace Calnevan.Ui
{
	public class UIComponent : EventDispatcher
	{
		/// <summary>
		/// The first descendant with that name, inactive ones included; null when there is none.
		/// </summary>
		public GameObject GetChildGameObject(string name)
		{
			return FindDescendant(transform, name);
		}

		private static GameObject FindDescendant(Transform parent, string name)
		{
			foreach(Transform child in parent)
			{
				GameObject found = (child.name == name) ? child.gameObject : FindDescendant(child, name);
				if(found != null)
				{
					return found;
				}
			}
			return null;
		}
	}
}
