using UnityEngine;
using System;

namespace Calnevan.Events
{
	public class EventDispatcher : MonoBehaviour
	{
		public delegate void EventHandler(MonoBehaviour sender, EventArgs args);

		/// <summary>
		/// Calls the handler, when one is set, with this behaviour as the sender.
		/// </summary>
		protected void DispatchEvent(EventHandler handler, EventArgs args)
		{
			if(handler != null)
				handler(this, args);
		}
	}
}
