/*
 * Billboard trap that cycles random advertising clips until it is used, then waits for a living
 * target other than the player and explodes. Init sets up a gas-explosion weapon of radius 40, the
 * player-range search and the clip-cycling callback. Use schedules LaunchSearchVictimProcess after
 * DELAY. That method starts a search for any living target with Explosion registered in
 * OnLiveNearbyList. Explosion shows the Used object and hands the damage to that animator's event.
 */
using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Weapons;
using UnityEngine;
using Assets.Scripts.Core;
using Assets.Scripts.Core.Localization;
using GameObjectManager = Assets.Scripts.Core.GameObjectManager;

namespace Assets.Scripts.SceneObjects
{
    public class UObjBillboardAi : UObjectBase
    {
        private const int DELAY = 200;
        private const int WEAPON_RADIUS = 40;
        private tk2dSpriteAnimator _advertisingAnim;
        private tk2dSpriteAnimator _usedAnim;
        private tk2dSpriteAnimator _animation;
        private int _currentClip;

        #region ABSTRACT_METHODS

        public override void Init(GameObject clip)
        {
            base.Init(clip);
            Weapon = new Weapon(Weapon.WeaponTypeE.GasExplosion);
            Weapon.Radius = WEAPON_RADIUS;
            ActivationRadius = 30;
            // The "Advertising" child under Normal is the animator that PlayRandomClip drives; its
            // completion callback chains into the next random clip.
            _advertisingAnim = GameObjectManager.GOManager.GetChildByName(Normal, "Advertising").GetComponent<tk2dSpriteAnimator>();
            _usedAnim = Used.GetComponent<tk2dSpriteAnimator>();
            AddTimer(RefreshRateSearch, SearchPlayerInRange);
            SearchMask = 1 << 9 | 1 << 10;
            SetScoreOnKill(23, Lang.Transl("explosion"));
            Normal.SetActive(true);
            SetUObjTypeAnimation(UObjTypeAnimationE.UObjTargetSign.ToString());
            StatusBarText = Lang.Transl("mar object");
            _advertisingAnim.AnimationCompleted = delegate(tk2dSpriteAnimator a, tk2dSpriteAnimationClip b) { PlayRandomClip(); };
        }

        public override void Use()
        {
            base.Use();
            HighLight.SetActive(false);
            AddTimer(DELAY, LaunchSearchVictimProcess, true);
            ShowForcedUObjTypeAnimation(UObjTypeAnimationE.UObjExplosionTimerSign.ToString());
        }
        #endregion

        private void PlayRandomClip()
        {
            int newClipIndex = 0;
            // Loops until the index differs from the clip last played and the clip is not named
            // "Explode". Both _currentClip and newClipIndex start at 0, so the first call always
            // draws at least once. For example, with clips [A, Explode, B] and current 0, only
            // index 2 ends the loop.
            while (_currentClip == newClipIndex || _advertisingAnim.Library.clips[newClipIndex].name == "Explode")
            {
                newClipIndex = UnityEngine.Random.Range(0, _advertisingAnim.Library.clips.Length);
            }
            _currentClip = newClipIndex;
            _advertisingAnim.Play(_advertisingAnim.Library.clips[newClipIndex]);
            _advertisingAnim.AnimationCompleted = delegate(tk2dSpriteAnimator a, tk2dSpriteAnimationClip b) { PlayRandomClip(); };
        }

        #region SPECIAL_METHODS
        public void LaunchSearchVictimProcess()
        {
            // Clears the timers set so far, including the player search from Init, before the
            // victim search takes over.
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
            DeleteTimers();
            // Damage lands when the Used animation fires a frame event, at the raycast position,
            // not at the moment Explosion runs.
            _usedAnim.AnimationEventTriggered = delegate(tk2dSpriteAnimator a, tk2dSpriteAnimationClip b, int c) { DamageController.PlayDamageInPosition(GetRaycastPosition(), Weapon, null); };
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
