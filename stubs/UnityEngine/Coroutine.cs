// Stand-in for Unity's coroutines (UnityEngine): Coroutine and the yield instructions. null and WaitForEndOfFrame wait
// one frame, WaitForSeconds waits game time, WaitUntil waits for its condition, AsyncOperation until it is done, and a
// nested IEnumerator or Coroutine runs to its end first.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();

		private object _waitFor;

		private int _startFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Owner = owner;
			Routine = routine;
			_stack.Push(routine);
		}

		internal MonoBehaviour Owner { get; private set; }

		internal IEnumerator Routine { get; private set; }

		internal bool Finished;

		internal bool WaitsForEndOfFrame
		{
			get { return _waitFor is WaitForEndOfFrame; }
		}

		internal bool Ready()
		{
			if (_startFrame == Time.frameCount && !(_waitFor is WaitForEndOfFrame))
			{
				return false;
			}

			var seconds = _waitFor as WaitForSeconds;
			if (seconds != null)
			{
				return Time.time >= seconds.Until - 0.0001f;
			}

			var operation = _waitFor as AsyncOperation;
			if (operation != null)
			{
				return operation.isDone;
			}

			var coroutine = _waitFor as Coroutine;
			if (coroutine != null)
			{
				return coroutine.Finished;
			}

			return true;
		}

		internal void MoveNext()
		{
			_waitFor = null;
			while (_stack.Count > 0 && !Finished)
			{
				var top = _stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finished = true;
					return;
				}

				if (!more)
				{
					_stack.Pop();
					continue;
				}

				var current = top.Current;
				var nested = current as IEnumerator;
				if (nested != null)
				{
					_stack.Push(nested);
					continue;
				}

				var seconds = current as WaitForSeconds;
				if (seconds != null)
				{
					seconds.Until = Time.time + seconds.Seconds;
				}

				_waitFor = current;
				_startFrame = Time.frameCount;
				return;
			}

			Finished = true;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float Seconds;

		internal float Until;

		public WaitForSeconds(float seconds)
		{
			Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public void Reset()
		{
		}
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		private readonly Func<bool> _predicate;

		public WaitUntil(Func<bool> predicate)
		{
			_predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return !_predicate(); }
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }

		public float progress { get; internal set; }
	}
}
