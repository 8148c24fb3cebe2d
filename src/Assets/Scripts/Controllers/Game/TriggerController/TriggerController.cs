using System.Collections.Generic;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Controllers.Game.TriggerController.Rules;
using Assets.Scripts.Controllers.Npc;

namespace Assets.Scripts.Controllers.Game.TriggerController
{
	/// <summary>
	/// Level triggers reported by the game ("kill", "kill_cop", "use_phone", "bomb", "room_fire",
	/// "tutorial_trap") and the listeners the current level has for them. On every level a trigger
	/// starts the level's custom spawners named after it (or after the label given); the tutorial
	/// also reports its progress.
	/// </summary>
	public class TriggerController
	{
		private static readonly TriggerController _instance = new TriggerController();

		private readonly List<TriggerListener> _listeners = new List<TriggerListener>();

		public static TriggerController Instance
		{
			get { return _instance; }
		}

		public void CreateTriggerListenersAccordinglyToLevel()
		{
			Clear();
			if (LevelManager.CompareToStatus(SaveGameController.Instance.GetSaveGameData().CurrentLevelNum, LevelManager.LevelStatusE.TutorialLevel))
			{
				_listeners.Add(new TriggerListener("kill", 1,
					() => GameAnalyticsController.PlayTutorialEvent(GameAnalyticsController.TutorialProgressE.tutorial_part_02)));
				_listeners.Add(new TriggerListener("tutorial_trap", 1,
					() => GameAnalyticsController.PlayTutorialEvent(GameAnalyticsController.TutorialProgressE.tutorial_part_03)));
			}
		}

		public void ProcessTriggerListener(string triggerName, string label = "", int count = 1)
		{
			SpawnerController.Instance.LaunchCustomSpawner(string.IsNullOrEmpty(label) ? triggerName : label);
			foreach (TriggerListener listener in _listeners.ToArray())
			{
				if (listener.TriggerName == triggerName)
				{
					listener.Process(count);
				}
			}
		}

		public static void Clear()
		{
			_instance._listeners.Clear();
		}
	}
}
