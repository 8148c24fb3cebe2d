/*
 * Static entry points for level and tutorial analytics events; each one only builds a message from
 * its arguments and writes it to the Unity log, so calls have no other effect.
 */
using Assets.Scripts.Npc;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game
{
	/// <summary>
	/// Game analytics events. The analytics service is not part of this build, so each event is
	/// written to the log.
	/// </summary>
	public static class GameAnalyticsController
	{
		/// <summary>
		/// Values print by name, so a progress event logs "Analytics: tutorial tutorial_part_02".
		/// </summary>
		public enum TutorialProgressE
		{
			tutorial_part_01,
			tutorial_part_02,
			tutorial_part_03,
			tutorial_part_04
		}

		/// <summary>
		/// The player type prints as its enum name, and level and count print as plain integers.
		/// </summary>
		public static void StartLevelEvent(int level, NpcStatusData.PlayerTypeE playerType, int npcCount)
		{
			Debug.Log("Analytics: start level " + level + " player " + playerType + " npc " + npcCount);
		}

		public static void WinLevelEvent(int level, NpcStatusData.PlayerTypeE playerType, int time, int score, int npcCount)
		{
			Debug.Log("Analytics: win level " + level + " player " + playerType + " time " + time + " score " + score + " npc " + npcCount);
		}

		/// <summary>
		/// reason is printed as given, between the score and the kill count.
		/// </summary>
		public static void GameOverEvent(int level, NpcStatusData.PlayerTypeE playerType, int time, int score, string reason, int killed, int npcCount)
		{
			Debug.Log("Analytics: game over level " + level + " player " + playerType + " time " + time + " score " + score + " reason " + reason + " killed " + killed + " npc " + npcCount);
		}

		public static void StartTutorialEvent()
		{
			Debug.Log("Analytics: tutorial start");
		}

		public static void PlayTutorialEvent(TutorialProgressE progress)
		{
			Debug.Log("Analytics: tutorial " + progress);
		}

		public static void CompleteTutorialEvent()
		{
			Debug.Log("Analytics: tutorial complete");
		}
	}
}
