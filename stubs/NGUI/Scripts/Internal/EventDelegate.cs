// Stand-in for NGUI (EventDelegate): callbacks kept in lists and called in order by Execute.
using System.Collections.Generic;

namespace NGUI.Scripts.Internal
{
	public class EventDelegate
	{
		public delegate void Callback();

		private readonly Callback _callback;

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
				d._callback();
			}
		}
	}
}
