/*
 * Game Center version of the achievement controller. Init turns on the built-in completion banner
 * and starts sign-in, filling the id table only after sign-in succeeds. Game Center takes progress
 * as a percent, so the incremental method converts a raw count into percent points using
 * GetAchievementMaxCount. It adds them to the percent last cached by GetAchievementProgress.
 * Reports are sent without checking sign-in, and their results are ignored.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

namespace Assets.Scripts.Controllers.Game.AchievementController
{
    public class IOSAchievementsController : DeviceAchievements
    {
        public override void Init(System.Action act = null)
        {
            // Same guard as the Play Games controller: one setup per run, skipped when offline.
            if (!IsInit && Application.internetReachability != NetworkReachability.NotReachable)
            {
                UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
                

                Social.localUser.Authenticate((bool success) => {
                    if (success)
                    {
                        // Filling the table inside the success callback means its character unlock
                        // check runs with a signed-in user; after a failed sign-in the table stays
                        // empty and every id looks up as null.
                        InitDictionary();
                    }
                });

                // Set before sign-in answers, so a failed sign-in is not retried by a later Init.
                IsInit = true;
                EnterPointMainMenu.SetInitStatus(true);
            }

        }

        /// <summary>
        /// Expects an empty dictionary, since Add throws on a key already present; afterwards runs
        /// the character unlock check against these ids.
        /// </summary>
        public override void InitDictionary()
        {
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.UseTrap, "com.veltato.partyhard.achievemen.wait_it_will_be_fun");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.Kill, "com.veltato.partyhard.achievemen.butcher");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.HideBody, "com.veltato.partyhard.achievement.garbage_collector");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.PassLevelWithoutTraps, "com.veltato.partyhard.achievement.engineer");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.CompleteLevelWithoutAlarm, "com.veltato.partyhard.achievement.ninja");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.Kill5PeopleInRow, "com.veltato.partyhard.achievement.mmmaniac");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.Kill10PeopleInRow, "com.veltato.partyhard.achievement.slayer");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.Kill15PeopleInRow, "com.veltato.partyhard.achievement.hellhound");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.EscapeFromCop, "com.veltato.partyhard.achievement.catch_me_if_you_can");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.EscapeCop5Times, "com.veltato.partyhard.achievement.chase_breakers");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.Die, "com.veltato.partyhard.achievement.unbowed");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.KillCallingCop, "com.veltato.partyhard.achievement.hey_stop");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.KillVegasThieves, "com.veltato.partyhard.achievement.retribution");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.CompleteGame, "com.veltato.partyhard.achievement.mmmaniac");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.LoseLevelWith1Alive, "com.veltato.partyhard.achievement.loser");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.GetAssKickingForDance, "com.veltato.partyhard.achievement.im_sexy_and_i_know_it");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.KillStuned, "com.veltato.partyhard.achievement.sweet_dreams");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.KillWithHorse, "com.veltato.partyhard.achievement.jockey");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.CompleteLevelIn3Min, "com.veltato.partyhard.achievement.runner");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.Kill10PeopleWithCar, "com.veltato.partyhard.achievement.rider_on_the_storm");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.Poison, "com.veltato.partyhard.achievement.venomous_rush");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.CompleteLevelWithFBI, "com.veltato.partyhard.achievement.cunning");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.KillWithoutAlarm, "com.veltato.partyhard.achievement.shadow_master");
            AchievementDictionary.Add(SteamStatsAndAchievements.EClientGameState.CompleteAllAchievements, "com.veltato.partyhard.achievement.lol_really");

            InitPlayersDictionary();
        }

        /// <summary>
        /// progress is an absolute percent, 100 by default; the id is null if the table was never
        /// filled.
        /// </summary>
        public override void ProcessAchievement(SteamStatsAndAchievements.EClientGameState type, double progress = 100)
        {
            string achievementId = GetAchievementId(type);
            Social.ReportProgress(achievementId, progress, (bool result) => {
            });
            
        }

        public override void ProcessAchievementIncremental(SteamStatsAndAchievements.EClientGameState type, int progress)
        {
            string achievementId = GetAchievementId(type);
            // Example: Kill has max 1000, so with 20 percent cached and progress 50 this gives 20
            // + 50/1000*100 = 25. The base is 0 until an answer for this id has been cached.
            double progressToEnd = GetAchievementProgress(achievementId) + (((double)progress)/GetAchievementMaxCount(type))*100;
            // Caps the report at 100, e.g. 98 cached plus 5 points reports 100 rather than 103.
            if (progressToEnd > 100.0) progressToEnd = 100;
            Social.ReportProgress(achievementId, progressToEnd, (bool result) => {
            });
        }

    }
}
