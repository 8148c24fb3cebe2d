/*
 * Loads one level prefab at a time through static state. SetLevel turns Random into a concrete
 * level. LoadLevel hides and renames the scene's existing "Level" object, destroys its Astar child
 * and any clip loaded before, then instantiates the prefab chosen by a switch on the level. Two
 * bonus levels also set their own objective message and start a level timer. The new clip is
 * renamed "Level", its scale, Z, pathfinding children and alignment are reset, and LevelHeigh is
 * taken from its sprite bounds, while CompareToStatus answers per-level feature flags from a plain
 * level number.
 */
using System;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Controllers.Touch;
using Assets.Scripts.Core.AlignManager;
using Assets.Scripts.Core.GameObjectManager;
using App.View;

namespace Assets.Scripts.Controllers.Game
{
    public class LevelManager : MonoBehaviour
    {
        /// <summary>
        /// Full height, in whole units, of the last loaded level's sprite; written by LoadLevel.
        /// </summary>
        public static int LevelHeigh;

        /// <summary>
        /// Feature flags answered by CompareToStatus.
        /// </summary>
        public enum LevelStatusE
        {
            CanBePlayer,
            ShowCredits,
            ZoomFactor2x,
            TwitchIntegration,
            CanBeCompletedIn3Min,
            CanProcessFinishLevelAchievements,
            TutorialLevel
        }

        /// <summary>
        /// Values are grouped by tens per location, with bonus and variant levels just after;
        /// CompareToStatus uses CustomLevel's value, 600, as the upper bound for achievements.
        /// </summary>
        public enum Levels
        {
            Random = 000,

            Lvl01 = 10,
            DevLvl01Dirt = 11,
            Lvl01Bonus = 12,

            Lvl02Roof = 20,
            Lvl02Neon = 21,
            Lvl02RoofBonus = 22,
            Lvl02NeonBonus = 23,

            Lvl03Rancho = 30,
            DevLvl03Rancho2 = 31,
            Lvl03RanchoBonus = 32,

            Lvl04SawmillP = 41,
            Lvl04SawmillBonus = 42,

            Lvl05Vegas = 50,
            Lvl05VegasBonus = 51,

            DevLvl06Yacht = 60,
            DevLvl06YachtBonus = 61,

            DevLvl07Miami = 70,
            DevLvl07MiamiBonus = 71,

            DevLv08Tutorial = 80,

            DevLv09Halloween = 90,
            DevLv09HalloweenBonus = 91,

            DevLv010Bus = 100,
            DevLv010BusBonus = 101,

            DevLv011Campus = 110,
            DevLv011CampusBonus = 111,

            DevLv012Metro = 120,
            DevLv012MetroBonus = 121,

            DevLv013CyberPunk = 130,

            DevLv014Hippy = 140,

            MiamiWorkshop = 500,

            OpenAirWorkshop = 501,

            WinterWorkshop = 502,

            DesertWorkshop = 503,

            IslandWorkshop = 504,

            StonesWorkshop = 505,

            BasicWorkshop = 506,

            YachtWorkshop = 507,

            HippyWorkshop = 508,

            CustomLevel = 600,
        }

        /// <summary>
        /// Objective text for the level; LoadLevel resets it to this default before the switch so a
        /// bonus message does not carry over.
        /// </summary>
        public static string LevelMessage = "Objective: kill them all!";

        /// <summary>
        /// Defaults to Random (0), so calling Init without setting it loads a random level.
        /// </summary>
        public static Levels Level;

        /// <summary>
        /// Clip loaded by the previous LoadLevel call, destroyed at the start of the next one.
        /// </summary>
        private static GameObject _levelClip;

        public static void Init()
        {
            Debug.Log(Level);
            LoadLevel(Level);
        }

        /// <summary>
        /// Returns the level unchanged unless it is Random. Enum.GetNames orders names by value, so
        /// Random (0) comes first; names containing "Dev" are dropped, and 1 + Next(Count - 1)
        /// picks an index from 1 to Count - 1, never 0. With this enum 23 names remain, so the
        /// index runs from 1 to 22 and every non-Dev level, workshops and CustomLevel included, can
        /// be picked.
        /// </summary>
        public static Levels SetLevel(Levels level)
        {
            if (level == Levels.Random)
            {
                var randomedLevels = Enum.GetNames(typeof(Levels)).ToList();
                var levelsForPlayer = randomedLevels.Where(s => !s.Contains("Dev")).ToList();
                var randomGen = new System.Random();
                level = (Levels)Enum.Parse(typeof(Levels), levelsForPlayer[1 + randomGen.Next(levelsForPlayer.Count - 1)], true);
            }
            return level;
        }

        public static void LoadLevel(Levels level)
        {
            // Level is stored after Random is resolved, so the switch below and later readers see
            // the concrete level.
            Level = SetLevel(level);
            var assetRoot = GameObject.Find("AssetRoot");
            // Looks under AssetRoot first, then anywhere in the scene.
            var currentLevelClip = GOManager.GetChildByName(assetRoot, "Level") ?? GameObject.Find("Level");
            if (currentLevelClip != null)
            {
                currentLevelClip.SetActive(false);
                // Renamed so that the name "Level" belongs only to the clip loaded below.
                currentLevelClip.name = "Level (Base)";
            }
            // The old level's pathfinding object is destroyed so that only the new level's Astar
            // child remains.
            var astar = GOManager.GetChildByName(currentLevelClip, "Astar");
            GOManager.Destroy(astar);
            if (_levelClip != null)
            {
                Destroy(_levelClip);
            }
            GameObject levelPrefab;
            const string levelLocation = "Levels/";
            LevelMessage = "Objective: kill them all!";
            // Each case loads one prefab from "Levels/" under AssetRoot; any value without a case,
            // such as Lvl02RoofBonus, Lvl03RanchoBonus or CustomLevel, loads Level1 through the
            // default branch.
            switch (Level)
            {
                case Levels.Lvl01:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "Level1", assetRoot);
                    break;
                case Levels.DevLvl01Dirt:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "Level1_Dirt", assetRoot);
                    break;
                case Levels.Lvl02Roof:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelRoof", assetRoot);
                    break;
                case Levels.Lvl02Neon:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelRoof_Neon", assetRoot);
                    break;
                case Levels.Lvl03Rancho:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelRancho", assetRoot);
                    break;
                case Levels.DevLvl03Rancho2:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelRancho_new", assetRoot);
                    break;
                case Levels.Lvl04SawmillP:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelSawmillP", assetRoot);
                    break;
                case Levels.Lvl05Vegas:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelVegas", assetRoot);
                    break;
                case Levels.DevLvl06Yacht:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelYacht", assetRoot);
                    break;
                case Levels.DevLvl07Miami:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelMiami", assetRoot);
                    break;
                case Levels.DevLv08Tutorial:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelTutorial", assetRoot);
                    break;
                case Levels.DevLv09Halloween:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelHalloween", assetRoot);
                    break;
                case Levels.DevLv010Bus:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelBus", assetRoot);
                    break;
                case Levels.DevLv011Campus:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelCampus", assetRoot);
                    break;
                case Levels.DevLv012Metro:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelMetro", assetRoot);
                    break;
                case Levels.DevLv013CyberPunk:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelCyberPunk", assetRoot);
                    break;
                case Levels.DevLv014Hippy:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelHippy", assetRoot);
                    break;

                case Levels.DevLv012MetroBonus:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelCyberPunk", assetRoot);
                    break;
                case Levels.Lvl02NeonBonus:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelRoof_NeonBonus", assetRoot);
                    break;
                case Levels.Lvl04SawmillBonus:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelHippy", assetRoot);
                    break;
                case Levels.Lvl05VegasBonus:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelVegasBonus", assetRoot);
                    break;
                case Levels.DevLvl06YachtBonus:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelYachtBonus", assetRoot);
                    // Passes LooseGame as the timer's callback, with 3 and 0 matching the 3-minute
                    // message.
                    LevelMessage = "kill them all in 3 minutes";
                    LevelTimerController.SetLevelTimer(3, 0, GameController.Instance.LooseGame);
                    break;
                case Levels.Lvl01Bonus:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "Level1_DirtBonus", assetRoot);
                    // Same timer call with 5 and 0 to match the 5-minute message, but with
                    // WinTimerGame as the callback.
                    LevelMessage = "survive for 5 minutes";
                    LevelTimerController.SetLevelTimer(5, 0, GameController.Instance.WinTimerGame);
                    break;
                case Levels.DevLv09HalloweenBonus:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelHalloweenBonus", assetRoot);
                    break;
                case Levels.MiamiWorkshop:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelMiamiWorkshop", assetRoot);
                    break;
                case Levels.OpenAirWorkshop:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelOpenAirWorkshop", assetRoot);
                    break;
                case Levels.WinterWorkshop:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelWinterWorkshop", assetRoot);
                    break;
                case Levels.DesertWorkshop:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelDesertWorkshop", assetRoot);
                    break;
                case Levels.IslandWorkshop:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelIslandWorkshop", assetRoot);
                    break;
                case Levels.StonesWorkshop:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelStonesWorkshop", assetRoot);
                    break;
                case Levels.BasicWorkshop:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelBasicWorkshop", assetRoot);
                    break;
                case Levels.YachtWorkshop:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelYachtWorkshop", assetRoot);
                    break;
                case Levels.HippyWorkshop:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "LevelHippyWorkshop", assetRoot);
                    break;
                default:
                    levelPrefab = GOManager.LoadFromResources(levelLocation + "Level1", assetRoot);
                    break;
            }
            // The tutorial check reads the loaded prefab's name, so it must come before the rename
            // to "Level" below.
            if (levelPrefab.name.Contains("Tutorial"))
            {
                Gui.ControlsSelectorPopUp.Show();
            }
            // Renamed to "Level" so the next LoadLevel finds it as the current level.
            levelPrefab.name = "Level";
            levelPrefab.gameObject.transform.localScale = new Vector3(1, 1, 1);
            GOManager.SetZ(levelPrefab, 0);
            // For example, sprite bounds with extents.y of 360.4 give a height of 720.
            LevelHeigh = GetLevelHight(levelPrefab);
            var levelAStarClip = GOManager.GetChildByName(levelPrefab, "Astar");
            var roomNodesParent = GOManager.GetChildByName(levelAStarClip, "RoomNodesParent");
            // The Astar object and its RoomNodesParent are reset to zero position and unit scale,
            // whatever the prefab stored.
            GOManager.SetPosition(levelAStarClip, Vector3.zero);
            GOManager.SetScale(levelAStarClip, Vector3.one);
            GOManager.SetPosition(roomNodesParent, Vector3.zero);
            GOManager.SetScale(roomNodesParent, Vector3.one);
            // A level without an Aligner still loads, but it is left unaligned and an error is
            // logged.
            var aligner = levelPrefab.GetComponent<Aligner>();
            if (aligner != null)
            {
                aligner.UpdatePosition(1,1);
            }
            else
            {
                Debug.LogError("No aligner on the level");
            }
            _levelClip = levelPrefab;

            // In mobile touch mode the touch behaviour is set on the player spawner only once the
            // new level is in place.
            if (TouchController.TouchMobileMode)
            {
                TouchController.SetBehOnPlayerSpawner();
            }
        }

        /// <summary>
        /// Returns twice the sprite's half-height, truncated to an int; a null level logs an error
        /// and gives 0. The level's root must carry a tk2dSprite.
        /// </summary>
        public static int GetLevelHight(GameObject lvl)
        {
            if (lvl==null)
            {
                Debug.LogError("Level is null");
                return 0;
            }
            var bount = lvl.GetComponent<tk2dSprite>().GetBounds();
            return (int)(2 * bount.extents.y);
        }

        /// <summary>
        /// Takes a plain level number rather than a Levels value. CanBePlayer is always true;
        /// TutorialLevel holds only for 0, ZoomFactor2x only for 7 and ShowCredits only for 13.
        /// TwitchIntegration and CanBeCompletedIn3Min hold for every number except those three, and
        /// achievements also need the number below 600, so 500 passes and 600 does not. Any other
        /// status returns false.
        /// </summary>
        public static bool CompareToStatus(int levelNum,LevelStatusE stat)
        {
            if (stat==LevelStatusE.CanBePlayer)
            {
                return true;
            }
            if (stat == LevelStatusE.TutorialLevel)
            {
                return levelNum == 0;
            }
            if (stat == LevelStatusE.ShowCredits)
            {
                return levelNum == 13;
            }
            if (stat == LevelStatusE.ZoomFactor2x)
            {
                return levelNum == 7;
            }
            if (stat==LevelStatusE.TwitchIntegration)
            {
                return levelNum != 0 && levelNum != 7 && levelNum != 13;
            }
            if (stat == LevelStatusE.CanBeCompletedIn3Min)
            {
                return levelNum != 0 && levelNum != 7 && levelNum != 13;
            }
            if (stat == LevelStatusE.CanProcessFinishLevelAchievements)
            {
                return levelNum != 0 && levelNum != 7 && levelNum != 13 && levelNum < (int) Levels.CustomLevel;
            }
            return false;
        }
    }
}
