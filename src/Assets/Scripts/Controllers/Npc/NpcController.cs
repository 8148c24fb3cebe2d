/*
 * Holds static lists of registered characters, of those still searching for bodies, and of special
 * characters, plus per-character walk target points, the player, a counter of characters left and
 * the cop chase timer. The MonoBehaviour singleton exists to get Update each frame: it refreshes
 * each initialised character, steps body search for those in the search list, counts the chase
 * down and checks for a win. Characters are registered through AddNpcToAlive and counted through
 * ChangeNpcCounter, and CheckWin wins once the counter reaches zero while the player is free.
 * Because all state is static, DestroyAllNpc must run between levels to clear it.
 */
namespace Assets.Scripts.Controllers.Npc
{
    using System.Collections.Generic;
    using System.Linq;
    using Assets.Scripts.Char;
    using Assets.Scripts.Controllers.Game;
    using Assets.Scripts.Controllers.Game.Combo;
    using Assets.Scripts.Controllers.Touch;
    using Assets.Scripts.Core.Localization;
    using Assets.Scripts.Core.RayCaster;
    using Assets.Scripts.Npc;
    using UnityEngine;

    /// <summary>
    /// Registry of the characters on the level and the player. Its component, made on first use,
    /// updates every registered character each frame, runs the cop chase timer and wins the level
    /// once no counted character is left.
    /// </summary>
    public class NpcController : MonoBehaviour
    {
        /// <summary>
        /// Component behind Instance; the lists below are static and do not belong to it.
        /// </summary>
        private static NpcController _instance;

        /// <summary>
        /// Every character AddNpcToAlive registered, the player included.
        /// </summary>
        private static readonly List<NpcBase> _npcList = new List<NpcBase>();
        /// <summary>
        /// Characters still stepping body search; Update steps one only while it is also in
        /// _npcList.
        /// </summary>
        private static readonly List<NpcBase> _searchBodiesList = new List<NpcBase>();
        /// <summary>
        /// Holds special characters only, as AddToSpecList enforces.
        /// </summary>
        private static readonly List<NpcBase> _specList = new List<NpcBase>();
        /// <summary>
        /// One reusable point object per character walking to a position, destroyed when the
        /// character is removed.
        /// </summary>
        private static readonly Dictionary<NpcBase, GameObject> _pointTargets = new Dictionary<NpcBase, GameObject>();
        private static NpcBase _player;
        /// <summary>
        /// Characters left to deal with; the win comes when it is 0 or below after having been
        /// raised.
        /// </summary>
        private static int _npcCounter;
        /// <summary>
        /// Stays false until a positive counter change, so a level with nothing counted yet is not
        /// won at once.
        /// </summary>
        private static bool _counterActive;
        /// <summary>
        /// Seconds left in the current chase; 0 or less means no chase.
        /// </summary>
        private static float _copChaseTime;

        /// <summary>
        /// English source strings, translated by Lang.Transl when used.
        /// </summary>
        private static readonly string[] _npcStartMessages = { "Officer, there is a body here!", "Police! Help!", "Somebody was killed!" };

        public static NpcController Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Creating the object adds the component, so Update runs from then on.
                    _instance = new GameObject("NpcController").AddComponent<NpcController>();
                }
                return _instance;
            }
        }

        private void Update()
        {
            // Iterates a copy so characters may register or unregister during their updates.
            foreach (var npc in _npcList.ToList())
            {
                // Characters still initialising or without AI are skipped but stay registered.
                if (!npc.IsInit() || npc.BaseAiComp == null)
                {
                    continue;
                }
                npc.UpdateClipObject();
                if (_searchBodiesList.Contains(npc))
                {
                    npc.SearchBodyIterated();
                }
            }

            // The win check runs last, after this frame's updates may have changed the counter or
            // the player's state.
            UpdateCopChaseTimer();
            CheckWin();
        }

        private static void CheckWin()
        {
            var gc = GameController.Instance;
            // No win while the counter was never raised or still holds characters, the game is
            // already decided, or the player is missing, dead or arrested.
            if (!_counterActive || _npcCounter > 0 || gc.IsWinGame || gc.IsLoosedGame || _player == null ||
                _player.StatusData.IsDead || _player.StatusData.IsArrested)
            {
                return;
            }
            // Cleared first so WinGame is called once; a later positive ChangeNpcCounter would arm
            // the check again.
            _counterActive = false;
            gc.WinGame();
        }

        private static void UpdateCopChaseTimer()
        {
            // Idle when no chase runs; the timer is only refilled by ChangeCopCurrTarget.
            if (_copChaseTime <= 0)
            {
                return;
            }
            _copChaseTime -= Time.deltaTime;
            var target = GameController.Instance.PoliceArrestNpc;
            // Nothing ends while time is left, nobody is chased or the target is already arrested;
            // with a 60 second timer the chase ends about 60 seconds of frames after it started.
            if (_copChaseTime > 0 || target == null || target.StatusData.IsArrested)
            {
                return;
            }
            // The cops give up the chase and go back to their own behaviour.
            GameController.Instance.NullPoliceArrestNpc();
            foreach (var cop in GetSpecList(NpcAiController.NpcAiTypeE.Cop))
            {
                // Dead cops and cops without AI are left as they are.
                if (cop.BaseAiComp != null && !cop.StatusData.IsDead)
                {
                    cop.BaseAiComp.LaunchDefaultBeh();
                }
            }
        }

        #region Registry

        public static void AddNpcToAlive(NpcBase npc)
        {
            // Makes the updating component exist.
            if (Instance != null && !_npcList.Contains(npc))
            {
                // A new character also starts in the body search list; a duplicate call adds
                // nothing.
                _npcList.Add(npc);
                _searchBodiesList.Add(npc);
            }
        }

        public static void RemoveNpcFromAlive(NpcBase npc)
        {
            // The special and search lists are left unchanged; only the registry entry and the
            // character's point object go.
            _npcList.Remove(npc);
            GameObject point;
            if (_pointTargets.TryGetValue(npc, out point))
            {
                Destroy(point);
                _pointTargets.Remove(npc);
            }
        }

        public static void RemoveNpcFromSearchBodies(NpcBase npc)
        {
            _searchBodiesList.Remove(npc);
        }

        /// <summary>
        /// Only special characters (cops, doctors, agents...) are kept in the list.
        /// </summary>
        public static void AddToSpecList(NpcBase npc)
        {
            if (npc.StatusData.IsSpecial && !_specList.Contains(npc))
            {
                _specList.Add(npc);
            }
        }

        public static void RemoveFromSpecList(NpcBase npc)
        {
            _specList.Remove(npc);
        }

        public static List<NpcBase> GetSpecList()
        {
            // Returns a copy, so callers may change the list while iterating the result.
            return _specList.ToList();
        }

        public static List<NpcBase> GetSpecList(NpcAiController.NpcAiTypeE type)
        {
            // Filtered by the AI type in each character's status data.
            return _specList.Where(e => e.StatusData.NpcAiType == type).ToList();
        }

        public static List<NpcBase> GetNpcList()
        {
            return _npcList.ToList();
        }

        public static void SetPlayer(NpcBase npc)
        {
            _player = npc;
        }

        public static NpcBase GetPlayer()
        {
            return _player;
        }

        public static CharLogic GetPlayerLogic()
        {
            // Null when there is no player or its AI is not a CharLogic.
            return _player == null ? null : _player.BaseAiComp as CharLogic;
        }

        public static int GetPlayerId()
        {
            // 0 without a player; this is the id GetNpcFromObject compares against object instance
            // ids.
            return _player == null ? 0 : _player.GetinstId();
        }

        public static NpcBase GetBodytoPick()
        {
            var logic = GetPlayerLogic();
            return logic == null ? null : logic.GetBodyToPickUp();
        }

        public static NpcBase GetCop()
        {
            // First living cop in registration order, or null.
            return GetSpecList(NpcAiController.NpcAiTypeE.Cop).FirstOrDefault(e => !e.StatusData.IsDead);
        }

        /// <summary>
        /// The character whose clip is the object or one of its parents, or null.
        /// </summary>
        public static NpcBase GetNpcFromObject(GameObject obj)
        {
            // Walks up from obj through its parents, so a collider deep in a character's hierarchy
            // still finds the character whose id matches an ancestor.
            for (var t = obj == null ? null : obj.transform; t != null; t = t.parent)
            {
                var id = t.gameObject.GetInstanceID();
                // A linear search on every hierarchy level, so the cost grows with registry size
                // times depth.
                var npc = _npcList.FirstOrDefault(e => e.GetinstId() == id);
                if (npc != null)
                {
                    return npc;
                }
            }
            return null;
        }

        public static List<NpcBase> GetNpcListByNamePart(string namePart)
        {
            // Substring match on the cached name, case-sensitive.
            return _npcList.Where(e => e.NameCache.Contains(namePart)).ToList();
        }

        public static List<NpcBase> GetNearbyNpcList(NpcBase src, float radius, NpcStatusDataController.StatusE status)
        {
            var pos = src.GetReyCastPosition();
            // Distance uses x and y only with a strict bound, and src itself is excluded.
            return _npcList.Where(e => e != src && NpcStatusDataController.CompareToStatus(e, status) &&
                                       Vector2.Distance(pos, e.GetReyCastPosition()) < radius).ToList();
        }

        /// <summary>
        /// With usePhysics the candidates are the colliders on layerMask within the radius; with
        /// checkRaycast only characters in clear sight of src are kept.
        /// </summary>
        public static List<NpcBase> GetNearbyNpcList(NpcBase src, float radius, NpcStatusDataController.StatusE status,
            bool usePhysics, bool checkRaycast, int layerMask)
        {
            var pos = src.GetReyCastPosition();
            var list = usePhysics
                ? Physics.OverlapSphere(pos, radius, layerMask).Select(c => GetNpcFromObject(c.gameObject)).Where(e => e != null).Distinct()
                : _npcList.Where(e => Vector2.Distance(pos, e.GetReyCastPosition()) < radius);
            return list.Where(e => e != src && NpcStatusDataController.CompareToStatus(e, status) &&
                                   (!checkRaycast || RaycastHelper.RaycastPingOneObject(pos, e.GetReyCastPosition(),
                                        e.GetNpcCompsData().Clip.transform, 6656))).ToList();
        }

        /// <summary>
        /// Characters that see the player: they are awake and the player is within their sight
        /// radius.
        /// </summary>
        public static List<NpcBase> GetSuspListNearPlayer()
        {
            if (_player == null)
            {
                return new List<NpcBase>();
            }
            var pos = _player.GetReyCastPosition();
            // Each character's own spot radius sets how far it sees; distance uses x and y only.
            return _npcList.Where(e => NpcStatusDataController.CompareToStatus(e, NpcStatusDataController.StatusE.CanShowSuspicion) &&
                                       NpcStatusDataController.CompareToStatus(e, NpcStatusDataController.StatusE.CanSeeOtherNpc) &&
                                       Vector2.Distance(pos, e.GetReyCastPosition()) < e.ParamsData.GetSpotKillerRadius()).ToList();
        }

        public static bool IsSomeoneCallingCops()
        {
            // Dead callers do not count.
            return _npcList.Any(e => e.StatusData.IsCallingCops && !e.StatusData.IsDead);
        }

        public static string GetNpcStartMessage()
        {
            // Picks one of the three lines with equal chance.
            return Lang.Transl(_npcStartMessages[Random.Range(0, _npcStartMessages.Length)]);
        }

        #endregion

        #region Counter

        /// <summary>
        /// Counts the characters the player still has to get rid of; spawners add them, kills,
        /// arrests and removals take them off.
        /// </summary>
        public static void ChangeNpcCounter(int value)
        {
            // value may be negative: +5 from spawning and five -1 calls bring it to 0, and
            // CheckWin wins on the next frame.
            _npcCounter += value;
            // Only additions arm the win check.
            if (value > 0)
            {
                _counterActive = true;
            }
        }

        public static int GetNpcCount()
        {
            return _npcCounter;
        }

        public static int GetLiveKillableNpcCount()
        {
            // Counts registered characters that affect the counter and can still be killed,
            // separately from _npcCounter.
            return _npcList.Count(e => e.ParamsData.GetAffectedOnCounter() &&
                                       NpcStatusDataController.CompareToStatus(e, NpcStatusDataController.StatusE.CanBeKilled));
        }

        #endregion

        #region Actions

        /// <summary>
        /// Suspicion stays within 0..100 (the percent of the sign's bar).
        /// </summary>
        public static void ChangeSuspicionVal(NpcBase npc, int value)
        {
            if (npc == null || !npc.StatusData.CanModifySusp || npc.StatusData.IsPlayer)
            {
                return;
            }
            // 90 plus 25 stores 100; 10 minus 30 stores 0.
            npc.StatusData.SuspVal = Mathf.Clamp(npc.StatusData.SuspVal + value, 0, 100);
        }

        public static void KillNpc(NpcBase npc)
        {
            // A character not in the CanBeKilled status is left alone and nothing is counted.
            if (!NpcStatusDataController.CompareToStatus(npc, NpcStatusDataController.StatusE.CanBeKilled))
            {
                return;
            }
            npc.Kill();
            // The player's own death is no kill.
            if (npc.StatusData.IsPlayer)
            {
                return;
            }
            // Counts the kill and feeds a single-kill combo.
            GameController.Instance.AddKilled();
            GameController.Instance.GetComboController().UpdateCombo(ComboBase.ComboTypeE.SingleKill);
        }

        public static void DestructNpc(NpcBase npc)
        {
            // Only registered characters are destructed.
            if (npc != null && _npcList.Contains(npc))
            {
                npc.Destruct();
            }
        }

        public static void DestroyAllNpc()
        {
            // Iterates a copy in case Destruct changes the registry.
            foreach (var npc in _npcList.ToList())
            {
                DestructNpc(npc);
            }
            // Resets all static state for the next level; the component itself is kept.
            _npcList.Clear();
            _searchBodiesList.Clear();
            _specList.Clear();
            _pointTargets.Clear();
            _player = null;
            _npcCounter = 0;
            _counterActive = false;
            _copChaseTime = 0;
        }

        public static void CleanTimers()
        {
            // Ends any chase without sending the cops back to their default behaviour.
            _copChaseTime = 0;
        }

        public static void CanPlayerControll(bool state)
        {
            // Sets game control and touch input together so they agree.
            GameController.Instance.PlayerCanControll = state;
            TouchController.TouchEnabled = state;
        }

        public static void SetCollidersActive(NpcBase npc, bool state)
        {
            // Without a clip there are no colliders to switch.
            if (npc == null || npc.GetNpcCompsData().Clip == null)
            {
                return;
            }
            // Includes inactive children, so colliders under disabled objects are switched too.
            foreach (var col in npc.GetNpcCompsData().Clip.GetComponentsInChildren<Collider>(true))
            {
                col.enabled = state;
            }
        }

        /// <summary>
        /// The character walks to the object; a TargetMono on it becomes its current target.
        /// </summary>
        public static void SetNpcTarget(NpcBase npc, GameObject target)
        {
            // An object without TargetMono is still walked to, as a plain dynamic target.
            var targetMono = target.GetComponent<TargetMono>();
            if (targetMono != null)
            {
                npc.SetPathTarget(targetMono);
            }
            npc.SetDynamicTarget(target);
            WalkToDynamicTarget(npc, null);
        }

        /// <summary>
        /// The character walks to a point, marked by its own point object.
        /// </summary>
        public static void SetNpcTarget(NpcBase npc, Vector2 target)
        {
            GameObject point;
            // Reuses the character's point object; a destroyed one is replaced.
            if (!_pointTargets.TryGetValue(npc, out point) || point == null)
            {
                point = new GameObject("NpcTargetPoint");
                _pointTargets[npc] = point;
            }
            // The point sits at z 0.
            point.transform.position = new Vector3(target.x, target.y, 0);
            // The point has no TargetMono, so only the dynamic target is set.
            SetNpcTarget(npc, point);
        }

        /// <summary>
        /// The character walks to a free target, occupies it and runs the target's tree there.
        /// </summary>
        public static void SetNpcRandomTarget(NpcBase npc)
        {
            var target = TargetController.GetRandomFreeTarget();
            // With no free target the character is left as it is.
            if (target == null)
            {
                return;
            }
            npc.SetPathTarget(target);
            npc.SetDynamicTarget(target.gameObject);
            WalkToDynamicTarget(npc, () =>
            {
                // The target is occupied on arrival, not when it is chosen.
                npc.OccupyCurrentTarget();
                if (npc.BaseAiComp != null)
                {
                    npc.BaseAiComp.LaunchCurrTargetBeh();
                }
            });
        }

        private static void WalkToDynamicTarget(NpcBase npc, System.Action onArrive)
        {
            // Walk speed and animation are set before moving; arrival switches back to standing
            // and then runs onArrive.
            npc.SetCurrSpeed(NpcParamsData.SpeedE.Walk);
            npc.LaunchAnimation(NpcBase.AnimationTypeE.Walk);
            npc.GoToDynamicTarget(() =>
            {
                npc.LaunchAnimation(NpcBase.AnimationTypeE.Stand);
                if (onArrive != null)
                {
                    onArrive();
                }
            }, false);
        }

        public static void PlayCharDialog(NpcBase npc, string text)
        {
            // Characters without a dialog controller say nothing.
            if (npc.GetDialogController() != null)
            {
                npc.GetDialogController().ShowDialogTextAndRemoveOnTimer(text);
            }
        }

        public static void SpotAllNpc()
        {
            foreach (var npc in _npcList)
            {
                // Only living, initialised characters get a spot.
                if (!npc.StatusData.IsDead && npc.IsInit())
                {
                    npc.ShowNpcSpot();
                }
            }
        }

        public static void PointFingerToKiller(NpcBase npc, NpcBase killer)
        {
            if (npc.BaseAiComp != null)
            {
                npc.BaseAiComp.StartPointingTask(killer);
            }
        }

        /// <summary>
        /// Each escape from an arrest makes the next chase last longer.
        /// </summary>
        public static void IncreaseCopChaseDifficulty()
        {
            // A 60 second chase becomes 120 after one escape; the new length applies from the next
            // ChangeCopCurrTarget.
            GameController.Instance.CopMaxChaseTimer += 60;
        }

        /// <summary>
        /// Makes the character the one the police arrest: it gets handcuff signs, every cop on the
        /// level runs the arrest tree, and the chase lasts GameController.CopMaxChaseTimer seconds.
        /// </summary>
        public void ChangeCopCurrTarget(NpcBase target)
        {
            // Dead or already arrested targets are ignored.
            if (target == null || target.StatusData.IsDead || target.StatusData.IsArrested)
            {
                return;
            }
            var gc = GameController.Instance;
            // The handcuff sign moves from the old target to the new one.
            if (gc.PoliceArrestNpc != null && gc.PoliceArrestNpc != target)
            {
                gc.PoliceArrestNpc.StatusData.IsHandcuffs = false;
            }
            gc.SetPoliceArrestNpc(target);
            target.StatusData.IsHandcuffs = true;
            // Restarts the chase timer on every call, even for the same target.
            _copChaseTime = gc.CopMaxChaseTimer;
            foreach (var cop in GetSpecList(NpcAiController.NpcAiTypeE.Cop))
            {
                // The target is skipped if it is itself a cop, as are dead and stunned cops.
                if (cop.BaseAiComp != null && cop != target && !cop.StatusData.IsDead && !cop.StatusData.IsStuned)
                {
                    BehaviourController.LoadAndRunTree(cop.BaseAiComp, BehaviourController.TreeBehE.ArrestTargetBeh);
                }
            }
        }

        #endregion
    }
}
