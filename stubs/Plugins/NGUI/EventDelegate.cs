// Stand-in for NGUI's EventDelegate: a callback, or a method of a target named by string, called on an event.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;

	Callback mCallback;

	public EventDelegate()
	{
	}

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public void Execute()
	{
		if (mCallback != null) {
			mCallback();
			return;
		}
		if (target == null || string.IsNullOrEmpty(methodName)) {
			return;
		}
		MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		if (m == null) {
			Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName + "()");
			return;
		}
		m.Invoke(target, null);
	}

	// Replaces the list's callbacks with this one.
	public static void Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) {
			return;
		}
		list.Clear();
		list.Add(new EventDelegate(callback));
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) {
			return;
		}
		foreach (EventDelegate del in list.ToArray()) {
			del.Execute();
		}
	}
}
