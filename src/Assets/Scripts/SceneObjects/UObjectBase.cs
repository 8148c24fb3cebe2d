using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.TriggerController;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.UObjects;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Item;
using Assets.Scripts.Npc;
using Assets.Scripts.Weapons;
using Assets.Scripts.Workshop.LevelManagement;
using UnityEngine;

namespace Assets.Scripts.SceneObjects
{
    /// <summary>
    /// Base of every usable scene object (trap, door, trigger). The component sits on the object's clip,
    /// whose children Normal / HighLight / Active / Used are its visual states. Timers count fixed
    /// steps ("ticks"); the searches look for the player, live or dead npcs around the object and run
    /// the matching On*List callbacks.
    /// </summary>
    public class UObjectBase : MonoBehaviour
    {
        public enum UObjTypeAnimationE
        {
            UObjTargetSign,
            UObjTimerSign,
            UObjExplosionTimerSign,
            UObjDoorSign
        }

        /// <summary>
        /// One value per kind of object; UObjectsController.CreateUObj picks the class from it.
        /// </summary>
        public enum ObjectAiTypeE
        {
            GasTrap,
            ItemSpawner,
            TutorialArrow,
            AcidSmokeTrap,
            Window,
            AnimatedObject,
            AnimatedObjectRandomTime,
            BarrelBear,
            BedCover,
            Billboard,
            BillboardActive,
            Blood,
            BombWithRemoteControl,
            Bookshelf,
            BortBreach,
            Bull,
            BusExplosion,
            Campfire,
            DestructableBarrier,
            Disable,
            Eye,
            FireBBQ,
            FireBarrel,
            FireEx,
            FireTent,
            FrightenFire,
            Logs,
            Motorcycle,
            NeonFloor,
            NewsPaper,
            NinjaSmokeGrenade,
            OutsideFlyRightToLeft,
            OutsideVehicleLeftToRight,
            OutsideVehicleLeftToRightFast,
            OutsideVehicleRightToLeft,
            Panda,
            PartyBusEnvironment,
            PoisonInjection,
            PoisonedFood,
            PsychoTrigger,
            RobotTrap,
            RoofBreach,
            RoofBreakRope,
            RoofBungalow,
            RoofFan,
            RoomFire,
            RunRoofKonga,
            Saw2,
            Saw,
            Tank,
            Telephone,
            Tentacle,
            Toilet,
            Tornado,
            Torture,
            Tower,
            ToxicBarrel,
            Tractor
        }

        /// <summary>
        /// Arming delay of the timed traps, in ticks.
        /// </summary>
        public const int STANDART_DELAY = 100;

        private const float TYPE_SIGN_Y = 30;
        private const float ROAD_KILL_RADIUS = 10;

        public ObjectAiTypeE aiType;

        public GameObject Clip;
        public GameObject Normal;
        public GameObject HighLight;
        public GameObject Active;
        public GameObject Used;

        public string StatusBarText = string.Empty;
        public int SearchMask = 6656;
        public float ActivationRadius = 20;
        public int RefreshRateSearch = 10;
        public bool CanUse = true;
        public bool IsTrigger;
        public bool IsPlayerInRange;
        /// <summary>
        /// Set by UObjectsController while the player carries a body and this object can take it.
        /// </summary>
        public bool ShowBodyTrap;
        public int SuspicionsValueAdd = 10;

        /// <summary>
        /// Instance ids the searches skip (usually the player's).
        /// </summary>
        public List<int> ObjectIdMask = new List<int>();
        public List<Action> OnLiveNearbyList = new List<Action>();
        public List<Action> OnDeadNearbyList = new List<Action>();
        public List<Action> OnFoundPlayerList = new List<Action>();
        public List<Action> OnNoPlayerList = new List<Action>();

        public tk2dSpriteAnimator animationHighLight;
        public tk2dSpriteAnimator animationActive;
        public tk2dSpriteAnimator animationNormal;
        public bool syncAnimHighLight = true;
        public bool stopNormalAnim;
        public bool controlledRemotely;

        public ItemTemplate.ItemTidE spawnedItem = ItemTemplate.ItemTidE.no;
        public string[] useActiveSound;

        private class UObjTimer
        {
            public int Delay;
            public int Count;
            public Action Act;
            public bool Once;
        }

        private readonly List<UObjTimer> _timers = new List<UObjTimer>();
        private Weapon _weapon;
        private Action _scoreOnKill;
        private bool _locked;
        private bool _infinityAmmount;
        private bool _playerFound;
        private string _typeAnimation;
        private bool _forcedTypeSign;
        private tk2dSpriteAnimator _typeSign;
        private UObjectSpawnerData _spawnerData;
        private Vector3 _lastPosition;
        private bool _roadKiller;

        /// <summary>
        /// The weapon the object deals damage with. A new weapon gets the score set by SetScoreOnKill.
        /// </summary>
        public Weapon Weapon
        {
            get { return _weapon; }
            set
            {
                _weapon = value;
                AddScoreToWeapon();
            }
        }

        #region ABSTRACT_METHODS

        public virtual void Init(GameObject clip)
        {
            Clip = clip;
            Normal = GOManager.GetChildByName(clip, "Normal");
            HighLight = GOManager.GetChildByName(clip, "HighLight");
            Active = GOManager.GetChildByName(clip, "Active");
            Used = GOManager.GetChildByName(clip, "Used");
            ShowState(true, false, false, false);
            Weapon = new Weapon(Weapon.WeaponTypeE.Fist);
            var additionalParams = clip.GetComponent<UObjAdditionalParams>();
            if (additionalParams != null && additionalParams.useActiveSound != string.Empty)
            {
                useActiveSound = (string[])typeof(AudioController).GetField(additionalParams.useActiveSound)
                    .GetValue(AudioController.Instance);
            }
            _lastPosition = clip.transform.position;
            _roadKiller = GetType().GetMethod("RoadKillListener", BindingFlags.Instance | BindingFlags.NonPublic)
                .DeclaringType != typeof(UObjectBase);
        }

        /// <summary>
        /// The player's use: spends the object (unless its amount is infinite), raises the suspicion of
        /// the npcs watching the player and hands out the object's item.
        /// </summary>
        public virtual void Use()
        {
            if (!_infinityAmmount)
            {
                CanUse = false;
            }
            foreach (NpcBase npc in NpcController.GetSuspListNearPlayer().ToList())
            {
                NpcController.ChangeSuspicionVal(npc, SuspicionsValueAdd);
            }
            if (spawnedItem != ItemTemplate.ItemTidE.no)
            {
                NpcController.GetPlayer().GetInventory().AddItemAndShow(spawnedItem);
            }
        }

        #endregion

        public virtual void EventCustom(Action act)
        {
            if (act != null)
            {
                act();
            }
        }

        /// <summary>
        /// Objects that override this listener run npcs over while they move (see RoadKill); it gets
        /// every npc killed so.
        /// </summary>
        protected virtual void RoadKillListener(NpcBase npcObj)
        {
            npcObj.ShowHorizontalRoadBloodTraceAndHideBody();
        }

        public void Destruct()
        {
            DeleteTimers();
            OnLiveNearbyList.Clear();
            OnDeadNearbyList.Clear();
            OnFoundPlayerList.Clear();
            OnNoPlayerList.Clear();
            ObjectIdMask.Clear();
            if (_weapon != null)
            {
                _weapon.Destruct();
            }
            UObjectsController.GetList().Remove(this);
        }

        #region Timers

        /// <summary>
        /// Runs act every `ticks` fixed steps; with once the timer is removed after its first run.
        /// </summary>
        public void AddTimer(int ticks, Action act, bool once = false)
        {
            _timers.Add(new UObjTimer { Delay = ticks, Act = act, Once = once });
        }

        public void DeleteTimers()
        {
            _timers.Clear();
        }

        private void FixedUpdate()
        {
            for (int i = 0; i < _timers.Count; i++)
            {
                UObjTimer timer = _timers[i];
                timer.Count++;
                if (timer.Count < timer.Delay)
                {
                    continue;
                }
                timer.Count = 0;
                if (timer.Once)
                {
                    _timers.RemoveAt(i);
                    i--;
                }
                timer.Act();
            }
            if (_roadKiller && Clip.transform.position != _lastPosition)
            {
                _lastPosition = Clip.transform.position;
                RoadKill();
            }
        }

        /// <summary>
        /// While the object drives (its clip moves), live killable npcs under it die as covered,
        /// reported accidents and are handed to RoadKillListener.
        /// </summary>
        private void RoadKill()
        {
            foreach (NpcBase npc in SearchNpcInRange(GetRaycastPosition(), ROAD_KILL_RADIUS, 512))
            {
                if (npc.StatusData.IsDead || !npc.StatusData.IsKillable || npc.StatusData.IsPlayer)
                {
                    continue;
                }
                npc.StatusData.KilledWithAccident = true;
                npc.StatusData.IsReportedToCops = true;
                npc.StatusData.IsCovered = true;
                NpcController.KillNpc(npc);
                RoadKillListener(npc);
            }
        }

        #endregion

        #region States

        public bool CanBeUsed()
        {
            return CanUse && !_locked && !controlledRemotely;
        }

        public Weapon GetWeapon()
        {
            return Weapon;
        }

        /// <summary>
        /// Back to the usable Normal state.
        /// </summary>
        public void Reset()
        {
            CanUse = true;
            ShowState(true, false, false, false);
            HideForcedUObjTypeAnimation();
        }

        /// <summary>
        /// Usable again, keeping the current (armed) look.
        /// </summary>
        public void Reactivate()
        {
            CanUse = true;
        }

        public void Deactivate()
        {
            CanUse = false;
            HighlightState(false);
        }

        public void SetLocked(bool state)
        {
            _locked = state;
        }

        public void SetInfinityAmmount()
        {
            _infinityAmmount = true;
        }

        public void HighlightState(bool state)
        {
            if (HighLight == null || HighLight.activeSelf == state)
            {
                return;
            }
            HighLight.SetActive(state);
            if (state && syncAnimHighLight && animationHighLight != null)
            {
                animationHighLight.Play();
            }
            if (stopNormalAnim && animationNormal != null)
            {
                if (state)
                {
                    animationNormal.Stop();
                }
                else
                {
                    animationNormal.Play();
                }
            }
        }

        private void ShowState(bool normal, bool highLight, bool active, bool used)
        {
            SetActive(Normal, normal);
            SetActive(HighLight, highLight);
            SetActive(Active, active);
            SetActive(Used, used);
        }

        private static void SetActive(GameObject state, bool value)
        {
            if (state != null)
            {
                state.SetActive(value);
            }
        }

        public void SetSpawnerData(UObjectSpawnerData data)
        {
            _spawnerData = data;
        }

        public UObjectSpawnerData GetSpawnerData()
        {
            return _spawnerData;
        }

        #endregion

        #region Type sign

        public void SetUObjTypeAnimation(string typeAnimation)
        {
            _typeAnimation = typeAnimation;
        }

        public string GetUObjTypeAnimation()
        {
            return _typeAnimation;
        }

        /// <summary>
        /// Keeps the sign (e.g. a timer) on until HideForcedUObjTypeAnimation.
        /// </summary>
        public void ShowForcedUObjTypeAnimation(string typeAnimation)
        {
            _forcedTypeSign = true;
            PlayTypeSign(typeAnimation);
        }

        public void HideForcedUObjTypeAnimation()
        {
            _forcedTypeSign = false;
            if (_typeSign != null)
            {
                _typeSign.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The type sign over a usable object while the player aims; a forced sign stays as it is.
        /// </summary>
        public void ShowTypeSign(bool state)
        {
            if (_forcedTypeSign)
            {
                return;
            }
            if (state && _typeAnimation != null && CanBeUsed())
            {
                PlayTypeSign(_typeAnimation);
            }
            else if (_typeSign != null)
            {
                _typeSign.gameObject.SetActive(false);
            }
        }

        private void PlayTypeSign(string typeAnimation)
        {
            if (_typeSign == null)
            {
                GameObject sign = GOManager.LoadFromResources("Stuff/UObjTypeSign", Clip);
                sign.transform.localPosition = new Vector3(0, TYPE_SIGN_Y, -1);
                _typeSign = sign.GetComponent<tk2dSpriteAnimator>();
            }
            _typeSign.gameObject.SetActive(true);
            if (!_typeSign.IsPlaying(typeAnimation))
            {
                _typeSign.Play(typeAnimation);
            }
        }

        #endregion

        #region Search

        /// <summary>
        /// Player within ActivationRadius: OnFoundPlayerList runs when the player arrives,
        /// OnNoPlayerList on every search without the player. The highlight follows IsPlayerInRange,
        /// which CharLogic sets on the object the player can use.
        /// </summary>
        public void SearchPlayerInRange()
        {
            bool found = SearchNpcInRange(GetRaycastPosition(), ActivationRadius, SearchMask)
                .Any(npc => npc.StatusData.IsPlayer);
            if (found && !_playerFound)
            {
                RunList(OnFoundPlayerList);
            }
            if (!found)
            {
                RunList(OnNoPlayerList);
            }
            _playerFound = found;
            HighlightState(CanBeUsed() && (IsPlayerInRange || ShowBodyTrap));
        }

        public void SearchAnyLiveInRange()
        {
            if (SearchNpcInRange(GetRaycastPosition(), ActivationRadius, SearchMask).Any(npc => !npc.StatusData.IsDead))
            {
                RunList(OnLiveNearbyList);
            }
        }

        public void SearchAnyDeadInRange()
        {
            if (SearchNpcInRange(GetRaycastPosition(), ActivationRadius, SearchMask).Any(npc => npc.StatusData.IsDead))
            {
                RunList(OnDeadNearbyList);
            }
        }

        private List<NpcBase> SearchNpcInRange(Vector3 position, float radius, int mask)
        {
            var result = new List<NpcBase>();
            foreach (Collider col in Physics.OverlapSphere(position, radius, mask))
            {
                NpcBase npc = NpcController.GetNpcFromObject(col.gameObject);
                if (npc != null && !result.Contains(npc) && !ObjectIdMask.Contains(npc.GetinstId()))
                {
                    result.Add(npc);
                }
            }
            return result;
        }

        private static void RunList(List<Action> list)
        {
            foreach (Action act in list.ToList())
            {
                act();
            }
        }

        #endregion

        #region Damage

        /// <summary>
        /// The victim is whoever is between the player and the object: the body the player carries
        /// (lowered into the trap, covered and hidden) or an npc standing there. Sets Weapon.LastVictim.
        /// </summary>
        public bool CheckVictimBetweenPlayerAndTrapAndInflictDamage()
        {
            NpcBase player = NpcController.GetPlayer();
            NpcBase body = player.StatusData.CarriedBody;
            if (body != null)
            {
                player.BaseAiComp.LieDownBodyAndHide(body, null);
                Weapon.LastVictim = body;
                Weapon.VictimsCount++;
                return true;
            }
            Vector3 position = Vector3.Lerp(player.GetReyCastPosition(), GetRaycastPosition(), 0.5f);
            DamageController.PlayDamageInPosition(position, Weapon);
            return Weapon.LastVictim != null;
        }

        public bool IsAvailableVictim()
        {
            return DamageController.AvailableVictim(Weapon, GetRaycastPosition()) != null;
        }

        public Vector3 GetRaycastPosition()
        {
            return Clip.transform.position;
        }

        public Vector3 GetReyCastPosition()
        {
            return GetRaycastPosition();
        }

        /// <summary>
        /// Score the weapon's kills give (as trap score).
        /// </summary>
        public void SetScoreOnKill(int score, string text = "")
        {
            if (_weapon != null && _scoreOnKill != null)
            {
                _weapon.OnKillList.Remove(_scoreOnKill);
            }
            _scoreOnKill = () => GameController.Instance.AddScoreTraps(score, text);
            AddScoreToWeapon();
        }

        private void AddScoreToWeapon()
        {
            if (_weapon != null && _scoreOnKill != null && !_weapon.OnKillList.Contains(_scoreOnKill))
            {
                _weapon.OnKillList.Add(_scoreOnKill);
            }
        }

        #endregion

        #region Npc

        /// <summary>
        /// Runs the behaviour tree on the npcs of the list (default: every live, conscious npc but the
        /// player); with a radius only on those within it.
        /// </summary>
        public void LaunchNewBeheviourToNpcList(BehaviourController.TreeBehE beh, int radius = 0,
            List<NpcBase> npcList = null, int startIdRandomBeh = 0)
        {
            Vector3 position = GetRaycastPosition();
            List<NpcBase> list = npcList ?? NpcController.GetNpcList().Where(npc =>
                !npc.StatusData.IsPlayer && !npc.StatusData.IsDead && !npc.StatusData.IsStuned).ToList();
            foreach (NpcBase npc in list)
            {
                if (radius > 0 && Vector2.Distance(npc.GetReyCastPosition(), position) > radius)
                {
                    continue;
                }
                BehaviourController.LoadAndRunTree(npc.BaseAiComp, beh);
            }
        }

        /// <summary>
        /// Adds the effect to the npcs within radius that have the status, at most maxCount of them
        /// (0: no limit).
        /// </summary>
        public void AddEffectToNpcList(StatusEffectData.EffectTidE effect, int radius, int maxCount,
            NpcStatusDataController.StatusE status)
        {
            Vector3 position = GetRaycastPosition();
            int count = 0;
            foreach (NpcBase npc in NpcController.GetNpcList().ToList())
            {
                if (maxCount > 0 && count >= maxCount)
                {
                    break;
                }
                if (ObjectIdMask.Contains(npc.GetinstId()) ||
                    Vector2.Distance(npc.GetReyCastPosition(), position) > radius ||
                    !NpcStatusDataController.CompareToStatus(npc, status))
                {
                    continue;
                }
                StatusEffectController.AddUnique(npc, effect);
                count++;
            }
        }

        #endregion

        public void PlayUseActiveSound()
        {
            if (useActiveSound == null)
            {
                return;
            }
            AudioController.Instance.PlayAudio(useActiveSound, AudioController.ChannelTypeE.Effects);
            AudioController.Instance.SetSoundProps(useActiveSound, Clip.transform.position, 100, 50, Clip);
        }

        /// <summary>
        /// Marks the A* nodes under the Used look as not walkable (the caller then asks for a rescan).
        /// </summary>
        public void LockBlockedNodes()
        {
            Bounds bounds = GOManager.GetBounds(Used);
            AstarPath.active.astarData.gridGraph.GetNodes(node =>
            {
                float x = node.position.x * 0.001f;
                float y = node.position.y * 0.001f;
                if (x >= bounds.min.x && x <= bounds.max.x && y >= bounds.min.y && y <= bounds.max.y)
                {
                    node.Walkable = false;
                }
                return true;
            });
        }

        /// <summary>
        /// Tells the level triggers that the player squeezed through.
        /// </summary>
        public void SpawnMarioEvent()
        {
            TriggerController.Instance.ProcessTriggerListener("mario");
        }
    }
}
