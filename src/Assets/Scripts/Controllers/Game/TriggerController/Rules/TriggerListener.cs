using System;

namespace Assets.Scripts.Controllers.Game.TriggerController.Rules
{
	/// <summary>
	/// Waits for a named trigger ("kill", "bomb", ...) to be reported the needed number of times,
	/// then runs its action once.
	/// </summary>
	public class TriggerListener
	{
		public readonly string TriggerName;
		private readonly int _needed;
		private readonly Action _action;
		private int _count;

		public TriggerListener(string triggerName, int needed, Action action)
		{
			TriggerName = triggerName;
			_needed = needed;
			_action = action;
		}

		public bool IsFired
		{
			get { return _count >= _needed; }
		}

		public void Process(int count)
		{
			if (IsFired)
			{
				return;
			}
			_count += count;
			if (IsFired)
			{
				_action();
			}
		}
	}
}
