/*
 * Spawns particle game objects from prefab variations on a fixed-step timer and tracks the run
 * state of a tree of nested emitters. FixedUpdate calls UpdateLogic. UpdateLogic counts up a start
 * delay, then runs UpdateDuration and UpdateEmission, and UpdateEmission calls CreateParticle
 * Denisty times per burst. PlayEmitter and StopEmitter pass down through the transform children,
 * and PlayEmitter records the direct child emitters in EmmData.childEmmitersList, which the stop
 * and clear callbacks and GetEmmState later walk. Each new particle is parented to this emitter's
 * own container, a container shared with its siblings, or a scene-wide root container.
 * CreateParticle instantiates a fresh copy for every particle, apart from the prefab pools kept in
 * the pool region.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Utilites.MeshGenerator;
using Assets.Scripts.Core.DisplayManager;

namespace Assets.Scripts.Core.ParticlesSystem
{
    /// <summary>
    /// Unity also runs this component's callbacks outside play mode, so several steps below branch
    /// on Application.isPlaying.
    /// </summary>
    [ExecuteInEditMode]
    public class ZennerelEmitter : MonoBehaviour
    {
        /// <summary>
        /// Holds the life of the most recently spawned particle, truncated to int, and UpdateLogic
        /// counts it down by one per step. GetEmmState treats a positive value as particles still
        /// alive.
        /// </summary>
        private int _lastParticleTimer;
        /// <summary>
        /// Emitter-wide settings together with the run state that UpdateLogic changes every step:
        /// state, DelayCount, DurartionCount and the child emitter list.
        /// </summary>
        public EmmiterData EmmData = new EmmiterData();
        /// <summary>
        /// Template for every spawned particle: CreateParticle copies it into the particle through
        /// CloneObject and then overrides single values for that particle.
        /// </summary>
        public ParticleData PartData = new ParticleData();
        /// <summary>
        /// Goes up by one per spawn in CreateParticle and down through DecreaseParticleCount. It
        /// also feeds the SortByFirst depth offset.
        /// </summary>
        public int CurrentParticleCount;
        /// <summary>
        /// StopEmitter calls this directly, and CheckOnStopActions calls it once per stop.
        /// CheckOnStopActions may overwrite a child's OnStopAction with this emitter's
        /// OnStopAllAction.
        /// </summary>
        public Action OnStopAction;
        /// <summary>
        /// Fires when this emitter has stopped and no running direct child has more remaining time.
        /// Otherwise it is handed to the longest-running child, as CheckOnStopActions shows.
        /// </summary>
        public Action OnStopAllAction;
        /// <summary>
        /// DecreaseParticleCount fires this once the emitter is stopped and its count reaches zero.
        /// CheckOnClearActions may move it to a child with longer-lived particles.
        /// </summary>
        public Action OnClearParticlesAction;
        public Action OnPlayAction;
        /// <summary>
        /// Fires each time a looping emitter's duration runs out and it restarts.
        /// </summary>
        public Action OnIterationAction;

        /// <summary>
        /// Container named GlobalEmmitersContainer. A parentless emitter uses the one at scene
        /// level, and any other emitter uses the one under its parent, which it shares with its
        /// siblings.
        /// </summary>
        private GameObject _globContainerObj;
        /// <summary>
        /// Scene-level RootEmmitersContainer, scaled by display type. It is looked up lazily on the
        /// first spawn that needs it.
        /// </summary>
        private GameObject _rootContainerObj;
        /// <summary>
        /// Child object named ParticlesContainer under this emitter. It is the default parent for
        /// spawned particles.
        /// </summary>
        private GameObject _particlesContainerObj;
        /// <summary>
        /// Set when the transform parent carries a ZennerelEmitter. A child returns at once from
        /// GeneratePool, and GetEmmState does not walk the children of a child.
        /// </summary>
        private ZennerelEmitter _parentEmitter;
        private bool _isChild;
        /// <summary>
        /// Stays false until InitEmmiter runs past its cutscene check, and UpdateLogic does nothing
        /// until then.
        /// </summary>
        private bool _isInited;
        /// <summary>
        /// One-shot latch that lets CheckOnStopActions fire its callbacks once per stop.
        /// PlayEmitter clears it.
        /// </summary>
        private bool _isStopChecked;
        /// <summary>
        /// Accumulator that UpdateEmission raises by 0.1 per step and compares with EmissionRate to
        /// decide when a burst happens.
        /// </summary>
        private float _emissionRateCurr = 1;
        /// <summary>
        /// Counts down from EmmData.CustomTimer by one per UpdateLogic step. TimerFinished reports
        /// true once it is zero or below.
        /// </summary>
        private float _customTimerCnt;

        /// <summary>
        /// Keyed by the prefab object itself. Each list holds copies of that prefab parented under
        /// this emitter, and inactive copies are free for reuse.
        /// </summary>
        private Dictionary<GameObject, List<GameObject>> _particlesPools = new Dictionary<GameObject, List<GameObject>>();

        /// <summary>
        /// Runs when Unity creates the component, after the field initialisers, so PartData already
        /// exists here. Each curve that is still null is given a flat curve with two keys at (0,
        /// 0).
        /// </summary>
        public ZennerelEmitter()
        {
            if (PartData.Gravity == null)
            {
                PartData.Gravity = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0, 0));
            }
            if (PartData.ScaleCurveX == null)
            {
                PartData.ScaleCurveX = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0, 0));
            }
            if (PartData.ScaleCurveY == null)
            {
                PartData.ScaleCurveY = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0, 0));
            }
            if (PartData.ParticleSpeed == null)
            {
                PartData.ParticleSpeed = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0, 0));
            }
        }

        /// <summary>
        /// Start and OnEnable both call InitEmmiter. A new component is therefore initialised
        /// twice, since OnEnable runs before Start, and every re-enable initialises it again.
        /// </summary>
        void Start()
        {
            InitEmmiter();
        }

        private void OnEnable()
        {
            InitEmmiter();
        }

        /// <summary>
        /// All timing is counted in calls to this method rather than seconds. The delay, the custom
        /// timer, the last-particle timer and the emission accumulator each move once per call.
        /// </summary>
        void FixedUpdate()
        {
            UpdateLogic();
        }

        void OnDestroy()
        {
            // Drops references to sprites, material, callbacks and child emitters. Nothing in this
            // block runs once PartData is null.
            if (PartData != null)
            {
                PartData.renderMaterial = null;
                if (PartData.sprite != null && PartData.sprite.Length > 0)
                {
                    // Clears the prefab slots in place, so the array keeps its length.
                    for (int i = 0; i < PartData.sprite.Length; i++)
                    {
                        PartData.sprite[i] = null;
                    }
                }
                EmmData.childEmmitersList.Clear();
                _globContainerObj = null;
                if (EmmData.UseObjectPool)
                {
                    // Destroys the pooled copies only when this emitter uses a pool.
                    ClearAllEmmiterPools();
                }
                EmmData = null;
                PartData = null;
                _parentEmitter = null;
                OnPlayAction = null;
                OnStopAction = null;
                OnClearParticlesAction = null;
                OnIterationAction = null;
                OnStopAllAction = null;
            }
        }

        #region Pool managment 

        private void GeneratePool(GameObject owner)
        {
            // Only a top-level emitter builds pools. It stores the pools of its whole hierarchy in
            // its own dictionary.
            if (_isChild)
                return;
            Debug.Log("-Em: Pool " + owner.name);
            // Destroys existing pooled copies first, so building pools again does not pile new
            // copies on top of old ones.
            ClearAllEmmiterPools();
            ZennerelEmitter emit = owner.GetComponent<ZennerelEmitter>();
            if (emit != null && emit.EmmData.UseObjectPool)
            {
                CreatePool(emit.EmmData, emit.PartData);
            }
            // GetComponentsInChildren also searches nested children, so every emitter below the
            // owner that has UseObjectPool contributes its prefabs.
            ZennerelEmitter[] emmits = owner.GetComponentsInChildren<ZennerelEmitter>();
            if (emmits.Length > 0)
            {
                foreach (ZennerelEmitter em in emmits)
                {
                    if (em.EmmData.UseObjectPool)
                    {
                        CreatePool(em.EmmData, em.PartData);
                    }
                }
            }
        }

        /// <summary>
        /// For each of the first SpriteVariation prefabs, this ensures a list exists and
        /// instantiates PoolSize inactive copies into it. The sprite array must hold at least
        /// SpriteVariation entries. A SpriteVariation of 0 builds nothing. Existing lists are kept,
        /// so calling this again adds another PoolSize copies to each list.
        /// </summary>
        private void CreatePool(EmmiterData emmData, ParticleData partData)
        {
            if (partData.SpriteVariation != 0)
            {
                for (int i = 0; i < partData.SpriteVariation; i++)
                {
                    GameObject particle = partData.sprite[i];
                    Debug.Log("-Em: Key " + particle);
                    partData.UseObjectPool = true;
                    if (!_particlesPools.ContainsKey(particle))
                    {
                        _particlesPools.Add(particle, new List<GameObject>());
                    }
                    // A PoolSize of zero or less is replaced by 5 and written back to emmData.
                    // Example: SpriteVariation 2 and PoolSize 0 produce 5 copies per prefab, 10 in
                    // all.
                    if (emmData.PoolSize <= 0)
                    {
                        emmData.PoolSize = 5;
                    }
                    for (int j = 0; j < emmData.PoolSize; j++)
                    {
                        AddToPool(particle);
                    }
                }
            }
        }

        /// <summary>
        /// The key's list must already exist, as CreatePool ensures. The copy is parented under
        /// this emitter and starts inactive.
        /// </summary>
        private GameObject AddToPool(GameObject sample)
        {
            GameObject result = Instantiate(sample);
            result.transform.parent = gameObject.transform;
            result.name = sample.name; //because game objects store name key !!!
            result.SetActive(false);
            _particlesPools[sample].Add(result);
            return result;
        }

        /// <summary>
        /// Entries that read as null are removed, and the index steps back so the element that
        /// shifted into the slot is checked too. Live copies are destroyed at once, and the list is
        /// emptied at the end.
        /// </summary>
        private void ClearPool(GameObject sample)
        {
            if (!_particlesPools.ContainsKey(sample) || _particlesPools[sample] == null)
                return;
            for (int i = 0; i < _particlesPools[sample].Count; i++)
            {
                if (_particlesPools[sample][i] == null)
                {
                    _particlesPools[sample].Remove(_particlesPools[sample][i]);
                    i--;
                }
                else
                {
                    DestroyImmediate(_particlesPools[sample][i]);
                }
            }
            _particlesPools[sample].Clear();
        }

        private void ClearAllEmmiterPools()
        {
            // ClearPool changes only the lists, not the dictionary, so enumerating Keys here stays
            // valid. The dictionary itself is cleared after the loop.
            foreach (GameObject sample in _particlesPools.Keys)
            {
                ClearPool(sample);
            }
            _particlesPools.Clear();
        }

        /// <summary>
        /// Deactivating is enough, because GetPooledObject hands out any copy that is inactive in
        /// the hierarchy.
        /// </summary>
        private void ReturnToPool(GameObject obj)
        {
            obj.SetActive(false);
        }

        /// <summary>
        /// Scans the prefab's list, removes entries that read as null, and activates and returns
        /// the first inactive copy. If no copy is free, PoolCanGrow decides whether AddToPool
        /// instantiates one more, which AddToPool leaves inactive, or whether null is returned.
        /// </summary>
        private GameObject GetPooledObject(GameObject sample)
        {
            // When there is no pool for the prefab, pools are built from this emitter's own data
            // and this call returns null. A pooled object is available only on a later call.
            if (!_particlesPools.ContainsKey(sample))
            {
                CreatePool(EmmData, PartData);
                return null;
            }
            for (int i = 0; i < _particlesPools[sample].Count; i++)
            {
                if (_particlesPools[sample][i] == null)
                {
                    _particlesPools[sample].Remove(_particlesPools[sample][i]);
                    i--;
                }
                else if (_particlesPools[sample][i].activeInHierarchy == false)
                {
                    _particlesPools[sample][i].SetActive(true);
                    return _particlesPools[sample][i];
                }
            }
            if (EmmData.PoolCanGrow)
            {
                return AddToPool(sample);
            }
            return null;
        }

        #endregion

        #region Common 

        private void InitEmmiter()
        {
            // Initialisation is skipped while a cutscene is playing. While it is skipped,
            // _isInited stays false and UpdateLogic does nothing.
            if (CutsceneController.IsCutscenePlaying) return;

            _isInited = true;
            if (Application.isPlaying) //in editor dont init it becouse its break gizmo 
            {
                EmmData.ShowGizmos = false;
            }
            _particlesContainerObj = null;
            _globContainerObj = null;
            CurrentParticleCount = 0;
            // Records whether the parent is an emitter. In play mode _isChild is reset to false
            // further down when no parent emitter was found.
            if (transform.parent != null)
            {
                _parentEmitter = transform.parent.gameObject.GetComponent<ZennerelEmitter>();
                if (_parentEmitter != null)
                {
                    _isChild = true;
                }
            }
            // Containers are found or created before anything is spawned. Re-initialising reuses
            // containers found by name instead of making duplicates.
            InitGlobalContainer();
            InitParticlesContainer();
            // Params are reset only when the emitter is not running, so re-enabling a running
            // emitter keeps its counters.
            if (!EmmData.state)
            {
                ResetParams();
            }
            if (Application.isPlaying) //in editor dont init it becouse its break gizmo 
            {
                // A top-level emitter follows its own PlayOnAwake, and a child follows its
                // parent's. The parent's PlayEmitter also starts its children, and PlayEmitter
                // returns early while state is set, so a second start in the same run is skipped.
                if (_parentEmitter == null)
                {
                    _isChild = false;
                    if (EmmData.PlayOnAwake)
                    {
                        PlayEmitter();
                    }
                }
                else
                {
                    if (_parentEmitter.EmmData.PlayOnAwake)
                    {
                        PlayEmitter();
                    }
                }
            }
        }

        /// <summary>
        /// Reuses an existing child named ParticlesContainer. A new one gets zero local offset and
        /// unit scale, so particles line up with the emitter.
        /// </summary>
        private void InitParticlesContainer()
        {
            if (_particlesContainerObj == null)
            {
                _particlesContainerObj = GOManager.GetChildByName(gameObject, "ParticlesContainer");
                if (_particlesContainerObj == null)
                {
                    _particlesContainerObj = new GameObject("ParticlesContainer");
                    _particlesContainerObj.transform.parent = gameObject.transform;
                    _particlesContainerObj.transform.localPosition = Vector3.zero;
                    _particlesContainerObj.transform.localScale = Vector3.one;
                }
            }
        }

        /// <summary>
        /// Runs only while the cached reference is null. GameObject.Find searches active objects by
        /// name. The scale is 1 for SD, 1.5 for FullHd and 2 for Retina, and any other display type
        /// leaves the existing scale as it is.
        /// </summary>
        private void InitRootContainer()
        {
            if (_rootContainerObj == null)
            {
                _rootContainerObj = GameObject.Find("RootEmmitersContainer");
                if (_rootContainerObj == null)
                {
                    _rootContainerObj = new GameObject("RootEmmitersContainer");
                }
                if (DisplayController.CurrentDisplayType == Core.DisplayManager.DisplayController.DisplayType.SD)
                {
                    _rootContainerObj.transform.localScale = new Vector3(1, 1, 1);
                }
                else if (DisplayController.CurrentDisplayType == DisplayController.DisplayType.FullHd)
                {
                    _rootContainerObj.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                }
                else if (DisplayController.CurrentDisplayType == DisplayController.DisplayType.Retina)
                {
                    _rootContainerObj.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
                }
            }
        }

        /// <summary>
        /// A parentless emitter shares one scene-level container. An emitter with a parent uses a
        /// container under that parent, so sibling emitters share it. Only the container under a
        /// parent gets zero offset and unit scale.
        /// </summary>
        private void InitGlobalContainer()
        {
            //init global container 
            if (gameObject.transform.parent == null)
            {
                _globContainerObj = GameObject.Find("GlobalEmmitersContainer");
                if (_globContainerObj == null)
                {
                    _globContainerObj = new GameObject("GlobalEmmitersContainer");
                }
            }
            else
            {
                _globContainerObj = GOManager.GetChildByName(gameObject.transform.parent.gameObject, "GlobalEmmitersContainer");
                if (_globContainerObj == null)
                {
                    _globContainerObj = new GameObject("GlobalEmmitersContainer");
                    _globContainerObj.transform.parent = gameObject.transform.parent.gameObject.transform;
                    _globContainerObj.transform.localPosition = Vector3.zero;
                    _globContainerObj.transform.localScale = Vector3.one;
                }
            }
        }

        /// <summary>
        /// Draws fresh values for every setting marked Random. EmissionRate is a float between the
        /// x and y bounds. Duration and StartDelay are drawn as floats and truncated: DurationRnd
        /// (10, 20) drawing 14.7 gives 14.
        /// </summary>
        private void ResetParams()
        {
            if (EmmData.EmissionType == EmmiterData.EmissionEnum.Random)
            {
                EmmData.EmissionRate = UnityEngine.Random.Range(EmmData.EmissionRnd.x, EmmData.EmissionRnd.y);
            }
            if (EmmData.PrewarmEmission)
            {
                _emissionRateCurr = EmmData.EmissionRate;
            }

            if (EmmData.DurationType == EmmiterData.DurationEnum.Random)
            {
                EmmData.Duration = (int)UnityEngine.Random.Range(EmmData.DurationRnd.x, EmmData.DurationRnd.y);
            }

            if (EmmData.DelayType == EmmiterData.DelayEnum.Random)
            {
                EmmData.StartDelay = (int)UnityEngine.Random.Range(EmmData.StartDelayRnd.x, EmmData.StartDelayRnd.y);
            }

            _emissionRateCurr = 0;

            // The duration countdown restarts at Duration. DelayCount is set to DelayOffset only
            // when DelayToZero is set, and otherwise keeps its value.
            EmmData.DurartionCount = EmmData.Duration;
            _customTimerCnt = EmmData.CustomTimer;
            if (EmmData.DelayToZero)
            {
                EmmData.DelayCount = EmmData.DelayOffset;
            }

        }
        /// <summary>
        /// Fires the clear callback only when the emitter is stopped and the count lands exactly on
        /// zero. A count that passes below zero does not fire it.
        /// </summary>
        public void DecreaseParticleCount()
        {
            CurrentParticleCount--;
            if (EmmData.state == false && CurrentParticleCount == 0)
            {
                if (OnClearParticlesAction != null)
                {
                    OnClearParticlesAction();
                }
            }

        }

        /// <summary>
        /// Uses the configured Duration and StartDelay, not the live counters, so the result does
        /// not shrink while the emitter runs. Example: Duration 100, StartDelay 20 and DelayOffset
        /// 5 give 115.
        /// </summary>
        public int GetRemainingTime()
        {
            return EmmData.Duration + EmmData.StartDelay - EmmData.DelayOffset;
        }

        /// <summary>
        /// Overwrites every color key. When changeAlpha is false, each key keeps its previous
        /// alpha. Each direct child emitter repeats the call on its own children, so the whole
        /// emitter subtree is painted.
        /// </summary>
        public void PaintAllEmmiter(Color32 color, bool changeAlpha = false)
        {
            for (int i = 0; i < PartData.ColorKeys.Length; i++)
            {
                if (changeAlpha)
                {
                    PartData.ColorKeys[i] = color;
                }
                else
                {
                    byte currAlpha = PartData.ColorKeys[i].a;
                    PartData.ColorKeys[i] = color;
                    PartData.ColorKeys[i].a = currAlpha;
                }
            }
            foreach (Transform child in transform) //set params for particles in Emiiters
            {
                ZennerelEmitter chEm = child.transform.gameObject.GetComponent<ZennerelEmitter>();
                if (chEm != null)
                {
                    chEm.PaintAllEmmiter(color, changeAlpha);
                }
            }
        }

        #endregion

        #region Emmitter logic

        private void UpdateLogic()
        {
            // The global freeze and the init flag stop every counter here, including the custom
            // and last-particle timers.
            if (EmitterGlobalData.FreezeEmmiter || !_isInited)
                return;

            // Outside play mode the parent relation is read again on every step, so reparenting in
            // the editor updates _isChild. In play mode it stays as InitEmmiter set it.
            if (!Application.isPlaying)
            {
                if (transform.parent != null)
                {
                    _parentEmitter = transform.parent.gameObject.GetComponent<ZennerelEmitter>();
                    if (_parentEmitter != null)
                    {
                        _isChild = true;
                    }
                }
                else
                {
                    _isChild = false;
                }
            }

            if (_customTimerCnt > 0)
                _customTimerCnt -= 1;

            if (_lastParticleTimer > 0)
                _lastParticleTimer--;

            // While running, DelayCount climbs until it reaches StartDelay, and after that
            // duration and emission advance every step. Example: DelayCount starting at
            // DelayOffset 5 with StartDelay 20 waits 15 steps.
            if (EmmData.state)
            {
                if (EmmData.DelayCount >= EmmData.StartDelay)
                {
                    UpdateDuration();
                    UpdateEmission();
                }
                else
                {
                    EmmData.DelayCount++;
                }
            }
            // Both checks run every step, even while stopped. The clear callback is handed on
            // before the stop callbacks run.
            CheckOnClearActions();
            CheckOnStopActions();
        }

        private void CheckOnStopActions()
        {
            // This runs on the first FixedUpdate after the emitter stops, and again only after
            // PlayEmitter has started it anew.
            if (EmmData.state == false && !_isStopChecked)
            {
                _isStopChecked = true;
                if (OnStopAction != null)
                {
                    OnStopAction();
                }
                // Among running direct children, this looks for the one with the largest
                // GetRemainingTime above this emitter's. If one is found, OnStopAllAction replaces
                // that child's OnStopAction, so it fires when that child stops. If none is found,
                // or there are no children, it fires now.
                if (OnStopAllAction != null)
                {
                    if (EmmData.childEmmitersList.Count > 0)
                    {
                        bool longerEmmiterExist = false;
                        ZennerelEmitter longestEmmiter = this;
                        foreach (ZennerelEmitter child in EmmData.childEmmitersList)
                        {
                            if (child.EmmData.state)
                            {
                                if (longestEmmiter.GetRemainingTime() < child.GetRemainingTime())
                                {
                                    longestEmmiter = child;
                                    longerEmmiterExist = true;
                                }
                            }
                        }

                        if (longerEmmiterExist == false)
                        {
                            if (OnStopAllAction != null)
                            {
                                OnStopAllAction();
                            }
                        }
                        else
                        {
                            longestEmmiter.OnStopAction = OnStopAllAction;
                        }
                    }
                    else
                    {
                        if (OnStopAllAction != null)
                        {
                            OnStopAllAction();
                        }
                    }
                }
                // In play mode DestroyOnStop removes the whole game object at once, after the
                // callbacks have run.
                if (Application.isPlaying && EmmData.DestroyOnStop)
                {
                    DestroyImmediate(gameObject);
                }
            }
        }

        /// <summary>
        /// While stopped, this hands the clear callback to the direct child that still has
        /// particles and the longest particle life above the current best. It then drops its own
        /// copy, so only one emitter holds the callback. Example: own life 2 and children with
        /// lives 3 and 5 send it to the child with 5.
        /// </summary>
        void CheckOnClearActions()
        {
            if (EmmData.state == false && OnClearParticlesAction != null)
            {
                bool isLongerExist = false;
                ZennerelEmitter longerEmmiter = this;
                foreach (ZennerelEmitter child in EmmData.childEmmitersList) //find logger emmiter 
                {
                    if (child.CurrentParticleCount > 0 && child.PartData.ParticleLifeFloat > longerEmmiter.PartData.ParticleLifeFloat)
                    {
                        longerEmmiter = child;
                        isLongerExist = true;
                        Debug.Log(1);
                    }
                }
                if (isLongerExist) //pass dalegate to child
                {
                    longerEmmiter.OnClearParticlesAction = OnClearParticlesAction;
                    OnClearParticlesAction = null;
                }
            }
        }

        /// <summary>
        /// Toggles the flip. A locked emitter neither toggles nor passes the call on, so its whole
        /// subtree keeps its flip state.
        /// </summary>
        public void FlipParams()
        {
            if (PartData.LockFlipEmmiter == false)
            {
                PartData.FlipEmitter = !PartData.FlipEmitter;
                foreach (Transform child in transform) //set params for particles in Emiiters
                {
                    ZennerelEmitter chEm = child.gameObject.GetComponent<ZennerelEmitter>();
                    if (chEm != null)
                    {
                        chEm.FlipParams();
                    }
                }
            }
        }

        /// <summary>
        /// This emitter and its child emitters all take the given state.
        /// </summary>
        public void FlipParams(bool state)
        {
            if (PartData.LockFlipEmmiter == false)
            {
                PartData.FlipEmitter = state;
                foreach (Transform child in transform) //set params for particles in Emiiters
                {
                    ZennerelEmitter chEm = child.gameObject.GetComponent<ZennerelEmitter>();
                    if (chEm != null)
                    {
                        chEm.FlipParams(state);
                    }
                }
            }
        }

        /// <summary>
        /// DurartionCount drops by TimeLapse each step. Example: with TimeLapse 2, a Duration of
        /// 100 ends after 50 steps.
        /// </summary>
        private void UpdateDuration()
        {
            EmmData.DurartionCount -= 1 * EmitterGlobalData.TimeLapse;
            // With both flags set, the emitter turns to a new random z angle on every running
            // step.
            if (EmmData.RandomAngleEachFrame && EmmData.EmmStartRotationType == EmmiterData.EmmStartRotationE.Random)
            {
                transform.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(EmmData.EmmiterStartRotation.x, EmmData.EmmiterStartRotation.y));
            }
            // At the end of the duration, state takes the value of Looping. A non-looping emitter
            // stops here. A looping one draws new random values and restarts with DelayCount 0
            // rather than DelayOffset, so later iterations wait the full StartDelay.
            if (EmmData.DurartionCount <= 0)
            {
                EmmData.state = EmmData.Looping;
                EmmData.simulate_editor = EmmData.Looping; // reset flag for editor simulation 
                if (EmmData.Looping && OnIterationAction != null)
                {
                    OnIterationAction();
                }
                if (EmmData.Looping && EmmData.EmmStartRotationType == EmmiterData.EmmStartRotationE.Random)
                {
                    transform.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(EmmData.EmmiterStartRotation.x, EmmData.EmmiterStartRotation.y));
                }
                if (EmmData.DurationType == EmmiterData.DurationEnum.Random)
                {
                    EmmData.Duration = (int)UnityEngine.Random.Range(EmmData.DurationRnd.x, EmmData.DurationRnd.y);
                }
                if (EmmData.EmissionType == EmmiterData.EmissionEnum.Random)
                {
                    EmmData.EmissionRate = UnityEngine.Random.Range(EmmData.EmissionRnd.x, EmmData.EmissionRnd.y);
                }
                if (EmmData.DelayType == EmmiterData.DelayEnum.Random)
                {
                    EmmData.StartDelay = (int)UnityEngine.Random.Range(EmmData.StartDelayRnd.x, EmmData.StartDelayRnd.y);
                }

                EmmData.DurartionCount = EmmData.Duration;
                _customTimerCnt = EmmData.CustomTimer;
                EmmData.DelayCount = 0;
                _emissionRateCurr = 0;

            }
        }

        /// <summary>
        /// The accumulator grows by 0.1 per step and a burst fires once it reaches EmissionRate.
        /// Example: an EmissionRate of 1 bursts roughly every tenth step, and a rate of 0.1 or less
        /// bursts every step. Each burst creates Denisty particles.
        /// </summary>
        private void UpdateEmission()
        {
            _emissionRateCurr += 0.1f;
            if (_emissionRateCurr >= EmmData.EmissionRate)
            {
                _emissionRateCurr = 0;
                // In play mode, an emitter positioned outside 0 to Width or 0 to Height skips the
                // burst when DestroyOnBorder is set. The accumulator has already been reset, so
                // that burst is lost.
                if (Application.isPlaying && (transform.position.x > DisplayController.Width ||
                                              transform.position.x < 0 ||
                                              transform.position.y > DisplayController.Height ||
                                              transform.position.y < 0))
                {
                    if (EmmData.DestroyOnBorder)
                    {
                        return;
                    }
                }
                for (int den = 0; den < EmmData.Denisty; den++)
                {
                    CreateParticle();
                }
            }
        }

        private void CreateParticle()
        {
            if (PartData == null)
                return;
            // The variation index is advanced before use and wraps to 0 once it passes
            // SpriteVariation - 1. Example: with 3 variations and the index at 0, spawns use 1, 2,
            // 0, 1 and so on.
            PartData._countVariation++;
            if (PartData._countVariation > PartData.SpriteVariation - 1)
                PartData._countVariation = 0;
            // The spawn is skipped without notice when the index is past the end of the array or
            // the slot is empty.
            if (PartData.sprite != null && PartData.sprite.Length - 1 >= PartData._countVariation && PartData.sprite[PartData._countVariation] != null)
            {

                GameObject newParticle = Instantiate(PartData.sprite[PartData._countVariation]);
                tk2dBaseSprite spriteScr = newParticle.GetComponent<tk2dBaseSprite>();
                GeneratedMesh mesh = null;
                bool isEmitter = false;
                bool isMesh = false;
                // Works out the particle kind from its components. A tk2d sprite is checked first,
                // then a GeneratedMesh, then a nested emitter, which is started at once. An object
                // with none of these is destroyed.
                if (spriteScr == null)
                {
                    mesh = newParticle.GetComponent<GeneratedMesh>();
                    if (mesh == null)
                    {
                        ZennerelEmitter em = newParticle.GetComponent<ZennerelEmitter>();
                        if (em == null)
                        {
                            DestroyImmediate(newParticle);
                            return;
                        }
                        isEmitter = true;
                        em.PartData.IsEmitter = true;
                        em.PlayEmitter();
                    }
                    else
                    {
                        isMesh = true;
                        PartData.IsMesh = true;
                    }
                }

                // Reuses an existing ZennerelParticle or adds one. CloneObject copies the template
                // first, so every assignment after it overrides a copied value.
                ZennerelParticle pNew = newParticle.GetComponent<ZennerelParticle>();
                if (pNew == null)
                {
                    pNew = newParticle.AddComponent<ZennerelParticle>();
                }
                pNew.PartData.CloneObject(PartData);
                pNew.PartData._sprite = spriteScr;
                pNew.PartData.Mesh = mesh;
                // The material override applies only to tk2d sprites.
                if (PartData.renderMaterial != null && spriteScr != null)
                {
                    spriteScr.GetComponent<Renderer>().sharedMaterial = PartData.renderMaterial;
                }
                pNew.PartData.IsEmitter = isEmitter;
                pNew.PartData.IsMesh = isMesh;
                // Parent choice in priority order: the root container, then the global container,
                // then this emitter's particle container. In the root case without LockRootSize,
                // the particle is first placed under the particle container at unit scale. It is
                // then reparented with Transform.parent, which keeps world scale, so it carries
                // the emitter's world scale into the root container.
                if (EmmData.RootContainer)
                {
                    if (_rootContainerObj == null)
                    {
                        InitRootContainer();
                    }
                    if (EmmData.LockRootSize == false)
                    {
                        newParticle.transform.parent = _particlesContainerObj.transform;
                        newParticle.transform.localScale = Vector3.one;
                    }
                    newParticle.transform.parent = _rootContainerObj.transform;
                }
                else if (EmmData.GlobalContainer)
                {
                    if (_globContainerObj == null)
                    {
                        InitGlobalContainer();
                    }
                    GOManager.SetParent(_globContainerObj, newParticle, false);
                    newParticle.transform.localScale = Vector3.one;
                }
                else
                {
                    if (_particlesContainerObj == null)
                    {
                        InitParticlesContainer();
                    }
                    GOManager.SetParent(_particlesContainerObj, newParticle, false);
                    newParticle.transform.localScale = Vector3.one;
                }
                // The count is raised before the depth offset is computed, so with SortByFirst the
                // first particle gets 0.001.
                CurrentParticleCount++;
                pNew.PartData.ParentEmitter = gameObject.GetComponent<ZennerelEmitter>();
                // Instantiate appends "(Clone)" to the name, so the prefab name is restored here.
                newParticle.name = PartData.sprite[PartData._countVariation].name;

                //if need custom start position 
                if (PartData.ParticleRandomStart.x != 0 || PartData.ParticleRandomStart.y != 0)
                {
                    // The offset is drawn between -x and x, and between -y and y. The emitter's z
                    // is kept.
                    if (PartData.LocalOffsetPosition) //if local position is local for container , not for emmiter 
                    {
                        newParticle.transform.localPosition = new Vector3(
                            transform.localPosition.x + UnityEngine.Random.Range(-PartData.ParticleRandomStart.x, PartData.ParticleRandomStart.x),
                            transform.localPosition.y + UnityEngine.Random.Range(-PartData.ParticleRandomStart.y, PartData.ParticleRandomStart.y),
                            transform.localPosition.z);
                    }
                    else
                    {
                        newParticle.transform.position = new Vector3(
                            transform.position.x + UnityEngine.Random.Range(-PartData.ParticleRandomStart.x, PartData.ParticleRandomStart.x),
                            transform.position.y + UnityEngine.Random.Range(-PartData.ParticleRandomStart.y, PartData.ParticleRandomStart.y),
                            transform.position.z);
                    }
                }
                else
                {
                    // Without a random start, the particle sits exactly at the emitter's world
                    // position.
                    newParticle.transform.position = new Vector3(
                        transform.position.x,
                        transform.position.y,
                        transform.position.z);
                }

                // A constant start rotation is applied only when it is non-zero. A random one adds
                // a value between 0 and RandomAngle on each axis to the base rotation.
                if (PartData.StartRotationType == ParticleData.StartRotationE.Const) //need custom rotation
                {
                    if (PartData.ParticleStartRotation != Vector3.zero)
                    {
                        newParticle.transform.Rotate(PartData.ParticleStartRotation.x,
                            PartData.ParticleStartRotation.y,
                            PartData.ParticleStartRotation.z);
                    }
                }
                else //if particle have random starting rotation 
                {
                    newParticle.transform.Rotate(PartData.ParticleStartRotation.x + UnityEngine.Random.Range(0, PartData.RandomAngle.x),
                        PartData.ParticleStartRotation.y + UnityEngine.Random.Range(0, PartData.RandomAngle.y),
                        PartData.ParticleStartRotation.z + UnityEngine.Random.Range(0, PartData.RandomAngle.z));
                }
                // Adds the emitter's world z rotation unless LockParticleAngle is set.
                if (PartData.LockParticleAngle == false)
                {
                    //take custom emmiter ratation 
                    newParticle.transform.Rotate(0, 0, gameObject.transform.eulerAngles.z);
                }

                // speedVal is an angle in degrees drawn between MiMaxSpeedVector x and y. Example:
                // bounds 30 to 60 draw 45, and a flip with a FlipAngle of 180 turns it into 225.
                float speedVal = UnityEngine.Random.Range(PartData.MiMaxSpeedVector.x, PartData.MiMaxSpeedVector.y);
                if (PartData.FlipEmitter && PartData.LockFlipEmmiter == false)
                {
                    speedVal += PartData.FlipAngle;
                }
                // With autoRotate, the particle also turns by that angle, so it faces the
                // direction it will move in.
                if (PartData.autoRotate)
                {
                    newParticle.transform.Rotate(0, 0, speedVal);
                }

                //move emitter vector to emitter rotation (to move to this direction ....)!!!
                gameObject.transform.Rotate(0, 0, speedVal);
                // transform.right is read between the two rotations, so it is the unit direction
                // at the emitter's angle plus speedVal. Rotating back afterwards leaves the
                // emitter as it was. Example: emitter at z 0 and speedVal 90 give (0, 1, 0).
                pNew.PartData.SpeedVector = gameObject.transform.right;
                gameObject.transform.Rotate(0, 0, -speedVal);

                pNew.PartData.SpeedYFloat = PartData.SpeedFloat;
                // The SortByFirst offset is added to the value computed further down from the
                // emitter z and the variation index.
                pNew.PartData.ZOrder = 0;
                // With SortByFirst, later particles sit slightly deeper. Example: the twelfth live
                // particle gets 0.012 on top of the base depth.
                pNew.PartData.DestroyOnBorder = EmmData.DestroyOnBorder;
                if (PartData.SortByFirst)
                {
                    pNew.PartData.ZOrder += CurrentParticleCount * 0.001f;
                }

                // Random life is drawn between ParticleLife x and y. Otherwise x alone is used.
                if (PartData.ParticleLifeType == ParticleData.ParticleLifeE.Random)
                {
                    pNew.PartData.ParticleLifeFloat = UnityEngine.Random.Range(PartData.ParticleLife.x, PartData.ParticleLife.y);
                }
                else
                {
                    pNew.PartData.ParticleLifeFloat = PartData.ParticleLife.x;
                }
                pNew.PartData.RotationSpeed = PartData.ParticleRotationSpeed;
                pNew.PartData.ScaleSpeed = PartData.ParticleScaleSpeed;
                pNew.PartData.GravityCurve = PartData.Gravity;
                // The floor is a world y measured from the emitter's y at spawn time. Example:
                // emitter y 100 and ParticleFloor.x -50 give 50. The random type draws the offset
                // between x and y.
                if (PartData.FloorParticleType == ParticleData.PartcFloorE.Normal)
                {
                    pNew.PartData.ParticleFloorVal = transform.position.y + PartData.ParticleFloor.x;
                }
                else
                {
                    pNew.PartData.ParticleFloorVal = transform.position.y + UnityEngine.Random.Range(PartData.ParticleFloor.x, PartData.ParticleFloor.y);
                }
                pNew.PartData.AutoRotateAngleMod = PartData.ParticleStartRotation.z;
                pNew.PartData.PrewarmFrames = EmmData.PrewarmFrames;
                pNew.PartData.Fliped = PartData.FlipEmitter;
                pNew.PartData.UseTweenAsUpdate = EmmData.UseTweenParticle;
                // Flipped particles with LockFlipParticle are mirrored by a negative x scale,
                // which replaces the unit scale set while parenting.
                if (PartData.FlipEmitter && PartData.LockFlipParticle)
                {
                    newParticle.transform.localScale = new Vector3(-1, 1, 1);
                }
                // Each sprite variation gets its own depth step of 0.01. Example: with the emitter
                // at z = 5, variation 2 gets a ZOrder of 5.02, plus the SortByFirst offset.
                pNew.PartData.ZOrder += gameObject.transform.position.z + ((PartData._countVariation) * 0.01f);
                // Random size is used only when the type is Random and ParticleRandomSize is
                // non-zero. Each axis is drawn between ParticleSize and ParticleRandomSize. Either
                // way the start color is ColorKeys[0].
                if (spriteScr != null)
                {
                    if (PartData.StartScaleType == ParticleData.StartScaleE.Random && PartData.ParticleRandomSize != Vector2.zero)
                    {

                        spriteScr.scale = new Vector3(UnityEngine.Random.Range(PartData.ParticleSize.x, PartData.ParticleRandomSize.x),
                            UnityEngine.Random.Range(PartData.ParticleSize.y, PartData.ParticleRandomSize.y), 1);
                    }
                    else
                    {
                        spriteScr.scale = new Vector3(PartData.ParticleSize.x, PartData.ParticleSize.y, 1);
                    }
                    spriteScr.color = PartData.ColorKeys[0];
                }
                // Meshes follow the same size rule as sprites, with the color written to the mesh
                // vertices.
                if (mesh != null)
                {
                    if (PartData.StartScaleType == ParticleData.StartScaleE.Random && PartData.ParticleRandomSize != Vector2.zero)
                    {

                        mesh.Scale = new Vector3(UnityEngine.Random.Range(PartData.ParticleSize.x, PartData.ParticleRandomSize.x),
                            UnityEngine.Random.Range(PartData.ParticleSize.y, PartData.ParticleRandomSize.y), 1);
                    }
                    else
                    {
                        mesh.Scale = new Vector3(PartData.ParticleSize.x, PartData.ParticleSize.y, 1);
                    }
                    mesh.ColorVerts = PartData.ColorKeys[0];
                }
                // Overwritten by every spawn with the newest particle's life truncated, so a life
                // of 2.9 gives 2. It is not the longest life among live particles.
                _lastParticleTimer = (int)pNew.PartData.ParticleLifeFloat;
            }
        }

        /// <summary>
        /// Sets absolute angles on the helper objects. Min, Max and Mirror are updated only when
        /// all three are assigned. Min and Max are then turned by the lower and upper bounds of the
        /// speed angle, and Mirror stays at the base angle.
        /// </summary>
        public void RotateEmitter(Vector3 angle)
        {
            if (EmmData.Vector != null)
            {
                EmmData.Vector.transform.eulerAngles = angle;
            }
            if (EmmData.VectorMin != null && EmmData.VectorMax != null && EmmData.VectorMirror != null)
            {
                EmmData.VectorMin.transform.eulerAngles = angle;
                EmmData.VectorMax.transform.eulerAngles = angle;
                EmmData.VectorMirror.transform.eulerAngles = angle;

                EmmData.VectorMin.transform.Rotate(0, 0, PartData.MiMaxSpeedVector.x);
                EmmData.VectorMax.transform.Rotate(0, 0, PartData.MiMaxSpeedVector.y);
            }
        }

        /// <summary>
        /// Works like RotateEmitter, but the angle is added to the current rotation instead of
        /// replacing it. The min and max offsets are applied on top of that on every call.
        /// </summary>
        public void RotateDynamicEmitter(Vector3 angle)
        {
            if (EmmData.Vector != null)
            {
                EmmData.Vector.transform.Rotate(angle);
            }
            if (EmmData.VectorMin != null && EmmData.VectorMax != null && EmmData.VectorMirror != null)
            {
                EmmData.VectorMin.transform.Rotate(angle);
                EmmData.VectorMax.transform.Rotate(angle);
                EmmData.VectorMirror.transform.Rotate(angle);

                EmmData.VectorMin.transform.Rotate(0, 0, PartData.MiMaxSpeedVector.x);
                EmmData.VectorMax.transform.Rotate(0, 0, PartData.MiMaxSpeedVector.y);
            }
        }

        /// <summary>
        /// Runs UpdateLogic PrewarmFrames times in one go, so counters and spawned particles start
        /// as if that many steps had already passed. While frozen or not yet initialised, these
        /// calls do nothing.
        /// </summary>
        private void UpdatePrewarm()
        {
            if (EmmData.PrewarmFrames > 0)
            {
                for (int i = 0; i < EmmData.PrewarmFrames; i++)
                {
                    UpdateLogic();
                }
            }
        }

        /// <summary>
        /// Returns early while running, so the play callback and the resets happen only when a
        /// stopped emitter starts.
        /// </summary>
        public void PlayEmitter()
        {
            if (EmmData.state)
                return;

            if (OnPlayAction != null)
            {
                OnPlayAction();
            }
            // The duration restarts at Duration and the delay starts at DelayOffset. Example:
            // DelayOffset 5 with StartDelay 20 waits 15 steps before emitting.
            EmmData.DurartionCount = EmmData.Duration;
            _customTimerCnt = EmmData.CustomTimer;
            EmmData.DelayCount = EmmData.DelayOffset;
            EmmData.simulate_editor = true;
            EmmData.state = true;
            _isStopChecked = false;
            if (EmmData.PrewarmEmission)
            {
                _emissionRateCurr = EmmData.EmissionRate;
            }

            EmmData.childEmmitersList.Clear(); //search and save child emmiters to list to speed up iterations
            foreach (Transform child in transform) //for all child 
            {
                ZennerelEmitter chEm = child.gameObject.GetComponent<ZennerelEmitter>(); //get component emmiter in child
                if (chEm != null)//if emmiter exist , start him
                {
                    // Each child gets the parent's PrewarmFrames before it starts and prewarms
                    // inside its own PlayEmitter. Children therefore prewarm before this emitter
                    // runs UpdatePrewarm at the end.
                    chEm.EmmData.PrewarmFrames = EmmData.PrewarmFrames;
                    chEm.PlayEmitter();
                    EmmData.childEmmitersList.Add(chEm);
                }
            }
            UpdatePrewarm();
        }

        /// <summary>
        /// Has no running check, so OnStopAction fires on every call, even when the emitter is
        /// already stopped. Every direct child emitter is stopped too, and each passes the stop on
        /// down. The counters are reset to their start values.
        /// </summary>
        public void StopEmitter()
        {
            EmmData.DurartionCount = EmmData.Duration;
            _customTimerCnt = 0;
            EmmData.DelayCount = EmmData.DelayOffset;
            EmmData.state = false;
            if (OnStopAction != null)
            {
                OnStopAction();
            }

            foreach (Transform child in transform)
            {
                ZennerelEmitter chEm = child.gameObject.GetComponent<ZennerelEmitter>();
                if (chEm != null)
                {
                    chEm.StopEmitter();
                }
            }
        }
        /// <summary>
        /// Returns false only when this emitter is stopped and no active listed child is still
        /// running. With checkParticles, the last-particle timers must also have run out. Children
        /// are examined only from a non-child emitter. The recursive call on a child skips that
        /// child's own children, so the walk stays one level deep.
        /// </summary>
        public bool GetEmmState(bool checkParticles = true)
        {
            bool isChildsEnd = true;
            if (!_isChild)
            {
                foreach (ZennerelEmitter child in EmmData.childEmmitersList)
                {
                    if (child.gameObject.activeInHierarchy)
                    {
                        if (checkParticles)
                        {
                            if (child.EmmData.state || child._lastParticleTimer > 0 || child.GetEmmState(checkParticles))
                            {
                                isChildsEnd = false;
                                break;
                            }
                        }
                        else
                        {
                            if (child.EmmData.state || child.GetEmmState(checkParticles))
                            {
                                isChildsEnd = false;
                                break;
                            }
                        }
                    }
                }
            }
            if (checkParticles)
            {
                if (isChildsEnd && !EmmData.state && _lastParticleTimer <= 0)
                {
                    return false;
                }
            }
            else
            {
                if (isChildsEnd && !EmmData.state)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True once the custom timer is zero or below. StopEmitter sets it to 0, so a stopped
        /// emitter reports finished, and a CustomTimer of 0 finishes at once.
        /// </summary>
        public bool TimerFinished()
        {
            bool state = false;
            if (_customTimerCnt <= 0)
                state = true;
            return state;
        }

        #endregion

    }
}
