// Stand-in for NGUI (EventDelegate): callbacks kept in lists and called in order by Execute; an entry a prefab describes
// names its target component and the public method to call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NGUI.Scripts.Internal
{
	[Serializable]
	public class EventDelegate
	{
		public delegate void Callback();

		private MonoBehaviour mTarget;
		private string mMethodName;
		private readonly Callback _callback;

		public EventDelegate()
		{
		}

		public EventDelegate(Callback callback)
		{
			_callback = callback;
		}

		public static void Add(List<EventDelegate> list, Callback callback)
		{
			list.Add(new EventDelegate(callback));
		}

		public static void Remove(List<EventDelegate> list, Callback callback)
		{
			list.RemoveAll(d => d._callback == callback);
		}

		public static void Execute(List<EventDelegate> list)
		{
			foreach (var d in list.ToArray())
			{
				if (d._callback != null)
				{
					d._callback();
				}
				else
				{
					d.mTarget.GetType().GetMethod(d.mMethodName).Invoke(d.mTarget, null);
				}
			}
		}
	}
}
