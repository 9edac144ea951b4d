// Stand-in for NGUI: EventDelegate, a callback kept in a list (UIButton.onClick, UIToggle.onChange, UITweener.onFinished ...).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	private MonoBehaviour mTarget;

	private string mMethodName;

	private Callback mCachedCallback;

	public bool oneShot;

	public EventDelegate(Callback call)
	{
		mCachedCallback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public bool Execute()
	{
		if (mCachedCallback != null)
		{
			mCachedCallback();
			return true;
		}
		if (mTarget != null && !string.IsNullOrEmpty(mMethodName))
		{
			MethodInfo method = null;
			for (Type t = mTarget.GetType(); t != null && method == null; t = t.BaseType)
			{
				method = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			}
			if (method == null)
			{
				Debug.LogError("EventDelegate: " + mTarget.GetType() + " has no method " + mMethodName + "()");
				return false;
			}
			method.Invoke(mTarget, null);
			return true;
		}
		return false;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del == null)
			{
				// Null entries are removed from the list here, while NGUI's EventDelegate.Execute
				// skips them and leaves them in place.
				list.RemoveAt(i);
				continue;
			}
			del.Execute();
			if (i >= list.Count)
			{
				break;
			}
			if (list[i] != del)
			{
				continue;
			}
			if (del.oneShot)
			{
				list.RemoveAt(i);
				continue;
			}
			++i;
		}
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
		{
			return null;
		}
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list != null)
		{
			list.Clear();
			list.Add(del);
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		return Add(list, callback, false);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null)
		{
			return null;
		}
		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i] != null && list[i].mCachedCallback == callback)
			{
				return list[i];
			}
		}
		EventDelegate del = new EventDelegate(callback);
		del.oneShot = oneShot;
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		Add(list, ev, ev.oneShot);
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (list == null || ev == null)
		{
			return;
		}
		if (!list.Contains(ev))
		{
			ev.oneShot = oneShot;
			list.Add(ev);
		}
	}
}
