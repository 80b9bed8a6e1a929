// Stand-in for NGUI's EventDelegate: a callback kept in a list and run with the rest of the list.
using System.Collections.Generic;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public class Parameter
	{
		public UnityEngine.Object obj;
	}

	private readonly Callback callback;

	/// <summary>Arguments of the target method; callbacks made from a Callback take none.</summary>
	public Parameter[] parameters = new Parameter[0];

	public EventDelegate(Callback call) { callback = call; }

	public void Execute()
	{
		if (callback != null)
			callback();
	}

	/// <summary>Runs every delegate in the list, in order; delegates added while it runs also run.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		for (int i = 0; i < list.Count; i++)
		{
			EventDelegate del = list[i];
			if (del != null)
				del.Execute();
		}
	}

	/// <summary>Appends the callback unless the list already holds the same one.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback call)
	{
		foreach (EventDelegate del in list)
			if (del != null && del.callback == call)
				return del;
		EventDelegate added = new EventDelegate(call);
		list.Add(added);
		return added;
	}

	/// <summary>Replaces everything in the list with the callback.</summary>
	public static EventDelegate Set(List<EventDelegate> list, Callback call)
	{
		list.Clear();
		return Add(list, call);
	}
}
