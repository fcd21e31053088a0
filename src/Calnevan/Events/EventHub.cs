using System;
using System.Collections.Generic;

namespace Calnevan.Events
{
	/// <summary>
	/// Listeners registered under a key are told of each event dispatched under that key.
	/// </summary>
	public static class EventHub
	{
		private static Dictionary<string, List<IEventListener>> s_ListenerTable = new Dictionary<string, List<IEventListener>>();

		public static void RegisterEvent(string key, IEventListener listener)
		{
			if(!s_ListenerTable.ContainsKey(key))
			{
				s_ListenerTable.Add(key, new List<IEventListener>());
			}
			s_ListenerTable[key].Add(listener);
		}

		public static void UnregisterEvent(string key, IEventListener listener)
		{
			if(s_ListenerTable.ContainsKey(key))
			{
				s_ListenerTable[key].Remove(listener);
			}
		}

		/// <summary>
		/// Runs over a copy, so a listener may unregister while it is told.
		/// </summary>
		public static void DispatchEvent(object sender, string key)
		{
			if(s_ListenerTable.ContainsKey(key))
			{
				foreach(IEventListener listener in new List<IEventListener>(s_ListenerTable[key]))
				{
					listener.HandleEvent(sender, key, EventArgs.Empty);
				}
			}
		}
	}
}
