// Replacement for the NGUI toolkit's EventDelegate: a callback held in a list, run once per list run
// unless its target was destroyed. Own code written from the game's calls.
using System;
using System.Collections.Generic;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	private Callback m_Callback;

	public EventDelegate(Callback callback)
	{
		m_Callback = callback;
	}

	/// <summary>
	/// Adds the callback unless the list holds it already.
	/// </summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		foreach (EventDelegate one in list)
		{
			if (one.m_Callback == callback)
			{
				return one;
			}
		}
		EventDelegate added = new EventDelegate(callback);
		list.Add(added);
		return added;
	}

	/// <summary>
	/// Runs a copy of the list, so a callback may change it; delegates whose target was destroyed are
	/// skipped.
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate one in new List<EventDelegate>(list))
		{
			UnityEngine.Object target = one.m_Callback == null ? null : one.m_Callback.Target as UnityEngine.Object;
			if (one.m_Callback != null && (ReferenceEquals(target, null) || target != null))
			{
				one.m_Callback();
			}
		}
	}
}
