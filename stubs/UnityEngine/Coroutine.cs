// Stands in for the Unity engine: coroutines. StartCoroutine runs the routine at once up to its first yield; a
// yielded WWW resumes it after the Update of the frame in which the WWW is done, any other value after the next
// frame's Update. A coroutine stops when its object is deactivated or destroyed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		private static readonly List<Coroutine> _running = new List<Coroutine>();

		private readonly MonoBehaviour _owner;
		private readonly IEnumerator _routine;
		private object _wait;
		private int _frame;

		private Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			_owner = owner;
			_routine = routine;
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var coroutine = new Coroutine(owner, routine);
			_running.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			_running.RemoveAll(c => c._owner == (object)owner);
		}

		internal static void Clear()
		{
			_running.Clear();
		}

		private void Step()
		{
			bool more;
			try
			{
				more = _routine.MoveNext();
			}
			catch (Exception e)
			{
				EngineLoop.Report(e);
				more = false;
			}
			if (!more)
			{
				_running.Remove(this);
				return;
			}
			_wait = _routine.Current;
			_frame = Time.frameCount;
		}

		private bool Ready()
		{
			return _wait is WWW www ? www.isDone : Time.frameCount > _frame;
		}

		internal static void Resume()
		{
			foreach (var c in _running.ToList())
			{
				if (_running.Contains(c) && c.Ready())
				{
					c.Step();
				}
			}
		}
	}
}
