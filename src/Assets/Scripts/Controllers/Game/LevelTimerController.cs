using System;
using Assets.Scripts.Core.FrameManager;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game
{
	/// <summary>
	/// Time limit of a timed level: counts playable level time down on the fixed step and calls
	/// the action once when it runs out. A timer set for another level stops by itself.
	/// </summary>
	public static class LevelTimerController
	{
		private static float _timeLeft;
		private static Action _onExpire;
		private static LevelManager.Levels _level;

		public static void SetLevelTimer(int minutes, int seconds, Action onExpire)
		{
			_timeLeft = minutes * 60 + seconds;
			_onExpire = onExpire;
			_level = LevelManager.Level;
			FrameCreator.RemoveFixed(Tick);
			FrameCreator.AddFixed(Tick);
		}

		private static void Tick()
		{
			if (LevelManager.Level != _level)
			{
				FrameCreator.RemoveFixed(Tick);
				return;
			}
			if (!GameController.Instance.LevelIsPlayable)
			{
				return;
			}
			_timeLeft -= Time.fixedDeltaTime;
			if (_timeLeft <= 0)
			{
				FrameCreator.RemoveFixed(Tick);
				_onExpire();
			}
		}
	}
}
