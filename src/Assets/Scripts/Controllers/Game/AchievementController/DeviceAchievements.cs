/*
 * Holds the platform-neutral side of achievements: a map from EClientGameState to a platform
 * achievement id, lookups over that map, and unlocking of playable characters. Subclasses fill
 * AchievementDictionary in InitDictionary and then call InitPlayersDictionary. That method loads
 * the signed-in user's achievements and, for each completed one tied to a character, stores an
 * unlock flag in PlayerPrefs through OpenCharacter, which IsOpenCharacter later reads. Id lookups
 * return null until the dictionary is filled, so the character and progress queries depend on
 * InitDictionary having run. The base ProcessAchievement methods do nothing; each platform
 * overrides them.
 */
using Assets.Scripts.Core.TaskManager;
using UnityEngine;
using static Assets.Scripts.Controllers.Game.AchievementController.SteamStatsAndAchievements;
using System.Collections.Generic;
using Assets.Scripts.Npc;

namespace Assets.Scripts.Controllers.Game.AchievementController
{
    public class DeviceAchievements
    {
        /// <summary>
        /// Runs the load-then-unlock steps of InitPlayersDictionary as queued tasks, since the
        /// achievement load answers through a callback.
        /// </summary>
        private TaskExecutor _taskManager = new TaskExecutor();
        /// <summary>
        /// Filled by the subclass's InitDictionary with Add, so filling it again throws on the
        /// first key already present.
        /// </summary>
        public Dictionary<SteamStatsAndAchievements.EClientGameState, string> AchievementDictionary = new Dictionary<SteamStatsAndAchievements.EClientGameState, string>();
        /// <summary>
        /// Set by subclass Init methods so that their setup runs only once.
        /// </summary>
        public bool IsInit = false;
        // What the last answered load said of each achievement: the service may answer after the asking call returns.
        private Dictionary<string, UnityEngine.SocialPlatforms.IAchievement> _loaded = new Dictionary<string, UnityEngine.SocialPlatforms.IAchievement>();

        public DeviceAchievements()
        {

        }

        /// <summary>
        /// The base version ignores act and only tries the character unlock; with an empty
        /// dictionary every id lookup yields null, so no achievement can match.
        /// </summary>
        public virtual void Init(System.Action act = null)
        {
            InitPlayersDictionary();
        }

        public void InitPlayersDictionary()
        {
            // Captured by the load callback, which fills it, and by the last queued task, which
            // reads it.
            var achievementsComleted = new List<Assets.Scripts.Npc.NpcStatusData.PlayerTypeE>();
            // Without a signed-in user nothing is queued, and unlock flags already in PlayerPrefs
            // stay as they are.
            if (Social.localUser.authenticated)
            {
                // Set by the load callback even when the answer is null or empty, so the check
                // below turns true on every answer.
                bool loaded = false;
                _taskManager.AddInstantTask(new TaskAction(() => {
                    Social.LoadAchievements((UnityEngine.SocialPlatforms.IAchievement[] achievements) =>
                    {
                        if (achievements != null && achievements.Length > 0)
                        {
                            foreach (var a in achievements)
                            {
                                // Each id comes from GetAchievementIdByPlayer, e.g. Girl maps to
                                // the EscapeCop5Times id; a match only counts when the service
                                // also reports it completed.
                                if (a.id == GetAchievementIdByPlayer(NpcStatusData.PlayerTypeE.Girl) && a.completed)
                                {
                                     achievementsComleted.Add(NpcStatusData.PlayerTypeE.Girl);
                                }
                                if (a.id == GetAchievementIdByPlayer(NpcStatusData.PlayerTypeE.Woodman) && a.completed)
                                {
                                    achievementsComleted.Add(NpcStatusData.PlayerTypeE.Woodman);
                                }
                                if (a.id == GetAchievementIdByPlayer(NpcStatusData.PlayerTypeE.Policeman) && a.completed)
                                {
                                    achievementsComleted.Add(NpcStatusData.PlayerTypeE.Policeman);
                                }
                                if (a.id == GetAchievementIdByPlayer(NpcStatusData.PlayerTypeE.Ninja) && a.completed)
                                {
                                    achievementsComleted.Add(NpcStatusData.PlayerTypeE.Ninja);
                                }
                            }
                        }

                        loaded = true;

                    });
                }), false);

                // Queued between the load and the unlock step; returns false until the load
                // callback has run.
                _taskManager.AddTask(new TaskFunction(() =>
                {
                    return loaded;
                }), false);

                _taskManager.AddInstantTask(new TaskAction(() => {

                    // A character listed twice is simply written twice.
                    foreach (var a in achievementsComleted)
                        OpenCharacter(a);
                }), false);
            }
        }

        public virtual void InitDictionary()
        {
        }

        public virtual void ProcessAchievement(EClientGameState type, double progress = 100)
        {

        }

        public virtual void ProcessAchievementIncremental(SteamStatsAndAchievements.EClientGameState type, int progress)
        {
            
        }

        /// <summary>
        /// Uses the enum name as key, e.g. Ninja becomes key "Ninja" with value 1, and saves
        /// PlayerPrefs at once.
        /// </summary>
        public void OpenCharacter(Assets.Scripts.Npc.NpcStatusData.PlayerTypeE type)
        {
            PlayerPrefs.SetInt(type.ToString(), 1);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Asks the service to refresh _loaded for id but reads _loaded right away, so it returns
        /// the percent from an answer that has already arrived: 0 when no user is signed in or no
        /// answer for id has come yet.
        /// </summary>
        public double GetAchievementProgress(string id)
        {
            double result = 0;
            if (Social.localUser.authenticated)
            {
                Social.LoadAchievements((UnityEngine.SocialPlatforms.IAchievement[] achievements) =>
                {
                    if (achievements != null && achievements.Length > 0)
                    {
                        foreach (var a in achievements)
                            if (a.id == id)
                                _loaded[id] = a;
                    }
                });
                if (_loaded.ContainsKey(id))
                    result = _loaded[id].percentCompleted;
            }
            return result;
        }
      
        /// <summary>
        /// Same pattern as GetAchievementProgress but returns the completed flag; false when not
        /// signed in or nothing for id is cached yet.
        /// </summary>
        public bool GetAchievementCompleted(string id)
        {
            bool result = false;
            if (Social.localUser.authenticated)
            {
                Social.LoadAchievements((UnityEngine.SocialPlatforms.IAchievement[] achievements) =>
                {
                    if (achievements != null && achievements.Length > 0)
                    {
                        foreach (var a in achievements)
                            if (a.id == id)
                                _loaded[id] = a;
                    }
                });
                if (_loaded.ContainsKey(id))
                    result = _loaded[id].completed;
            }
            return result;
        }

        /// <summary>
        /// True only when the key exists and holds exactly 1; any other stored number counts as
        /// locked.
        /// </summary>
        public bool IsOpenCharacter(Assets.Scripts.Npc.NpcStatusData.PlayerTypeE type)
        {

            
            if (PlayerPrefs.HasKey(type.ToString()))
            {
                if (PlayerPrefs.GetInt(type.ToString()) == 1)
                    return true;
                else
                    return false;
            }
            else

                return false;
        }

        /// <summary>
        /// Checks the service rather than PlayerPrefs, so its answer rests on the data
        /// GetAchievementCompleted has cached.
        /// </summary>
        private bool IsOpenCharacterInit(Assets.Scripts.Npc.NpcStatusData.PlayerTypeE type)
        {
            if (Social.localUser.authenticated)
            {
                return GetAchievementCompleted(GetAchievementIdByPlayer(type));
            }


            return false;
        }

        /// <summary>
        /// TryGetValue leaves achievementId null on a miss, so unknown states and an unfilled
        /// dictionary both yield null.
        /// </summary>
        public string GetAchievementId(SteamStatsAndAchievements.EClientGameState achievementType)
        {
            string achievementId = null;
            AchievementDictionary.TryGetValue(achievementType, out achievementId);

            return achievementId;
        }

        /// <summary>
        /// Gives the count that equals 100 percent, used to turn a raw increment into a percent;
        /// e.g. Kill is 1000, so an increment of 10 is 1 percent. Unlisted states fall back to 100.
        /// </summary>
        public double GetAchievementMaxCount(SteamStatsAndAchievements.EClientGameState achievementType)
        {
            switch (achievementType)
            {
                case SteamStatsAndAchievements.EClientGameState.Die:
                    return 100.0;
                case SteamStatsAndAchievements.EClientGameState.Kill:
                    return 1000.0;
                case SteamStatsAndAchievements.EClientGameState.HideBody:
                    return 50.0;
                case SteamStatsAndAchievements.EClientGameState.PassLevelWithoutTraps:
                    return 3.0;
                case SteamStatsAndAchievements.EClientGameState.KillStuned:
                    return 50.0;
                case SteamStatsAndAchievements.EClientGameState.KillCallingCop:
                    return 20.0;
                case SteamStatsAndAchievements.EClientGameState.KillWithHorse:
                    return 50.0;
                case SteamStatsAndAchievements.EClientGameState.Poison:
                    return 100.0;
                case SteamStatsAndAchievements.EClientGameState.UseTrap:
                    return 50.0;
                default:
                    return 100.0;
            }
        }

        /// <summary>
        /// Links each unlockable character to the achievement whose completion unlocks it; other
        /// player types return null, as does any id not yet in the dictionary.
        /// </summary>
        public string GetAchievementIdByPlayer(Assets.Scripts.Npc.NpcStatusData.PlayerTypeE playerType)
        {
            switch(playerType)
            {
                case NpcStatusData.PlayerTypeE.Policeman:
                    return GetAchievementId(SteamStatsAndAchievements.EClientGameState.CompleteGame);
                case NpcStatusData.PlayerTypeE.Girl:
                    return GetAchievementId(SteamStatsAndAchievements.EClientGameState.EscapeCop5Times);
                case NpcStatusData.PlayerTypeE.Woodman:
                    return GetAchievementId(SteamStatsAndAchievements.EClientGameState.Kill15PeopleInRow);
                case NpcStatusData.PlayerTypeE.Ninja:
                    return GetAchievementId(SteamStatsAndAchievements.EClientGameState.CompleteLevelWithoutAlarm);
                default:
                    return null;
            }
            
        }

        /// <summary>
        /// Does nothing in the base class; act is not invoked.
        /// </summary>
        public virtual void LogOut(System.Action act = null)
        {
        }

       
    }
}
