/*
 * Base class for a spawned weapon object. Create loads the resource, attaches a collision
 * listener, swaps the placeholder Fist weapon for the descriptor's profile and registers
 * UpdateClipObject with FrameCreator. Each update runs the timers and then fixes the clip's z.
 * Destruct unregisters the update, drops timers and tasks, and destroys the clip.
 */
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Core;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.TaskManager;
using Assets.Scripts.Npc;
using UnityEngine;

namespace Assets.Scripts.Weapons
{
    public abstract class WeaponInstBase
    {
        public GameObject Clip;
        protected WeaponInstDescriptior instData;
        protected WeaponInstCollisionListener CollisionListenerComp;
        private bool _isDestructed;
        public abstract void CollisionImpulse(Collision coll);
        private System.Collections.Generic.List<TimerCustom> _timerList = new System.Collections.Generic.List<TimerCustom>();

        protected TaskExecutor TaskManager = new TaskExecutor();

        /// <summary>
        /// This Fist weapon is a placeholder that remains if the resource fails to load.
        /// </summary>
        protected Weapon WeaponDamage = new Weapon(Weapon.WeaponTypeE.Fist);

        private bool _updateZindex = true;

        protected WeaponInstBase()
        {

        }

        public virtual void Create(WeaponInstDescriptior instDescriptor)
        {
            instData = instDescriptor;
            // Path is an enum, so this loads, for example, "Weapons/GrenadeInst".
            Clip = Core.GameObjectManager.GOManager.LoadFromResources("Weapons/" + instDescriptor.Path, null);
            if (Clip == null)
            {
                Debug.Log("Clip is null: Weapons/" + instDescriptor.Path);
                return;
            }
            // The listener forwards collisions only after Init receives this instance. Until then
            // its null check drops them.
            CollisionListenerComp = Clip.AddComponent<WeaponInstCollisionListener>();
            WeaponDamage = new Weapon(instData.DamageType);
            FrameCreator.AddFixed(UpdateClipObject, 0);
        }

        public virtual void AddMaskToWeapon(System.Collections.Generic.List<int> maskList)
        {
            // The caller's list is stored itself, not a copy, so later changes on either side show
            // in both.
            WeaponDamage.MaskId = maskList;
        }

        private void UpdateClipObject()
        {
            // A timer callback may call Destruct. Breaking here, and returning below, keeps the
            // loop and the z update away from the nulled clip. Count is re-read on each pass, so
            // timers added by a callback run in the same pass.
            for (int i = 0; i < _timerList.Count; i++)
            {
                _timerList[i].ProcessTimer();
                if (_isDestructed)
                {
                    break;
                }
            }
            if (_isDestructed)
            {
                return;
            }
            if (_updateZindex)
            {
                float z = Core.GameObjectManager.GOManager.FixZIndex(Clip.transform);
                Core.GameObjectManager.GOManager.SetZ(Clip, z, false);
            }
        }

        public void AddTimer(int cnt, System.Action onComplete, bool nullAfterComplete = true)
        {
            var timer = new TimerCustom();
            timer.InitTimer(cnt, onComplete, nullAfterComplete);
            _timerList.Add(timer);
        }

        public void DeleteTimers()
        {
            _timerList.Clear();
        }

        public virtual void Destruct()
        {
            FrameCreator.RemoveFixed(UpdateClipObject);
            DeleteTimers();
            TaskManager.Clean();
            TaskManager.Destruct();
            Object.Destroy(Clip);
            _isDestructed = true;
            Clip = null;
        }
    }
}

public class WeaponInstCollisionListener : MonoBehaviour
{
    private Assets.Scripts.Weapons.WeaponInstBase _baseInstComp;

    public void Init(Assets.Scripts.Weapons.WeaponInstBase baseInstComp)
    {
        _baseInstComp = baseInstComp;
    }

    private void OnCollisionEnter(Collision c)
    {
        if (_baseInstComp != null)
        {
            _baseInstComp.CollisionImpulse(c);
        }
    }
}
