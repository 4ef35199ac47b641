// Small replacement of NGUI's EventDelegate, written for this game: a callback held in a list.
// Two delegates of the same method are equal, so Remove(new EventDelegate(x)) removes x.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	private Callback m_Callback;

	public EventDelegate(Callback lCallback)
	{
		m_Callback = lCallback;
	}

	public void Execute()
	{
		if (m_Callback != null) m_Callback();
	}

	public override bool Equals(object lOther)
	{
		EventDelegate lDelegate = lOther as EventDelegate;
		return lDelegate != null && object.Equals(m_Callback, lDelegate.m_Callback);
	}

	public override int GetHashCode()
	{
		return m_Callback == null ? 0 : m_Callback.GetHashCode();
	}

	// Runs each delegate once; a callback may change the list (those it removes are skipped).
	public static void Execute(List<EventDelegate> lList)
	{
		foreach (EventDelegate lDelegate in new List<EventDelegate>(lList))
		{
			if (lList.Contains(lDelegate)) lDelegate.Execute();
		}
	}
}
