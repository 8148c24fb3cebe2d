// Stands in for the Unity engine: coroutines and their yield instructions. StartCoroutine runs the routine at
// once up to its first yield; then `yield return null` (or any other value) resumes after the next frame's
// Update, WaitForSeconds after that much scaled time, WaitForFixedUpdate after the next fixed step,
// WaitForEndOfFrame after LateUpdate, a Coroutine or a nested IEnumerator when that one has finished, a WWW or
// AsyncOperation when it is done. A coroutine stops when its object is deactivated or destroyed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone
		{
			get { return true; }
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		private static readonly List<Coroutine> _running = new List<Coroutine>();

		internal enum Phase
		{
			Update,
			Fixed,
			EndOfFrame
		}

		private readonly MonoBehaviour _owner;
		private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		private bool _done;
		private object _wait;
		private Phase _phase;
		private int _frame;
		private int _fixedStep;
		private float _time;

		private Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			_owner = owner;
			_stack.Push(routine);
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
			foreach (var c in _running.Where(c => c._owner == (object)owner).ToList())
			{
				c.Finish();
			}
		}

		internal static void Clear()
		{
			_running.Clear();
		}

		private void Finish()
		{
			_done = true;
			_running.Remove(this);
		}

		private void Step()
		{
			while (!_done)
			{
				var top = _stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					EngineLoop.Report(e);
					Finish();
					return;
				}
				if (_done)
				{
					return;
				}
				if (!more)
				{
					_stack.Pop();
					if (_stack.Count == 0)
					{
						Finish();
						foreach (var waiting in _running.Where(c => c._wait == this).ToList())
						{
							waiting.Step();
						}
						return;
					}
					continue;
				}
				var yielded = top.Current;
				if (yielded is IEnumerator nested)
				{
					_stack.Push(nested);
					continue;
				}
				Wait(yielded);
				return;
			}
		}

		private void Wait(object yielded)
		{
			_wait = yielded;
			_phase = yielded is WaitForFixedUpdate ? Phase.Fixed : yielded is WaitForEndOfFrame ? Phase.EndOfFrame : Phase.Update;
			_frame = Time.frameCount + (yielded is WaitForEndOfFrame && EngineLoop.InEndOfFrame ? 1 : 0);
			_fixedStep = EngineLoop.FixedStepCount;
			_time = Time.time + (yielded is WaitForSeconds w ? w.seconds : 0f);
		}

		private bool Ready(Phase phase)
		{
			if (_done || phase != _phase)
			{
				return false;
			}
			switch (_wait)
			{
				case WaitForFixedUpdate _:
					return EngineLoop.FixedStepCount > _fixedStep;
				case WaitForEndOfFrame _:
					return Time.frameCount >= _frame;
				case WaitForSeconds _:
					return Time.frameCount > _frame && Time.time >= _time;
				case Coroutine other:
					return other._done;
				case WWW www:
					return www.isDone;
				case AsyncOperation operation:
					return operation.isDone;
				default:
					return Time.frameCount > _frame;
			}
		}

		internal static void Resume(Phase phase)
		{
			foreach (var c in _running.ToList())
			{
				if (c.Ready(phase))
				{
					c.Step();
				}
			}
		}
	}
}
