/*
 * Play Games version of the achievement controller. Init configures and activates the Play Games
 * platform with saved games enabled, starts sign-in, and fills the id table at once rather than
 * waiting for the sign-in answer. Progress goes out either as an absolute percent through
 * Social.ReportProgress or as step increments through the Play Games IncrementAchievement call,
 * and both are sent only while a user is signed in. LogOut signs out of Play Games and then runs
 * its callback.
 */
using GooglePlayGames.BasicApi;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using static Assets.Scripts.Controllers.Game.AchievementController.SteamStatsAndAchievements;
using UnityEngine.SocialPlatforms;

namespace Assets.Scripts.Controllers.Game.AchievementController
{
    public class GPAchievementsController : DeviceAchievements
    {
        public override void Init(System.Action act = null)
        {
            // Skips setup once IsInit is set or when there is no network; an offline start leaves
            // IsInit false, so a later Init call tries again.
            if (!IsInit && UnityEngine.Application.internetReachability != NetworkReachability.NotReachable)
            {
                PlayGamesClientConfiguration config = new PlayGamesClientConfiguration
                    .Builder()
                    // enables saving game progress.
                    .EnableSavedGames()
                    .Build();

                // The platform must be initialized and activated before Social.localUser and
                // Social.Active refer to Play Games.
                PlayGamesPlatform.InitializeInstance(config);
                PlayGamesPlatform.Activate();

                // act runs only on a successful sign-in; a failure is silent.
                Social.localUser.Authenticate((success) =>
                {
                    if (success && act != null)
                        act();
                });
                // Runs before the sign-in answer arrives, so the InitPlayersDictionary call inside
                // it only loads achievements if the user was already authenticated at this moment.
                InitDictionary();
                IsInit = true;
                EnterPointMainMenu.SetInitStatus(true);
            }
        }

        /// <summary>
        /// Uses Add, so it expects an empty dictionary; any key already present makes it throw
        /// ArgumentException.
        /// </summary>
        public override void InitDictionary()
        {
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.UseTrap, "GPGS_ACHIEVEMENT_WAIT_IT_WILL_BE_FUN");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.Kill, "GPGS_ACHIEVEMENT_BUTCHER");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.HideBody, "GPGS_ACHIEVEMENT_GARBAGE_COLLECTOR");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.PassLevelWithoutTraps, "GPGS_ACHIEVEMENT_ENGINEER");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.CompleteLevelWithoutAlarm, "GPGS_ACHIEVEMENT_NINJA");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.Kill5PeopleInRow, "GPGS_ACHIEVEMENT_MMMANIAC");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.Kill10PeopleInRow, "GPGS_ACHIEVEMENT_SLAYER");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.Kill15PeopleInRow, "GPGS_ACHIEVEMENT_HELLHOUND");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.EscapeFromCop, "GPGS_ACHIEVEMENT_CATCH_ME_IF_YOU_CAN");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.EscapeCop5Times, "GPGS_ACHIEVEMENT_CHASE_BREAKERS");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.Die, "GPGS_ACHIEVEMENT_UNBOWED");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.KillCallingCop, "GPGS_ACHIEVEMENT_HEY_STOP");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.KillVegasThieves, "GPGS_ACHIEVEMENT_RETRIBUTION");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.CompleteGame, "GPGS_ACHIEVEMENT_MMMANIAC");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.LoseLevelWith1Alive, "GPGS_ACHIEVEMENT_LOSER");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.GetAssKickingForDance, "GPGS_ACHIEVEMENT_IM_SEXY_AND_I_KNOW_IT");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.KillStuned, "GPGS_ACHIEVEMENT_SWEET_DREAMS");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.KillWithHorse, "GPGS_ACHIEVEMENT_JOCKEY");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.CompleteLevelIn3Min, "GPGS_ACHIEVEMENT_RUNNER");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.Kill10PeopleWithCar, "GPGS_ACHIEVEMENT_RIDER_ON_THE_STORM");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.Poison, "GPGS_ACHIEVEMENT_VENOMOUS_RUSH");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.CompleteLevelWithFBI, "GPGS_ACHIEVEMENT_CUNNING");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.KillWithoutAlarm, "GPGS_ACHIEVEMENT_SHADOW_MASTER");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.CompleteAllAchievements, "GPGS_ACHIEVEMENT_LOL_REALLY");

            // Character unlocks need these ids, so they are checked only after the table is
            // filled.
            InitPlayersDictionary();
        }

        /// <summary>
        /// progress is a percent, 100 by default; with no signed-in user the report is dropped, not
        /// queued.
        /// </summary>
        public override void ProcessAchievement(EClientGameState type, double progress = 100)
        {

            string achievementId = GetAchievementId(type);
            if (Social.localUser.authenticated)
            {
                Social.ReportProgress(achievementId, progress, (bool success) =>
                {

                });
            }
        }

        public override void ProcessAchievementIncremental(EClientGameState type, int progress)
        {
            string achievementId = GetAchievementId(type);
            if (Social.localUser.authenticated)
            {
                // A null id means the state is missing from the table, so the table is filled and
                // the lookup repeated.
                if (achievementId == null)
                    InitDictionary();
                // progress here is a step count added to the achievement, not a percent; the cast
                // expects Social.Active to be the Play Games platform activated in Init.
                achievementId = GetAchievementId(type);
                (Social.Active as GooglePlayGames.PlayGamesPlatform).IncrementAchievement(achievementId, progress, (bool success) =>
                {

                });
            }
        }

        /// <summary>
        /// act runs after sign-out whether or not act was needed, and only if it is non-null.
        /// </summary>
        public override void LogOut(System.Action act = null)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
            if (act != null)
                act();
        }
    }
}
