/*
 * Keeps one static list of the level's usable objects. CreateUObj loads the prefab, places it,
 * attaches the component class mapped to its AI type, records its spawner data, lists it and then
 * initialises it. The finder, use, highlight and type-sign methods all walk that list.
 * DestructUObject and DestroyAllUObject take objects out of it and destroy their GameObjects. The
 * use methods act on the objects whose IsPlayerInRange flag is set, and ResetPlayerInRangeForAll
 * clears that flag everywhere.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.AchievementController;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Item;
using Assets.Scripts.SceneObjects;
using Assets.Scripts.Weapons;
using Assets.Scripts.Workshop.LevelManagement;
using UnityEngine;

namespace Assets.Scripts.Controllers.UObjects
{
    /// <summary>
    /// Creates the level's usable objects (prefab "Objects/&lt;path&gt;" plus the UObj class of its
    /// ObjectAiTypeE), keeps the list of them, finds them, uses those in the player's range and
    /// destroys them.
    /// </summary>
    public static class UObjectsController
    {
        /// <summary>
        /// The categories CompareToStatus tests: a door is recognised by its type-sign animation
        /// name, a body trap by its weapon type.
        /// </summary>
        public enum UObjStatus
        {
            door,
            bodyTrap
        }

        /// <summary>
        /// Holds objects in creation order, so GetUObjFromListByType returns the earliest object of
        /// a type.
        /// </summary>
        private static readonly List<UObjectBase> _uObjList = new List<UObjectBase>();

        /// <summary>
        /// Maps each AI type to the component class CreateUObj adds; several types use the plain
        /// UObjectBase. A type missing from the map makes the lookup in CreateUObj throw
        /// KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<UObjectBase.ObjectAiTypeE, Type> _aiTypes =
            new Dictionary<UObjectBase.ObjectAiTypeE, Type>
            {
                { UObjectBase.ObjectAiTypeE.GasTrap, typeof(UObjectBase) },
                { UObjectBase.ObjectAiTypeE.ItemSpawner, typeof(UObjectBase) },
                { UObjectBase.ObjectAiTypeE.TutorialArrow, typeof(UObjectBase) },
                { UObjectBase.ObjectAiTypeE.AcidSmokeTrap, typeof(UObjAcidSmokeTrapAi) },
                { UObjectBase.ObjectAiTypeE.Window, typeof(UObjActiveWindowAi) },
                { UObjectBase.ObjectAiTypeE.AnimatedObject, typeof(UObjAnimatedObject) },
                { UObjectBase.ObjectAiTypeE.AnimatedObjectRandomTime, typeof(UObjAnimatedObjectRandomTime) },
                { UObjectBase.ObjectAiTypeE.BarrelBear, typeof(UObjBarrelBearAi) },
                { UObjectBase.ObjectAiTypeE.BedCover, typeof(UObjBedCoverAi) },
                { UObjectBase.ObjectAiTypeE.Billboard, typeof(UObjBillboardAi) },
                { UObjectBase.ObjectAiTypeE.BillboardActive, typeof(UObjBillboardActiveAi) },
                { UObjectBase.ObjectAiTypeE.Blood, typeof(UObjBloodAi) },
                { UObjectBase.ObjectAiTypeE.BombWithRemoteControl, typeof(UObjBombWithRemoteControlAi) },
                { UObjectBase.ObjectAiTypeE.Bookshelf, typeof(UObjBookshelfAi) },
                { UObjectBase.ObjectAiTypeE.BortBreach, typeof(UObjBortBreachAi) },
                { UObjectBase.ObjectAiTypeE.Bull, typeof(UObjBullAi) },
                { UObjectBase.ObjectAiTypeE.BusExplosion, typeof(UObjBusExplosionAi) },
                { UObjectBase.ObjectAiTypeE.Campfire, typeof(UObjCampfireAi) },
                { UObjectBase.ObjectAiTypeE.DestructableBarrier, typeof(UObjDestructableBarrier) },
                { UObjectBase.ObjectAiTypeE.Disable, typeof(UObjDisable) },
                { UObjectBase.ObjectAiTypeE.Eye, typeof(UObjEyeAi) },
                { UObjectBase.ObjectAiTypeE.FireBBQ, typeof(UObjFireBBQAi) },
                { UObjectBase.ObjectAiTypeE.FireBarrel, typeof(UObjFireBarrelAi) },
                { UObjectBase.ObjectAiTypeE.FireEx, typeof(UObjFireExAi) },
                { UObjectBase.ObjectAiTypeE.FireTent, typeof(UObjFireTentAi) },
                { UObjectBase.ObjectAiTypeE.FrightenFire, typeof(UObjFrightenFireAi) },
                { UObjectBase.ObjectAiTypeE.Logs, typeof(UObjLogsAi) },
                { UObjectBase.ObjectAiTypeE.Motorcycle, typeof(UObjMotorcycleAi) },
                { UObjectBase.ObjectAiTypeE.NeonFloor, typeof(UObjNeonFloorAi) },
                { UObjectBase.ObjectAiTypeE.NewsPaper, typeof(UObjNewsPaperAi) },
                { UObjectBase.ObjectAiTypeE.NinjaSmokeGrenade, typeof(UObjNinjaSmokeGrenadeAi) },
                { UObjectBase.ObjectAiTypeE.OutsideFlyRightToLeft, typeof(UObjOutsideFlyRightToLeft) },
                { UObjectBase.ObjectAiTypeE.OutsideVehicleLeftToRight, typeof(UObjOutsideVehicleLeftToRight) },
                { UObjectBase.ObjectAiTypeE.OutsideVehicleLeftToRightFast, typeof(UObjOutsideVehicleLeftToRightFast) },
                { UObjectBase.ObjectAiTypeE.OutsideVehicleRightToLeft, typeof(UObjOutsideVehicleRightToLeft) },
                { UObjectBase.ObjectAiTypeE.Panda, typeof(UObjPandaAi) },
                { UObjectBase.ObjectAiTypeE.PartyBusEnvironment, typeof(UObjPartyBusEnvironment) },
                { UObjectBase.ObjectAiTypeE.PoisonInjection, typeof(UObjPoisonInjectionAi) },
                { UObjectBase.ObjectAiTypeE.PoisonedFood, typeof(UObjPoisonedFoodAi) },
                { UObjectBase.ObjectAiTypeE.PsychoTrigger, typeof(UObjPsychoAi) },
                { UObjectBase.ObjectAiTypeE.RobotTrap, typeof(UObjRobotTrapAi) },
                { UObjectBase.ObjectAiTypeE.RoofBreach, typeof(UObjRoofBreachAi) },
                { UObjectBase.ObjectAiTypeE.RoofBreakRope, typeof(UObjRoofBreakRopeAi) },
                { UObjectBase.ObjectAiTypeE.RoofBungalow, typeof(UObjRoofBungalowAi) },
                { UObjectBase.ObjectAiTypeE.RoofFan, typeof(UObjRoofFanAi) },
                { UObjectBase.ObjectAiTypeE.RoomFire, typeof(UObjRoomFireAi) },
                { UObjectBase.ObjectAiTypeE.RunRoofKonga, typeof(UObjRunRoofKongaAi) },
                { UObjectBase.ObjectAiTypeE.Saw2, typeof(UObjSaw2Ai) },
                { UObjectBase.ObjectAiTypeE.Saw, typeof(UObjSawAi) },
                { UObjectBase.ObjectAiTypeE.Tank, typeof(UObjTankAi) },
                { UObjectBase.ObjectAiTypeE.Telephone, typeof(UObjTelephoneAi) },
                { UObjectBase.ObjectAiTypeE.Tentacle, typeof(UObjTentacleAi) },
                { UObjectBase.ObjectAiTypeE.Toilet, typeof(UObjToiletAi) },
                { UObjectBase.ObjectAiTypeE.Tornado, typeof(UObjTornadoAi) },
                { UObjectBase.ObjectAiTypeE.Torture, typeof(UObjTorture) },
                { UObjectBase.ObjectAiTypeE.Tower, typeof(UObjTowerAi) },
                { UObjectBase.ObjectAiTypeE.ToxicBarrel, typeof(UObjToxicBarrelAi) },
                { UObjectBase.ObjectAiTypeE.Tractor, typeof(UObjTractorAi) }
            };

        /// <summary>
        /// Loads "Objects/" + path under the level's UObjectsContainer, names it, places, turns and
        /// flips it, applies the constructor data, adds the class of aiType and initialises it.
        /// </summary>
        public static UObjectBase CreateUObj(Vector3 position, string name, UObjectBase.ObjectAiTypeE aiType,
            ItemTemplate.ItemTidE requiredItem, ItemTemplate.ItemTidE spawnedItem, bool isFlipped, float angle,
            UObjectContructorData constructData, string path)
        {
            // The path is prefixed with the Objects folder, and the clip is loaded under the
            // level's UObjectsContainer.
            GameObject clip = GOManager.LoadFromResources("Objects/" + path, GameController.Instance.UObjectsContainer);
            clip.name = name;
            // transform.position is the world position, so the container's own offset does not
            // shift where the object lands.
            clip.transform.position = position;
            clip.transform.eulerAngles = new Vector3(0, 0, angle);
            if (isFlipped)
            {
                Vector3 scale = clip.transform.localScale;
                // Mirrors by negating x while keeping the prefab's own size on every axis.
                clip.transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
            }
            // Constructor data is applied before the AI component exists, so Init sees the
            // finished clip.
            ConstructorController.ApplyData(clip, constructData);

            // AddComponent with the mapped Type returns a Component, which is cast to UObjectBase;
            // a mapped class that does not derive from it would make the cast throw.
            var uObj = (UObjectBase)clip.AddComponent(_aiTypes[aiType]);
            // aiType and spawnedItem are set before Init can read them; requiredItem is kept only
            // as text in the spawner data.
            uObj.aiType = aiType;
            uObj.spawnedItem = spawnedItem;
            // Records the creation arguments: the angle is truncated to an int (45.7 becomes 45),
            // enums are stored by name, and a null constructData is replaced by an empty one.
            uObj.SetSpawnerData(new UObjectSpawnerData
            {
                Position = position,
                Name = name,
                Pathes = new[] { path },
                ObjAngle = (int)angle,
                IsFlipped = isFlipped,
                AiType = aiType.ToString(),
                RequiredItem = requiredItem.ToString(),
                SpawnedItem = spawnedItem.ToString(),
                ConstuctData = constructData ?? new UObjectContructorData()
            });
            // Listed before Init, so code that Init runs can already find the object through
            // GetList or the finders.
            _uObjList.Add(uObj);
            uObj.Init(clip);
            return uObj;
        }

        public static List<UObjectBase> GetList()
        {
            // Returns the live list itself, so a caller that changes it changes the controller's
            // list.
            return _uObjList;
        }

        public static UObjectBase GetUObjFromListByType(UObjectBase.ObjectAiTypeE aiType)
        {
            // Null when no object of the type exists.
            return _uObjList.FirstOrDefault(uObj => uObj.aiType == aiType);
        }

        /// <summary>
        /// The object a collider belongs to (the collider sits on the clip or one of its children).
        /// </summary>
        public static UObjectBase GetUObjFromObject(GameObject obj)
        {
            // Null when neither the object nor any of its parents has the component.
            return obj.GetComponentInParent<UObjectBase>();
        }

        public static bool CompareToStatus(UObjectBase uObj, UObjStatus status)
        {
            switch (status)
            {
                case UObjStatus.door:
                    // Compares the animation type as a string against the enum member's name.
                    return uObj.GetUObjTypeAnimation() == UObjectBase.UObjTypeAnimationE.UObjDoorSign.ToString();
                case UObjStatus.bodyTrap:
                    // An object without a weapon is never a body trap.
                    Weapon weapon = uObj.GetWeapon();
                    return weapon != null &&
                           (weapon.WeaponType == Weapon.WeaponTypeE.KillAndHideBodyAfterFallAndCarriedBody ||
                            weapon.WeaponType == Weapon.WeaponTypeE.HideBody);
            }
            // Reached only by enum values outside the two defined statuses.
            return false;
        }

        public static void ResetPlayerInRangeForAll()
        {
            foreach (UObjectBase uObj in _uObjList)
            {
                // Clears the flag on every object, whether it was set or not.
                uObj.IsPlayerInRange = false;
            }
        }

        /// <summary>
        /// Uses every usable object the player is in range of; returns how many were used.
        /// </summary>
        public static int UseAllInRange()
        {
            // The selection is materialised with ToList before any Use, so state changed by one
            // use does not change which objects this call uses.
            return UseByPlayer(_uObjList.Where(uObj => uObj.IsPlayerInRange && !uObj.IsTrigger && uObj.CanBeUsed()).ToList());
        }

        /// <summary>
        /// Like UseAllInRange, for the objects that take a body.
        /// </summary>
        public static int UseAllKillAndHideBodyInRange()
        {
            // Unlike UseAllInRange, trigger objects are included here, and only weapons of the two
            // body-taking types qualify.
            return UseByPlayer(_uObjList.Where(uObj => uObj.IsPlayerInRange && uObj.CanBeUsed() &&
                                                       CompareToStatus(uObj, UObjStatus.bodyTrap)).ToList());
        }

        /// <summary>
        /// The player is never a victim of an object he uses. A trap the player uses (not a door, not a
        /// harmless object such as a newspaper) counts for the UseTrap achievement.
        /// </summary>
        private static int UseByPlayer(List<UObjectBase> used)
        {
            foreach (UObjectBase uObj in used)
            {
                // The Contains check adds the player's id only once, so repeated use does not grow
                // the mask list.
                if (!uObj.Weapon.MaskId.Contains(NpcController.GetPlayerId()))
                {
                    uObj.Weapon.MaskId.Add(NpcController.GetPlayerId());
                }
                uObj.Use();
                // Doors never count, nor do objects whose SuspicionsValueAdd is zero or below;
                // each qualifying use reports the achievement event again.
                if (!CompareToStatus(uObj, UObjStatus.door) && uObj.SuspicionsValueAdd > 0)
                {
                    AchievementController.Instance.ProcessAchievement(SteamStatsAndAchievements.EClientGameState.UseTrap);
                }
            }
            // The number of objects passed in, each of which was used.
            return used.Count;
        }

        /// <summary>
        /// While the player carries a body the objects that can take it are highlighted.
        /// </summary>
        public static void ShowHideBodyTraps(bool state)
        {
            // Updates every body trap in the level, whether or not the player is in range.
            foreach (UObjectBase uObj in _uObjList.Where(uObj => CompareToStatus(uObj, UObjStatus.bodyTrap)))
            {
                uObj.ShowBodyTrap = state;
                // A false state always switches highlighting off; a true state lights only the
                // traps that can be used now, while ShowBodyTrap still records the state on all of
                // them.
                uObj.HighlightState(state && uObj.CanBeUsed());
            }
        }

        /// <summary>
        /// Works with HideAllTypeSign below; both touch every listed object.
        /// </summary>
        public static void ShowAllTypeSign()
        {
            foreach (UObjectBase uObj in _uObjList)
            {
                uObj.ShowTypeSign(true);
            }
        }

        public static void HideAllTypeSign()
        {
            foreach (UObjectBase uObj in _uObjList)
            {
                uObj.ShowTypeSign(false);
            }
        }

        public static void DestructUObject(UObjectBase uObj)
        {
            // Removed from the list first, because Unity defers Destroy to the end of the frame
            // and the list should not hand out an object that is about to vanish.
            _uObjList.Remove(uObj);
            UnityEngine.Object.Destroy(uObj.gameObject);
        }

        public static void DestroyAllUObject()
        {
            // Walks a copy because DestructUObject removes each object from the live list.
            foreach (UObjectBase uObj in _uObjList.ToList())
            {
                DestructUObject(uObj);
            }
        }
    }
}
