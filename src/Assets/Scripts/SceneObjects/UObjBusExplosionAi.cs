/*
 * Bus bomb that, once used, plays a sound and after STANDART_DELAY waits for a living target other
 * than the player. It then explodes with a gas-explosion weapon of radius 80. Init starts the
 * player search with activation radius 80, and Use starts the sound and the delay.
 * LaunchSearchVictimProcess registers Explosion in OnLiveNearbyList and starts
 * SearchAnyLiveInRange. Explosion stops the sound and deals damage at once at the raycast
 * position.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Weapons;
using UnityEngine;
using GameObjectManager = Assets.Scripts.Core.GameObjectManager;

namespace Assets.Scripts.SceneObjects
{
    public class UObjBusExplosionAi : UObjectBase
    {
        private const int DELAY = 400;
        private const int WEAPON_RADIUS = 80;
        private tk2dSpriteAnimator _animation;

        #region ABSTRACT_METHODS

        public override void Init(GameObject clip)
        {
            base.Init(clip);
            _animation = GameObjectManager.GOManager.GetChildByName(gameObject, "Active").GetComponent<tk2dSpriteAnimator>();
            Weapon = new Weapon(Weapon.WeaponTypeE.GasExplosion);
            Weapon.Radius = WEAPON_RADIUS;
            ActivationRadius = 80;
            AddTimer(RefreshRateSearch, SearchPlayerInRange);
            SearchMask = 1 << 9 | 1 << 10;
            SetScoreOnKill(23, Core.Localization.Lang.Transl("explosion"));
            Normal.SetActive(true);
            SetUObjTypeAnimation(UObjTypeAnimationE.UObjTargetSign.ToString());
            StatusBarText = Core.Localization.Lang.Transl("mar object");
        }

        public override void Use()
        {
            base.Use();
            HighLight.SetActive(false);
            AudioController.Instance.PlayAudio(useActiveSound, AudioController.ChannelTypeE.Effects, true);
            // The sound is attached to Clip; Explosion stops the same useActiveSound.
            AudioController.Instance.SetSoundProps(useActiveSound, Clip.transform.position, 100, 50, Clip);
            AddTimer(STANDART_DELAY, LaunchSearchVictimProcess, true);
            ShowForcedUObjTypeAnimation(UObjTypeAnimationE.UObjExplosionTimerSign.ToString());
        }
        #endregion

        #region SPECIAL_METHODS
        public void LaunchSearchVictimProcess()
        {
            // Clears earlier timers, including the player search from Init, before the victim
            // search starts.
            DeleteTimers();
            ObjectIdMask.Add(NpcController.GetPlayerId());
            OnLiveNearbyList.Add(Explosion);
            AddTimer(RefreshRateSearch, SearchAnyLiveInRange);
        }

        public void Explosion()
        {
            Used.SetActive(true);
            HighLight.SetActive(false);
            Normal.SetActive(false);
            Active.SetActive(false);
            // Stops the repeating search so the explosion happens once.
            DeleteTimers();
            AudioController.Instance.StopAudio(useActiveSound);
            DamageController.PlayDamageInPosition(GetRaycastPosition(), Weapon, null);
            HideForcedUObjTypeAnimation();
        }

        #endregion

        //----------Очистка и сборка мусора--------------
        
        private void OnDestroy()
        {
            Destruct();
        }
    }
}
