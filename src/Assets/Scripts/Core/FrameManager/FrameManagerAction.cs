using System;
using UnityEngine;

namespace Assets.Scripts.Core.FrameManager
{
	/// <summary>
	/// Counts calls and fires on the call where the counter equals Delay, so Delay 2 runs on calls
	/// 3, 6, 9 and so on, and Delay 0 on every call.
	/// </summary>
	public class FrameManagerAction: MonoBehaviour
	{
		private int _counter;

		/// <summary>
		/// Unity does not create MonoBehaviours through constructors, so this constructor is only
		/// usable through plain new.
		/// </summary>
		public FrameManagerAction(Action action, int delay = 0)
		{
			FrameAction = action;
			Delay = delay;
			_counter = 0;

		}

		public Action FrameAction { get; private set; }

		public int Delay { get; private set; }

		public void Invoke()
		{
			if (Delay == _counter)
			{
				_counter = 0;
				FrameAction.Invoke();
			}
			else
			{
				_counter++;
			}
		}
	}
}
