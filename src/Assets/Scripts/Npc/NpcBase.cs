/*
 * Wraps one spawned character: it clones the character prefab, registers the result with
 * NpcController and the per-frame late-update loop, and builds the inventory, sign, dialog, points
 * and alternative-animation helpers around it. Each frame, UpdateFaceAngle runs as a late-update
 * callback and either keeps Face at a fixed rotation or copies the rotation of the npc carrying
 * it. UpdateClipObject fixes depth, flips the sprite by clip angle, draws signs and applies status
 * effects. Kill, StunNpc, WakeNpc and Destruct change the StatusData flags, and the animation,
 * effect and scream methods read them. Init has to run before the other methods, and Destruct
 * undoes the registrations Init makes.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.AchievementController;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.Objects;
using Assets.Scripts.Controllers.Touch;
using Assets.Scripts.Controllers.UObjects;
using Assets.Scripts.Core;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Core.TaskManager;
using Assets.Scripts.Utilites;
using Assets.Scripts.Utilites.Debug;
using Assets.Scripts.Utilites.Math;
using Assets.Scripts.Weapons;
using UnityEngine;

#endregion

namespace Assets.Scripts.Npc
{
    /// <summary>
    /// Not a MonoBehaviour itself; every Unity object it drives is reached through _npcCompsData,
    /// mainly its Clip.
    /// </summary>
    public class NpcBase
    {
        #region public variables

        /// <summary>
        /// Assigned from outside, and used directly by UpdateFaceAngle, UpdateClipObject and Kill,
        /// so it must be set before the first late update; Destruct sets it to null.
        /// </summary>
        public NpcBaseAi BaseAiComp;

        /// <summary>
        /// Created in Init with this npc as owner, so it is null until Init runs.
        /// </summary>
        public NpcStatusData StatusData;
        public NpcParamsData ParamsData = new NpcParamsData();
        /// <summary>
        /// Every npc starts with a fist weapon at a zero vector.
        /// </summary>
        public Weapon CurrWeapon = new Weapon(Weapon.WeaponTypeE.Fist, default(Vector2));
        /// <summary>
        /// Instance id of the cloned clip, taken in Init; it stays 0 if instantiation fails.
        /// </summary>
        private int _instId;

        public GameObject SpawnedSource;

        public ObjectLogger NpcLogger;

        /// <summary>
        /// Holds the clip and its child components; Face and most emitters, colliders and markers
        /// are read from here.
        /// </summary>
        private readonly NpcComps _npcCompsData = new NpcComps();
        /// <summary>
        /// When false, UpdateClipObject leaves the clip's z untouched.
        /// </summary>
        public bool UpdateZcoords = true;

        /// <summary>
        /// Active status effects; Kill empties it.
        /// </summary>
        public List<StatusEffectData> StatusEffectsList = new List<StatusEffectData>();

        /// <summary>
        /// Текущий трэк
        /// </summary>
        public int CurrTrack;

        /// <summary>
        /// Id текущего нода
        /// </summary>
        public int CurrNodeInTrack;

        public List<int> TrackIdList = new List<int>();

        public Workshop.WorkshopEditItemData.OnCompleteTracksE OnCompleteTracks = Workshop.WorkshopEditItemData.OnCompleteTracksE.Default;

        #endregion

        #region private variables

        private int _bloodSpillCnt;
        private bool _isInit;
        /// <summary>
        /// Call counter that SearchBodyIterated uses to run a body search only once every 46 calls.
        /// </summary>
        private int _bodySearchFilter;
        /// <summary>
        /// While true, UpdateFaceAngle keeps putting Face back to the rotation captured in Init.
        /// </summary>
        private bool _isFixedAngle = true;

        /// <summary>
        /// Copy of the clip name, so log lines can still name the npc after the clip is gone.
        /// </summary>
        public string NameCache = string.Empty;

        #region Target

        /// <summary>
        /// ReadOnly - Текущая цель, задается функцией SetPathTarget()
        /// </summary>
        private TargetMono _currentTarget;

        /// <summary>
        /// Враг
        /// </summary>
        private GameObject _dynamicTarget;

        /// <summary>
        /// Target held before the last SetPathTarget call; NewTargetEgualPrevious compares against
        /// it.
        /// </summary>
        private TargetMono _prevTarget;

        #endregion

        #region Screen Vars

        /// <summary>
        /// Face rotation captured at Init and reapplied each late update while the angle is fixed.
        /// </summary>
        private Quaternion _rotation;

        #endregion

        #region Dialog

        private DialogController _dialogController;

        #endregion

        private SignController _signController = new SignController();
        private NpcInventory _npcInventory;
        private ObjectLayout _objectLayoutComp;
        /// <summary>
        /// Localized once per instance and passed as the label for the score given when a cop is
        /// killed.
        /// </summary>
        private readonly string _escapeString = Lang.Transl("Escape");

        /// <summary>
        /// Controller center saved by ResetControllerToZeroPos and put back by
        /// ResetControllerToDefaultPos.
        /// </summary>
        private Vector3 _defaultCharControllPos = Vector3.zero;
        /// <summary>
        /// Local position of the sign anchor at Init, restored by ResetSignPosition.
        /// </summary>
        private Vector3 _defaultSignPos = Vector3.zero;

        #region Show Ray to dead body

        /// <summary>
        /// While true, UpdateRayVisionTarget aims and sizes RayToDeadBody and counts frames in
        /// _rayVisionCnt until it hides the ray.
        /// </summary>
        private bool _showVisionRay;
        private int _rayVisionCnt;

        private GameObject _rayVisionTarget;

        #endregion

        private AlternativeAnimation npcBaseAlternativeAnimation;
        /// <summary>
        /// Offset added to the position GetReyCastPosition returns; ShiftRayCastCenter replaces it
        /// rather than adding to it.
        /// </summary>
        private Vector3 _rayCastPosShift = Vector3.zero;
        private PlayerPointsController playerPointsController = new PlayerPointsController();

        private int _depthModifier;
        #endregion

        #region Props

        /// <summary>
        /// Forwards to _npcCompsData; Destruct sets it to null, and UpdateFaceAngle looks it up
        /// again from the clip's child named "Face" when it is missing.
        /// </summary>
        public tk2dSprite Face
        {
            get { return _npcCompsData.Face; }
            set { _npcCompsData.Face = value; }
        }

        #endregion

        public NpcBase()
        {
        }

        /// <summary>
        /// If the clone is null, Init logs and returns early, leaving _isInit false, so SetPostion
        /// and SetName stay no-ops. Face is read right after _npcCompsData.Init, so that call has
        /// to leave it set.
        /// </summary>
        public void Init(GameObject npcClip)
        {
            StatusData = new NpcStatusData(this);
            _npcCompsData.Clip = GOManager.Instantiate(npcClip);
            if(_npcCompsData.Clip == null)
            {
                Debug.Log("Npc clip is null");
                return;
            }

            _instId = _npcCompsData.Clip.GetInstanceID();
            _npcCompsData.Init(this);
            _rotation = Face.transform.rotation;
            NpcController.AddNpcToAlive(this);

            // From here on UpdateFaceAngle runs every late update until Destruct removes it.
            FrameCreator.AddLateUpdate(UpdateFaceAngle, 0);

            AddLog("Inited");
            // Captured before any ShiftSignPosition call, so ResetSignPosition returns the anchor
            // to its prefab position.
            _defaultSignPos = _npcCompsData.SignAncor.transform.localPosition;

            SetName(_npcCompsData.Clip.name);

            _npcInventory = new NpcInventory(this);

            _signController.Init(this);

            InitDialogController();

            NameCache = _npcCompsData.Clip.name;

            // The floating points display is set up only for the player, and only when a scene
            // object named "Level" exists.
            var levelObject = GameObject.Find("Level");
            if (levelObject != null && StatusData.IsPlayer)
            {
                playerPointsController.Init(levelObject);
            }

            _npcCompsData.AiPathScript.Init(this);
            // _isInit becomes true only after the path script is initialised, so the setters
            // guarded by it never act on a half-built npc.
            _isInit = true;

            // An AlternativeAnimation already on the prefab is reused; otherwise one is added and
            // given its default animation.
            npcBaseAlternativeAnimation = _npcCompsData.Clip.GetComponent<AlternativeAnimation>();
            if (npcBaseAlternativeAnimation != null)
            {
                npcBaseAlternativeAnimation.Init(this);
            }
            else
            {
                npcBaseAlternativeAnimation = _npcCompsData.Clip.AddComponent<AlternativeAnimation>();
                npcBaseAlternativeAnimation.Init(this);
                npcBaseAlternativeAnimation.InitDefaultAnimation();
            }
            
            // Runs last because it reads the model lists in StatusData and matches them against
            // the clip name.
            DefineGender();
        }

        public int GetinstId()
        {
            return _instId;
        }

        public bool IsInit()
        {
            return _isInit;
        }

        public NpcComps GetNpcCompsData()
        {
            return _npcCompsData;
        }

        /// <summary>
        /// With no clip it logs and stops. It restarts the default behaviour whenever the tree is
        /// missing. An npc that is not being carried gets its fixed Face rotation back and its
        /// vision ray updated. A carried npc has its clip angles zeroed and takes the carrier's
        /// Face rotation, so the body turns with whoever holds it.
        /// </summary>
        public void UpdateFaceAngle()
        {
            if(_npcCompsData.Clip == null)
            {
                Debug.Log("Npc crashes: " + NameCache);
                return;
            }
            if (Face == null)
            {
                Face = _npcCompsData.Clip.GetChildByName("Face").GetComponent<tk2dSprite>();
            }
            if (Face == null)
            {
                Debug.Log("Npc crashes: " + NameCache);
                return;
            }
            // Runs every late update, so an npc whose behaviour tree is cleared gets the default
            // behaviour again on the next frame.
            if(BaseAiComp.BehaviourTree == null || BaseAiComp.BehaviourTree.ExternalBehavior == null)
                BaseAiComp.LaunchDefaultBeh();

            if (StatusData.CarryingNpc == null)
            {
                if (_isFixedAngle && Face != null)
                {
                    Face.transform.rotation = _rotation;
                    UpdateRayVisionTarget();
                }
            }
            else
            {
                _npcCompsData.Clip.transform.eulerAngles = new Vector3(0, 0, 0);
                Face.transform.rotation = StatusData.CarryingNpc.Face.transform.rotation;
            }
        }

        /// <summary>
        /// The counter goes 1, 2, … 46; on the 46th call it exceeds 45, resets to 0 and calls
        /// SearchBody, so one call out of every 46 searches.
        /// </summary>
        public void SearchBodyIterated()
        {
            _bodySearchFilter++;
            if (_bodySearchFilter > 45)
            {
                _bodySearchFilter = 0;
                if (BaseAiComp != null)
                {
                    BaseAiComp.SearchBody();
                }
            }
        }

        /// <summary>
        /// Called from outside each update; it needs both the clip and BaseAiComp to be present.
        /// </summary>
        public void UpdateClipObject()
        {
            if (_npcCompsData.Clip == null)
            {
                Debug.Log("Somehthing wrong with this guy: " + NameCache);
                return;
            }
            // Depth comes from FixZIndex on the clip transform, so draw order follows position;
            // static npcs and those with UpdateZcoords off keep their z.
            if (UpdateZcoords && !BaseAiComp.Npc.StatusData.IsStatic)
            {
                var z = _npcCompsData.Clip.transform.FixZIndex();
                _npcCompsData.Clip.SetZ(z, false);
            }

            // Facing follows the clip's z angle for NPCs, and for the player while controls are
            // off. For example, z = 180 flips the sprite, while z = 45, 300, or exactly 90 or 270
            // leaves it unflipped, because both bounds are exclusive.
            if (!StatusData.IsPlayer || !(GameController.Instance.PlayerCanControll))
            {
                if (_npcCompsData.Clip.transform.eulerAngles.z > 90 &&
                    _npcCompsData.Clip.transform.eulerAngles.z < 270)
                {
                    Flipped(true);
                }
                else
                {
                    Flipped(false);
                }
            }

            _signController.DrawSigns();

            StatusEffectController.ProcessNpcEffect(this);
        }

        public void UpdateTouchSigns()
        {
            _signController.DrawRunBar();
        }

        /// <summary>
        /// Logs only when the global LogNpc switch is on and a logger is attached. When the log
        /// already holds more than 100 entries, it is cleared and a "Cleared Log" line is added
        /// before the new entry. For example, at 101 entries the next call leaves 2.
        /// </summary>
        public void AddLog(string log)
        {
            if(EnterPointMainMenu.LogNpc && NpcLogger != null)
            {
                if(NpcLogger.GetLogCount() > 100)
                {
                    NpcLogger.ClearLog();
                    NpcLogger.AddLog("Cleared Log");
                }
                NpcLogger.AddLog(log);
            }
        }

        /// <summary>
        /// fixangle decides whether UpdateFaceAngle keeps restoring Face to the rotation captured
        /// in Init.
        /// </summary>
        public void SetFixedAngle(int angle, bool fixangle)
        {
            _isFixedAngle = fixangle;
        }

        /// <summary>
        /// Mirrors Face with a negative x scale and records the result in StatusData.IsFlipped,
        /// which FlipChainSawEmmiters reads to place the saw flares.
        /// </summary>
        public void Flipped(bool isFlipped)
        {
            if(Face == null)
            {
                return;
            }
            if (isFlipped)
            {
                Face.scale = new Vector3(-1, 1, 1);
                StatusData.IsFlipped = true;
                //lookLeft
            }
            else
            {
                Face.scale = new Vector3(1, 1, 1);
                StatusData.IsFlipped = false;
            }
        }

        /// <summary>
        /// Shifts add up over repeated calls; ResetSignPosition is the only way back to the Init
        /// position.
        /// </summary>
        public void ShiftSignPosition(Vector3 shift)
        {
            _npcCompsData.SignAncor.transform.localPosition += shift;
        }

        public void ResetSignPosition()
        {
            _npcCompsData.SignAncor.transform.localPosition = _defaultSignPos;
        }

        #region Ray @ _npcCompsData.CharController

        public void ShiftRayCastCenter(Vector3 shift)
        {
            _rayCastPosShift = shift;
        }

        /// <summary>
        /// Saves the current center before zeroing it, so it must be paired with
        /// ResetControllerToDefaultPos; a second call before the restore would save the zero center
        /// instead. Returns true in every case.
        /// </summary>
        public bool ResetControllerToZeroPos()
        {
            if (_npcCompsData.CharController != null)
            {
                _defaultCharControllPos = _npcCompsData.CharController.center;
                _npcCompsData.CharController.center = new Vector3(0, 0, 0);
                _rayCastPosShift = new Vector3(0, 0, 0);
            }
            return true;
        }

        /// <summary>
        /// Adds the clip position, the controller center when a controller exists, and the current
        /// shift. For example, clip at (100, 50, 0), center (0, 10, 0) and shift (5, 0, 0) give
        /// (105, 60, 0). With no clip it falls back to (1, 1, 1) plus the shift.
        /// </summary>
        public Vector3 GetReyCastPosition()
        {
            if (_npcCompsData.CharController != null)
            {
                if (_npcCompsData.Clip != null)
                    return _npcCompsData.Clip.transform.position + _npcCompsData.CharController.center + _rayCastPosShift;
            }
            else
            {
                if (_npcCompsData.Clip != null)
                    return _npcCompsData.Clip.transform.position + _rayCastPosShift;
            }
            return new Vector3(1, 1, 1) + _rayCastPosShift;
        }

        /// <summary>
        /// Both toggles do nothing when the prefab lacks the object.
        /// </summary>
        public void ActivateWinStar(bool state)
        {
            if (_npcCompsData.WinStar != null)
            {
                _npcCompsData.WinStar.SetActive(state);
            }
        }

        public void SetHighLight(bool state)
        {
            if (_npcCompsData.Highlight != null)
            {
                _npcCompsData.Highlight.SetActive(state);
            }
        }

        /// <summary>
        /// Restores the saved center and clears the clip's z rotation while keeping x and y;
        /// returns true in every case.
        /// </summary>
        public bool ResetControllerToDefaultPos()
        {
            if (_npcCompsData.CharController != null)
            {
                _npcCompsData.CharController.center = _defaultCharControllPos;
                _npcCompsData.Clip.transform.rotation =
                    Quaternion.Euler(_npcCompsData.Clip.transform.eulerAngles.x, _npcCompsData.Clip.transform.eulerAngles.y, 0);
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Plays an animation by its enum name. A clip that is already playing is not restarted,
        /// but Stand is always replayed, and an exhausted Woodman ignores Stand.
        /// </summary>
        public void LaunchAnimation(AnimationTypeE animation)
        {
            if (animation != AnimationTypeE.Stand && _npcCompsData.AnimatorComp.IsPlaying(animation.ToString()))
            {
                return;
            }
            if (StatusData.PlayerType.Equals(NpcStatusData.PlayerTypeE.Woodman) && StatusData.IsExhausted && animation == AnimationTypeE.Stand)
            {
                return;
            }

            // When the alternative library is active and lacks the clip, it switches back to the
            // Default library first, so the clip can still be found there.
            if (this.GetNpcBaseAlternativeAnimation() != null && this.GetNpcBaseAlternativeAnimation().ActiveAlternativeAnimation && _npcCompsData.AnimatorComp.GetClipByName(animation.ToString()) == null)
            {
                this.GetNpcBaseAlternativeAnimation().SwitchAnimationToType(AlternativeAnimation.AnimationTypeE.Default);
            }

            // Nothing plays if the library has no clip of that name. While walking, fps is speed ×
            // 11; for example, speed 1.2 gives 13.2 fps.
            if (_npcCompsData.AnimatorComp != null && _npcCompsData.AnimatorComp.GetClipByName(animation.ToString()) != null)
            {
                _npcCompsData.AnimatorComp.Play(animation.ToString());
                if (_npcCompsData.AnimatorComp.IsPlaying(AnimationTypeE.Walk.ToString()))
                {
                    _npcCompsData.AnimatorComp.ClipFps = _npcCompsData.AiPathScript.Speed * 11;
                }
            }
        }

        /// <summary>
        /// Speed is the preset speed for the type times the modifier, which defaults to 1.2. Walk
        /// and Run then add 0.05 × a value BiasedRandom picks from −3..3 with the given weights, an
        /// offset within ±0.15. For example, base 1, modifier 1.2 and a pick of −2 give 1.1.
        /// </summary>
        public void SetCurrSpeed(NpcParamsData.SpeedE speedType, float modifier = 1.2f)
        {
            var currSpeed = ParamsData.GetSpeedByTid(speedType) * modifier;
            //randomize
            if (speedType == NpcParamsData.SpeedE.Run || speedType == NpcParamsData.SpeedE.Walk)
            {
                currSpeed += 0.05f*MathHelper.BiasedRandom(new[] {-3, -2, -1, 0, 1, 2, 3}, new[] {20, 30, 45, 50, 45, 30, 20});
            }
            _npcCompsData.AiPathScript.Speed = currSpeed;
            _npcCompsData.AiPathScript.CurrSpeedType = speedType;
        }

        /// <summary>
        /// Does nothing unless the status check allows killing. It then stops the AI, plays the hit
        /// sound, reports achievements, picks the death animation, updates counters and player
        /// control, resets status flags, handles cop-specific results, and finally hides the ray,
        /// the highlight, the water overlay and the dialog.
        /// </summary>
        public void Kill()
        {
            if (!NpcStatusDataController.CompareToStatus(this, NpcStatusDataController.StatusE.CanBeKilled))
            {
                return;
            }
            AddLog("NpcBase::Kill");

            BaseAiComp.StopAllChains(false);
            BehaviourController.StopBehavior(BaseAiComp.BehaviourTree);

            AudioController.Instance.PlayAudio(AudioController.Instance.S_NPCHIT, AudioController.ChannelTypeE.Effects,
                false, false);

            AchievementController.Instance.ProcessAchievement(SteamStatsAndAchievements.EClientGameState.KillWithoutAlarm);

            // A drunk sleeper skips releasing its current target.
            if (!StatusData.IsDrunkSleep)
            {
                TargetController.ReleaseTarget(this, GetCurrentTarget());
            }

            NpcController.RemoveFromSpecList(this);
            if (StatusData.IsStuned)
            {
                AchievementController.Instance.ProcessAchievement(SteamStatsAndAchievements.EClientGameState.KillStuned);

            }
            if (StatusData.IsCallingCops)
            {
                AchievementController.Instance.ProcessAchievement(SteamStatsAndAchievements.EClientGameState.KillCallingCop);

            }

            if (_npcCompsData.Clip.name.Contains("Thief"))
            {
                AchievementController.Instance.ProcessAchievement(SteamStatsAndAchievements.EClientGameState.KillVegasThieves);

            }

            if(BaseAiComp.IsMerchant())
            {
                BaseAiComp.RemoveInvisibleItemSpawner();
            }

            // When a cop-caller dies, every body it had spotted is unmarked as reported.
            if (StatusData.IsCallingCops)
            {
                StatusData.SpotedBodyList.ForEach(e => e.StatusData.IsReportedToCops = false);
            }

            // A stunned or sleeping npc is already down, so it goes straight to Dead. Clearing
            // AnimationCompleted drops any pending handler, such as the GetUp handler set by
            // WakeNpc.
            if (StatusData.IsStuned || StatusData.IsDrunkSleep)
            {
                LaunchAnimation(AnimationTypeE.Dead);

                if (!StatusData.IsStatic && !GetNpcBaseAlternativeAnimation().ActiveAlternativeAnimation)
                {
                    CreateBloodTrace();
                }

                _npcCompsData.AnimatorComp.AnimationCompleted = null;
            }
            else if (_npcCompsData.AnimatorComp.GetClipByName(AnimationTypeE.Dying.ToString()) != null)
            {
                // With a Dying clip, Dead and the blood trace wait for that clip to finish, and
                // the handler clears itself so it fires once.
                LaunchAnimation(AnimationTypeE.Dying);
                _npcCompsData.AnimatorComp.AnimationCompleted = ((sprite, clip) =>
                {
                    LaunchAnimation(AnimationTypeE.Dead);
                    if (!StatusData.IsStatic && !GetNpcBaseAlternativeAnimation().ActiveAlternativeAnimation)
                    {
                        CreateBloodTrace();
                    }

                    _npcCompsData.AnimatorComp.AnimationCompleted = null;
                });
            }
            else
            {
                // Without a Dying clip the npc shows Dead at once and leaves no blood trace.
                LaunchAnimation(AnimationTypeE.Dead);
            }

            // The npc counter is lowered once and the flag cleared, so a later Destruct does not
            // lower it again.
            if (ParamsData.GetAffectedOnCounter())
            {
                NpcController.ChangeNpcCounter(-1);
                ParamsData.SetAffectedOnCounter(false);
            }

            // For the player, the Dead message waits 60 FrameCreator ticks, while control, touch
            // and kill targeting are cut at once.
            if (StatusData.IsPlayer)
            {
                FrameCreator.AddDelayedTask(60, "Dead", () =>
                {
                    GameController.Instance.ShowMessage(GameController.ShowMessageE.Dead); 
                });
                GameController.Instance.PlayerCanControll = false;
                TouchController.TouchEnabled = false;
                KillerTargetController.ResetPoint();

                GameController.Instance.ActivateRedFlash();
                AchievementController.Instance.ProcessAchievement(SteamStatsAndAchievements.EClientGameState.Die);
            }

            // Disabling the path and seeker scripts stops the body from moving; clearing the flags
            // keeps dead npcs out of stun, cop-call, arrest and alert logic.
            StatusEffectsList.Clear();
            ShiftRayCastCenter(Vector3.zero);
            StatusData.CanSearchBodies = false;
            StatusData.IsDead = true;
            _npcCompsData.AiPathScript.enabled = false;
            _npcCompsData.SeekerScript.enabled = false;
            StatusData.IsStunable = false;
            StatusData.IsStuned = false;
            StatusData.IsCallingCops = false;
            StatusData.IsHandcuffs = false;
            StatusData.IsAlerted = false;
            StatusData.IsMassacreMode = false;

            // Killing a cop gives 200 escape score, fires the "kill_cop" trigger and drops any
            // carried body; if that body was the player, the Dead message is shown.
            if (StatusData.IsCop)
            {
                GameController.Instance.AddScoreEscape(200, _escapeString);
                Controllers.Game.TriggerController.TriggerController.Instance.ProcessTriggerListener("kill_cop", string.Empty, 1);
                AchievementController.Instance.ProcessAchievement(SteamStatsAndAchievements.EClientGameState.EscapeFromCop);
                if(StatusData.CarriedBody != null)
                {
                    if(StatusData.CarriedBody.StatusData.IsPlayer)
                    {
                        GameController.Instance.ShowMessage(GameController.ShowMessageE.Dead);
                    }
                    BaseAiComp.DropCarriedBody();

                }

                // The arrested npc is freed only when nobody is calling cops and no cop remains in
                // the special list. This cop was already removed from that list earlier in Kill,
                // so it does not count itself.
                if (GameController.Instance.PoliceArrestNpc != null)
                {
                    if (!NpcController.IsSomeoneCallingCops())
                    {
                        if(NpcController.GetSpecList(NpcAiController.NpcAiTypeE.Cop).Count <= 0)
                        {
                            GameController.Instance.PoliceArrestNpc.StatusData.IsHandcuffs = false;
                            GameController.Instance.PoliceArrestNpc = null;
                        }
                    }
                }
                
                // The player gets control and touch back only when alive, not stunned and
                // currently without control.
                if (!NpcController.GetPlayer().StatusData.IsDead && !NpcController.GetPlayer().StatusData.IsStuned && !GameController.Instance.PlayerCanControll)
                {
                    KillerTargetController.ResetPoint();
                    GameController.Instance.PlayerCanControll = true;
                    TouchController.TouchEnabled = true;
                }
            }

            NpcController.RemoveNpcFromSearchBodies(this);

            if(StatusData.IsDisintigratable)
            {
                // Int Random.Range excludes its upper bound, so disintegration starts 200 to 349
                // ticks after death.
                FrameCreator.AddDelayedTask(UnityEngine.Random.Range(200, 350), "Disintegrate", Disintegrate);
            }

            if (_npcCompsData.RayToDeadBody != null)
            {
                _npcCompsData.RayToDeadBody.gameObject.SetActive(false);
            }

            SetHighLight(false);

            _npcCompsData.SwimmingPoolWater.gameObject.SetActive(false);
            _dialogController.Destruct();
        }

        /// <summary>
        /// Runs as a timed sequence: the blood smash emitter moves to y −30 and plays, then after
        /// 10 ticks the Face renderer is hidden, and after 30 more the npc is destroyed. Face is
        /// checked because Destruct sets it to null.
        /// </summary>
        private void Disintegrate()
        {
            var task = new TaskExecutor();
            //start
            task.AddInstantTask(new TaskAction(() =>
            {
                _npcCompsData.BloodSmashEm.gameObject.SetY(-30);
                _npcCompsData.BloodSmashEm.Play();
            }));
            task.Pause(10);
            task.AddInstantTask(new TaskAction(() =>
            {
                if(Face != null)
                {
                    Face.GetComponent<Renderer>().enabled = false;
                }
            }));
            task.Pause(30);
            task.AddInstantTask(new TaskAction(() =>
            {
                NpcController.DestructNpc(this);
            }));
        }

        public void StartBloodSpillCounter()
        {
            if (TouchController.TouchMobileMode)
            {
                _npcCompsData.BloodSpillEm.Play();
            }
            else
            {
                _npcCompsData.BloodSpillEm.Play();
            }
        }

        public void StartBloodSmashEmmiter()
        {
            _npcCompsData.BloodSmashEm.Play();
        }

        /// <summary>
        /// Does nothing when the prefab has no smoke emitter.
        /// </summary>
        public void StartSawSmokeEmmiter(bool state)
        {
            if(_npcCompsData.SawSmokeEm == null)
            {
                return;
            }

            if(state)
            {
                _npcCompsData.SawSmokeEm.Play();
            }
            else
            {
                _npcCompsData.SawSmokeEm.Stop();
            }
        }

        /// <summary>
        /// Realigns the flares to the current facing on every call, then plays them only when
        /// stopped and stops them only when playing, so repeated calls do not restart the effect.
        /// </summary>
        public void StartSawFlaresEmmiter(bool state)
        {
            if(_npcCompsData.SawFlaresEm == null)
            {
                return;
            }

            FlipChainSawEmmiters(StatusData.IsFlipped);

            if(state)
            {
                if(_npcCompsData.SawFlaresEm.isStopped)
                {
                    _npcCompsData.SawFlaresEm.Play();
                }
            }
            else
            {
                if(_npcCompsData.SawFlaresEm.isPlaying)
                {
                    _npcCompsData.SawFlaresEm.Stop();
                }
            }
        }

        /// <summary>
        /// A flipped npc gets the flares at x 18 with y rotation 90; an unflipped one gets x −20
        /// with y rotation 270.
        /// </summary>
        private void FlipChainSawEmmiters(bool flipped)
        {
            if(flipped)
            {
                _npcCompsData.SawFlaresEm.gameObject.SetX(18);
                _npcCompsData.SawFlaresEm.gameObject.transform.eulerAngles = new Vector3(320f, 90f, 270f);
            }
            else
            {
                _npcCompsData.SawFlaresEm.gameObject.SetX(-20);
                _npcCompsData.SawFlaresEm.gameObject.transform.eulerAngles = new Vector3(320f, 270f, 270f);
            }
        }

        public void StopBloodSpillCounter()
        {
            _npcCompsData.BloodSpillEm.Stop();
        }

        /// <summary>
        /// The spot's local x is the clip's right.x times a random value between −10 and −15. With
        /// right.x = 1 and −12, x is −12; when the clip is turned so right.x = −1, it becomes +12,
        /// keeping the spot on the same side relative to the clip.
        /// </summary>
        public void CreateBloodTrace()
        {
            if (_npcCompsData.BloodSpotEm != null)
            {
                _npcCompsData.BloodSpotEm.transform.localPosition = new Vector3(_npcCompsData.Clip.transform.right.x*UnityEngine.Random.Range(-10f, -15f),
                    _npcCompsData.BloodSpotEm.transform.localPosition.y, _npcCompsData.BloodSpotEm.transform.localPosition.z);
                _npcCompsData.BloodSpotEm.Play();
            }
        }

        public void SetNpcFixedAngle(int angle, bool fixangle)
        {
            SetFixedAngle(angle, fixangle);
        }

        /// <summary>
        /// Ignored until Init has finished.
        /// </summary>
        public void SetPostion(Vector3 position)
        {
            if (!_isInit)
                return;
            _npcCompsData.Clip.transform.position = position;
        }

        public void SetName(string name)
        {
            if (!_isInit)
                return;
            _npcCompsData.Clip.name = name;
        }

        public TargetMono GetCurrentTarget()
        {
            return _currentTarget;
        }

        /// <summary>
        /// Does nothing when there is no current target.
        /// </summary>
        public void OccupyCurrentTarget()
        {
            if(_currentTarget != null)
            {
                _currentTarget.Occupied = true;
            }
        }

        public TargetMono GetPrevTarget()
        {
            return _prevTarget;
        }

        public void SetPrevTarget(TargetMono target)
        {
            _prevTarget = target;
        }

        /// <summary>
        /// Does nothing without a dynamic target. Otherwise it drops the old path data, sets the
        /// target and chase flag, starts a path search and stores the callback for path completion.
        /// </summary>
        public void GoToDynamicTarget(Action onPathcomplete, bool chaseTarget)
        {
            if (_dynamicTarget != null)
            {
                AddLog("GoToDynamicTarget");
                _npcCompsData.AiPathScript.ReleasePathData();
                _npcCompsData.AiPathScript.SetTarget(_dynamicTarget.transform, chaseTarget);
                _npcCompsData.AiPathScript.SearchPath(_dynamicTarget.transform);
                _npcCompsData.AiPathScript.OnPathCompleteAction = onPathcomplete;
            }
        }

        /// <summary>
        /// Returns true when both targets are the same object or both are null.
        /// </summary>
        public bool NewTargetEgualPrevious()
        {
            if (_prevTarget == null && _currentTarget != null)
                return false;
            return _currentTarget == _prevTarget;
        }

        /// <summary>
        /// A null argument is ignored, so this cannot clear an existing dynamic target.
        /// </summary>
        public void SetDynamicTarget(GameObject obj)
        {
            if (obj != null)
            {
                AddLog("SetPathTarget: " + obj.gameObject.transform.GetInstanceID());
                _dynamicTarget = obj;
            }
        }

        public GameObject GetDynamicTarget()
        {
            return _dynamicTarget;
        }

        /// <summary>
        /// The old current target always moves to _prevTarget before the new one is stored, and a
        /// null target clears the current one.
        /// </summary>
        public void SetPathTarget(TargetMono target)
        {
            if (target != null)
            {
                AddLog("SetPathTarget: " + target.gameObject.transform.GetInstanceID());
            }

            _prevTarget = _currentTarget;
            _currentTarget = target;
        }

        /// <summary>
        /// Loads the dialog prefab, links it and Face with SetParent, then sets z −4.5, y 45 and
        /// unit scale.
        /// </summary>
        private void InitDialogController()
        {
            _dialogController = GOManager.LoadFromResources("Gui/Dialog").GetComponent<DialogController>();
            _dialogController.Init();
            Face.gameObject.SetParent(_dialogController.gameObject);
            _dialogController.gameObject.SetZ(-4.5f);
            _dialogController.gameObject.SetY(45f);
            _dialogController.transform.localScale = Vector3.one;
        }

        public void ShowNpcSpot()
        {
            _npcCompsData.NpcSpot.gameObject.SetActive(true);
        }

        public void HideNpcSpot()
        {
            _npcCompsData.NpcSpot.gameObject.SetActive(false);
        }

        /// <summary>
        /// A null target is ignored. Otherwise the frame counter restarts, so each call shows the
        /// ray for a fresh 31 late updates.
        /// </summary>
        public void ShowVisionRayToTarget(GameObject target)
        {
            if(target == null)
            {
                return;
            }
            _rayVisionCnt = 0;
            _rayVisionTarget = target;
            _showVisionRay = true;
            if(_npcCompsData.RayToDeadBody != null)
            {
                _npcCompsData.RayToDeadBody.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// UpdateFaceAngle calls this only for an npc that is not carried and has a fixed angle.
        /// The ray runs from the sign anchor to a point 25 units above the target, and its width is
        /// the distance between them. For example, anchor (0, 0) and target (30, 15) give p2 (30,
        /// 40) and width 50.
        /// </summary>
        private void UpdateRayVisionTarget()
        {
            if (!_showVisionRay)
            {
                return;
            }
            if (_rayVisionTarget == null)
            {
                return;
            }
            var p2 = new Vector2(_rayVisionTarget.transform.position.x, _rayVisionTarget.transform.position.y + 25);

            var lineWidth = Vector2.Distance(_npcCompsData.SignAncor.transform.position, p2);
            // Like showing and hiding it, sizing and turning RayToDeadBody checks for null.
            if (_npcCompsData.RayToDeadBody != null)
            {
                _npcCompsData.RayToDeadBody.dimensions = new Vector2(lineWidth, 1);
                _npcCompsData.RayToDeadBody.transform.rotation = GOManager.FaceObject(_npcCompsData.SignAncor.transform.position,
                    p2, GOManager.FacingDirection.RIGHT);
            }
            _rayVisionCnt++;
            // The counter passes 30 on the 31st update, which hides the ray and stops further
            // updates.
            if (_rayVisionCnt > 30)
            {
                _showVisionRay = false;
                if (_npcCompsData.RayToDeadBody != null)
                {
                    _npcCompsData.RayToDeadBody.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Marks this npc as the player and shows its spot in a half-transparent gray.
        /// </summary>
        public void SetPlayer()
        {
            StatusData.IsPlayer = true;
            _npcCompsData.NpcSpot.color = new Color32(144, 144, 144, 125);
            ShowNpcSpot();
        }

        /// <summary>
        /// A stunned npc stops calling cops and loses its highlight. For the player, control,
        /// touch-kill state and kill targeting are reset. UpdateSpecEffect then runs so a stunned
        /// npc in water starts drowning.
        /// </summary>
        public void StunNpc()
        {
            StatusData.IsStuned = true;
            StatusData.IsCallingCops = false;
            SetHighLight(false);
            if (StatusData.IsPlayer)
            {
                GameController.Instance.PlayerCanControll = false;
                TouchKiller.Reset();
                KillerTargetController.ResetPoint();
            }
            UpdateSpecEffect();
        }

        /// <summary>
        /// Does nothing for an arrested npc, or for the player after the game is lost. Normal speed
        /// and the stun and alert flags are restored first. The GetUp clip plays only when it
        /// exists and the npc is not carried by the player; its handler clears itself, then wakes
        /// the npc and returns it to Stand. Otherwise the wake-up is immediate.
        /// </summary>
        public void WakeNpc()
        {
            if (StatusData.IsArrested)
                return;
            if (StatusData.IsPlayer && GameController.Instance.IsLoosedGame)
            {
                return;
            }

            _npcCompsData.AiPathScript.Speed = ParamsData.GetNormalSpeed();
            StatusData.IsStuned = false;
            StatusData.IsAlerted = false;


            if (_npcCompsData.AnimatorComp.GetClipByName(AnimationTypeE.GetUp.ToString()) != null &&
                !NpcStatusDataController.CompareToStatus(this, NpcStatusDataController.StatusE.IsCarriedByPlayer))
            {
                LaunchAnimation(AnimationTypeE.GetUp);
                _npcCompsData.AnimatorComp.AnimationCompleted = ((sprite, clip) =>
                {
                    _npcCompsData.AnimatorComp.AnimationCompleted = null;
                    WakeUpAction();
                    LaunchAnimation(AnimationTypeE.Stand);
                });
            }
            else
            {
                WakeUpAction();
            }
        }

        /// <summary>
        /// The player gets control back, while any other npc restarts its default behaviour.
        /// </summary>
        private void WakeUpAction()
        {
            if (StatusData.IsPlayer)
            {
                GameController.Instance.PlayerCanControll = true;
            }
            else
            {
                BaseAiComp.LaunchDefaultBeh();
            }
        }

        public NpcInventory GetInventory()
        {
            return _npcInventory;
        }

        public bool GetUnderSurveillance()
        {
            return StatusData.UnderSurveillance;
        }

        public DialogController GetDialogController()
        {
            return _dialogController;
        }

        /// <summary>
        /// The area is taken at the ray-cast position, so ShiftRayCastCenter also shifts which area
        /// is reported.
        /// </summary>
        public AreaManager.Areas GetArea()
        {
            return AreaManager.GetObjectArea(GetReyCastPosition());
        }

        /// <summary>
        /// Undoes Init's registrations and lowers the npc counter if Kill has not already done so.
        /// It destroys every npc AI and scene object found under Face, handles cop and player
        /// results, drops references, and destroys the clip last.
        /// </summary>
        public void Destruct()
        {
            NpcController.RemoveNpcFromAlive(this);
            NpcController.RemoveNpcFromSearchBodies(this);
            FrameCreator.RemoveLateUpdate(UpdateFaceAngle);
            NpcController.RemoveFromSpecList(this);
            if (ParamsData.GetAffectedOnCounter())
            {
                NpcController.ChangeNpcCounter(-1);
                ParamsData.SetAffectedOnCounter(false);
            }

            if (Face != null)
            {
                var aiComps = Face.GetComponentsInChildren<NpcBaseAi>();
                foreach (var npcBaseAi in aiComps)
                {
                    NpcController.DestructNpc(npcBaseAi.Npc);
                }
                var aiUObjects = Face.GetComponentsInChildren<SceneObjects.UObjectBase>();

                foreach (var uObject in aiUObjects)
                {
                    UObjectsController.DestructUObject(uObject);
                }
            }

            // Losing a cop while the player is under arrest raises the cop chase difficulty, and a
            // Ninja player is also taken off the investigation list and unmarked as reported.
            // Whenever a cop is destroyed, the arrest reference is cleared.
            if (StatusData.IsCop)
            {
                if (GameController.Instance.PoliceArrestNpc != null &&
                    GameController.Instance.PoliceArrestNpc.StatusData.IsPlayer)
                {
                    NpcController.IncreaseCopChaseDifficulty();
                    if (NpcController.GetPlayer().StatusData.PlayerType.Equals(NpcStatusData.PlayerTypeE.Ninja))
                    {
                        GameController.Instance.GetInvestigationBodyList().Remove(NpcController.GetPlayer());
                        NpcController.GetPlayer().StatusData.IsReportedToCops = false;
                    }
                }
                GameController.Instance.NullPoliceArrestNpc();
            }

            // A destroyed player gets the Dead or Busted message that matches its final state.
            if (StatusData.IsPlayer)
            {
                if (StatusData.IsDead)
                {
                    GameController.Instance.ShowMessage(GameController.ShowMessageE.Dead);
                }
                if (StatusData.IsArrested)
                {
                    GameController.Instance.ShowMessage(GameController.ShowMessageE.Busted);
                }
            }
            Face = null;
            StatusData.CarriedBody = null;
            if (BaseAiComp != null)
                BaseAiComp.Destruct();
            BaseAiComp = null;
            if (_npcInventory != null)
                _npcInventory.Clear();

            if(_dialogController != null)
            {
                _dialogController.Destruct();
            }

            // The clip is destroyed before _npcCompsData is told to destruct, after all references
            // that need it are released.
            UnityEngine.Object.Destroy(_npcCompsData.Clip);
            _npcCompsData.Destruct();
        }

        /// <summary>
        /// Clears alert, cop-calling, sleep, stun and love, re-enables dance reactions and zeroes
        /// the ray shift; death and arrest are left as they are.
        /// </summary>
        public void ResetToDefaultStatusParams()
        {
            ShiftRayCastCenter(Vector3.zero);
            StatusData.IsAlerted = false;
            StatusData.IsCallingCops = false;
            StatusData.IsDrunkSleep = false;
            StatusData.IsStuned = false;
            StatusData.InLove = false;
            StatusData.CanReactToDance = true;
            StatusData.CanReactToDance = true;
        }

        /// <summary>
        /// Dead or arrested npcs show no regular points; combo points below have no such check.
        /// </summary>
        public void ShowPoints(int points, string text)
        {
            if(StatusData.IsDead)
            {
                return;
            }

            if (StatusData.IsArrested)
            {
                return;
            }

            playerPointsController.AddPointsToLine(points, text, PlayerPoints.PointsTypeE.regular);
        }

        public void ShowComboPoints(int points, string text)
        {
            playerPointsController.AddPointsToLine(points, text, PlayerPoints.PointsTypeE.combo);
        }

        /// <summary>
        /// The body is hidden through the AI, a vertical road blood trace is spawned and linked
        /// with the clip by SetParent, and the trace sits at z 0.05; the horizontal version below
        /// works the same way.
        /// </summary>
        public void ShowVerticalRoadBloodTraceAndHideBody()
        {
            BaseAiComp.HideBody();
            var temp = UnityEngine.Object.Instantiate(NpcCompsFarm.Instance.BoodtraceVertical);
            _npcCompsData.Clip.SetParent(temp.gameObject);
            temp.gameObject.SetZ(0.05f);
        }

        public void ShowHorizontalRoadBloodTraceAndHideBody()
        {
            BaseAiComp.HideBody();
            var temp = UnityEngine.Object.Instantiate(NpcCompsFarm.Instance.BoodtraceHorizontal);
            _npcCompsData.Clip.SetParent(temp.gameObject);
            temp.gameObject.SetZ(0.05f);
        }

        /// <summary>
        /// After the swap, LaunchAnimation plays only clips that exist in the special library.
        /// </summary>
        public void ChangeAnimation()
        {
            _npcCompsData.AnimatorComp.Library = _npcCompsData.SpecialAnimation;
        }
        /// <summary>
        /// In a water area the pool overlay is shown, and for the player the walk-in-water sound
        /// loops at the clip position. Outside water the sound stops and the overlay hides. An npc
        /// that is not being carried and is asleep, stunned or dead loses the overlay and gets a
        /// single Drown effect, with IsDrowing true only when in water. A carried body is checked
        /// the same way.
        /// </summary>
        public void UpdateSpecEffect()
        {
            var area = AreaManager.GetObjectArea(GetReyCastPosition());
            AddLog("UpdateSpecEffect");
            var isWater = AreaManager.IsWater(area);
            if (isWater)
            {
                _npcCompsData.SwimmingPoolWater.gameObject.SetActive(true);
                if (StatusData.IsPlayer)
                {
                    AudioController.Instance.PlayAudio(AudioController.Instance.S_WALK_WATER, AudioController.ChannelTypeE.Effects, true, false);
                    AudioController.Instance.SetSoundProps(AudioController.Instance.S_WALK_WATER, _npcCompsData.Clip.transform.position, 100f, 50f, _npcCompsData.Clip);
                }
            }
            else
            {
                if (StatusData.IsPlayer)
                {
                    AudioController.Instance.StopAudio(AudioController.Instance.S_WALK_WATER);
                }
                _npcCompsData.SwimmingPoolWater.gameObject.SetActive(false);
            }
            if(StatusData.CarryingNpc == null)
            {
                if (StatusData.IsDrunkSleep || StatusData.IsStuned || StatusData.IsDead)
                {
                    _npcCompsData.SwimmingPoolWater.gameObject.SetActive(false);
                    // The Drown effect is added even outside water; IsDrowing below is what tells
                    // the two cases apart.
                    var effect = new StatusEffectData(this, StatusEffectData.EffectTidE.Drown);
                    StatusEffectController.AddUnique(this, effect);

                    if (isWater)
                    {
                        StatusData.IsDrowing = true;
                    }
                    else
                    {
                        StatusData.IsDrowing = false;
                    }
                }
            }
            if(StatusData.CarriedBody != null)
            {
                // If the carried body's CarryingNpc is set, its own drowning branch is skipped.
                StatusData.CarriedBody.UpdateSpecEffect();
            }
        }

        public AlternativeAnimation GetNpcBaseAlternativeAnimation()
        {
            return this.npcBaseAlternativeAnimation;
        }

        /// <summary>
        /// A null or empty prefix matches any name, so an empty entry in a model list would match
        /// every npc.
        /// </summary>
        public bool ClipNameStartsWith(string namePart)
        {
            if (namePart == null || namePart.Length == 0)
            {
                return true;
            }

            return _npcCompsData.Clip.name.StartsWith(namePart);
        }

        /// <summary>
        /// FemaleList is checked before Creature and the first matching prefix wins; a name
        /// matching neither list gives Male.
        /// </summary>
        private void DefineGender()
        {            
            foreach(var femaleModel in StatusData.FemaleList)
            {
                if(ClipNameStartsWith(femaleModel))
                {
                    StatusData.Gender = NpcStatusData.GenderE.Female;
                    AddLog(StatusData.Gender.ToString());
                    return;
                }
            }

            foreach(var creatureModel in StatusData.Creature)
            {
                if(ClipNameStartsWith(creatureModel))
                {
                    StatusData.Gender = NpcStatusData.GenderE.Creature;
                    AddLog(StatusData.Gender.ToString());
                    return;
                }
            }
            StatusData.Gender = NpcStatusData.GenderE.Male;
            AddLog(StatusData.Gender.ToString());
        }
        
        /// <summary>
        /// Draws one random value in [0, 1]. Below 0.2 it returns the one-element array holding an
        /// empty string. Otherwise a male or female npc gets the first sound set above 0.6 and the
        /// second from 0.2 to 0.6; for example, 0.45 for a male gives S_MAN_SCREAM_15. Creatures
        /// always keep the empty array.
        /// </summary>
        public string[] GetWitnessScream()
        {
            var retVal = new string[1] { string.Empty };
            var random = UnityEngine.Random.Range(0f, 1f);
            if (random < 0.2)
            {
                return retVal;
            }
            switch (StatusData.Gender)
            {
                case NpcStatusData.GenderE.Male:
                    retVal = random > .6 ? AudioController.Instance.S_MAN_SCREAM_11 : AudioController.Instance.S_MAN_SCREAM_15;
                    break;
                case NpcStatusData.GenderE.Female:
                    retVal = random > .6 ? AudioController.Instance.S_WOMAN_SCREAM_1 : AudioController.Instance.S_WOMAN_SCREAM_3;
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Male and female get their own sound set; any other gender keeps the one-element empty
        /// array, and the burning and falling versions below follow the same rule.
        /// </summary>
        public string[] GetVictimScream()
        {
            var retVal = new string[1] { string.Empty };
            switch (StatusData.Gender)
            {
                case NpcStatusData.GenderE.Male:
                    retVal = AudioController.Instance.S_MAN_SCREAM_2;
                    break;
                case NpcStatusData.GenderE.Female:
                    retVal = AudioController.Instance.S_WOMAN_SCREAM_5;
                    break;
            }
            return retVal;
        }
        public string[] GetBurningVictimScream()
        {
            var retVal = new string[1] { string.Empty };
            switch (StatusData.Gender)
            {
                case NpcStatusData.GenderE.Male:
                    retVal = AudioController.Instance.S_BURNING_MAN;
                    break;
                case NpcStatusData.GenderE.Female:
                    retVal = AudioController.Instance.S_BURNING_WOMAN;
                    break;
            }
            return retVal;
        }

        public string[] GetFallingVictimScream()
        {
            var retVal = new string[1] { string.Empty };
            switch (StatusData.Gender)
            {
                case NpcStatusData.GenderE.Male:
                    retVal = AudioController.Instance.S_MAN_FALL;
                    break;
                case NpcStatusData.GenderE.Female:
                    retVal = AudioController.Instance.S_WOMAN_FALL;
                    break;
            }
            return retVal;
        }
        /// <summary>
        /// LaunchAnimation looks up and plays clips by each member's ToString name, so member names
        /// must match clip names in the animator library; renaming one breaks its lookup.
        /// </summary>
        public enum AnimationTypeE
        {
            Stand,
            Dead,
            Dying,
            Dance,
            Walk,
            PickSomebody,
            PickedLoop,
            Attack,
            PointFinger,
            CoverWithBag,
            Arrest,
            PickingBody,
            BatonAttack,
            Talk,
            Squeeze,
            Show,
            Hide,
            LowerBody,
            SpecialWalk,
            Fight,
            LowKick,
            BendDown,
            BendUp,
            Kiss1,
            Kiss2,
            Kiss3,
            GetUp,
            Special,
            Attack2,
            Attack3,
            ExhaustedGetUp,
            ExhaustedGetDown,
            Walk2,
            StartEngine,
            Stand2,
            Run,
        }
    }
}
