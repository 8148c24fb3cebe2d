using Steamworks;

namespace Assets.Scripts.Controllers.Game.AchievementController
{
	/// <summary>
	/// The game's achievements and their Steam side: an unlocked achievement is stored on Steam
	/// under its name when Steam is running.
	/// </summary>
	public class SteamStatsAndAchievements
	{
		public enum EClientGameState
		{
			UseTrap,
			Kill,
			HideBody,
			PassLevelWithoutTraps,
			CompleteLevelWithoutAlarm,
			Kill5PeopleInRow,
			Kill10PeopleInRow,
			Kill15PeopleInRow,
			EscapeFromCop,
			EscapeCop5Times,
			Die,
			KillCallingCop,
			KillVegasThieves,
			CompleteGame,
			LoseLevelWith1Alive,
			GetAssKickingForDance,
			KillStuned,
			KillWithHorse,
			CompleteLevelIn3Min,
			Kill10PeopleWithCar,
			Poison,
			CompleteLevelWithFBI,
			KillWithoutAlarm,
			CompleteAllAchievements
		}

		public static void UnlockSteamAchievement(EClientGameState type)
		{
			if (!SteamAPI.IsSteamRunning())
			{
				return;
			}
			SteamUserStats.SetAchievement(type.ToString());
			SteamUserStats.StoreStats();
		}
	}
}
