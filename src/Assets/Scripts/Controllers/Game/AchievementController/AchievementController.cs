using System;
using System.Collections.Generic;
using Assets.Scripts.Npc;
using UnityEngine;
using EClientGameState = Assets.Scripts.Controllers.Game.AchievementController.SteamStatsAndAchievements.EClientGameState;

namespace Assets.Scripts.Controllers.Game.AchievementController
{
	/// <summary>
	/// Counts the achievement events of a run and unlocks achievements, reporting them to Steam
	/// and to the device achievement service (both only when signed in). Counted achievements
	/// unlock at the device's max count, the others at once. Unlocking EscapeCop5Times,
	/// Kill15PeopleInRow, CompleteGame or CompleteLevelWithoutAlarm opens a character.
	/// </summary>
	public class AchievementController
	{
		private const int ESCAPE_COP_TIMES = 5;

		private static readonly AchievementController _instance = new AchievementController();

		private static readonly EClientGameState[] CountedAchievements =
		{
			EClientGameState.Die, EClientGameState.Kill, EClientGameState.HideBody, EClientGameState.PassLevelWithoutTraps,
			EClientGameState.KillStuned, EClientGameState.KillCallingCop, EClientGameState.KillWithHorse,
			EClientGameState.Poison, EClientGameState.UseTrap, EClientGameState.KillWithoutAlarm
		};

		private readonly Dictionary<EClientGameState, int> _counters = new Dictionary<EClientGameState, int>();
		private readonly List<EClientGameState> _unlocked = new List<EClientGameState>();
		// Per-level state, cleared where a level starts (StartLevel).
		private bool _alarmRaised;
		private bool _trapUsed;

		public static AchievementController Instance
		{
			get { return _instance; }
		}

		public void ProcessAchievement(EClientGameState type)
		{
			switch (type)
			{
				case EClientGameState.UseTrap:
					_trapUsed = true;
					break;
				case EClientGameState.EscapeFromCop:
					if (AddCount(EClientGameState.EscapeCop5Times) >= ESCAPE_COP_TIMES)
					{
						Unlock(EClientGameState.EscapeCop5Times);
					}
					break;
			}

			if (Array.IndexOf(CountedAchievements, type) < 0)
			{
				Unlock(type);
				return;
			}
			int count = AddCount(type);
			EnterPointMainMenu.DeviceAchievementController.ProcessAchievementIncremental(type, 1);
			if (count >= EnterPointMainMenu.DeviceAchievementController.GetAchievementMaxCount(type))
			{
				Unlock(type);
			}
		}

		/// <summary>
		/// A witness raising the alarm resets CompleteLevelWithoutAlarm: it is spoilt for the level.
		/// </summary>
		public void ResetAchievement(EClientGameState type)
		{
			if (type == EClientGameState.CompleteLevelWithoutAlarm)
			{
				_alarmRaised = true;
			}
			_counters[type] = 0;
		}

		/// <summary>
		/// End-of-level achievements of a clean win: a level without traps counts toward
		/// PassLevelWithoutTraps, a level without alarm unlocks CompleteLevelWithoutAlarm.
		/// </summary>
		public void ProcessAchievementFinishLevel()
		{
			if (!_trapUsed)
			{
				ProcessAchievement(EClientGameState.PassLevelWithoutTraps);
			}
			if (!_alarmRaised)
			{
				Unlock(EClientGameState.CompleteLevelWithoutAlarm);
			}
		}

		public void StartLevel()
		{
			_alarmRaised = false;
			_trapUsed = false;
		}

		private int AddCount(EClientGameState type)
		{
			int count;
			_counters.TryGetValue(type, out count);
			_counters[type] = ++count;
			return count;
		}

		private void Unlock(EClientGameState type)
		{
			if (_unlocked.Contains(type))
			{
				return;
			}
			_unlocked.Add(type);
			SteamStatsAndAchievements.UnlockSteamAchievement(type);
			EnterPointMainMenu.DeviceAchievementController.ProcessAchievement(type);

			switch (type)
			{
				case EClientGameState.EscapeCop5Times:
					EnterPointMainMenu.DeviceAchievementController.OpenCharacter(NpcStatusData.PlayerTypeE.Girl);
					break;
				case EClientGameState.Kill15PeopleInRow:
					EnterPointMainMenu.DeviceAchievementController.OpenCharacter(NpcStatusData.PlayerTypeE.Woodman);
					break;
				case EClientGameState.CompleteGame:
					EnterPointMainMenu.DeviceAchievementController.OpenCharacter(NpcStatusData.PlayerTypeE.Policeman);
					break;
				case EClientGameState.CompleteLevelWithoutAlarm:
					EnterPointMainMenu.DeviceAchievementController.OpenCharacter(NpcStatusData.PlayerTypeE.Ninja);
					break;
			}

			if (_unlocked.Count == Enum.GetValues(typeof(EClientGameState)).Length - 1)
			{
				Unlock(EClientGameState.CompleteAllAchievements);
			}
		}
	}
}
