/*
 * Billboard trap that cycles random advertising clips and, once armed, explodes near any live
 * target. Init starts a player search and, after DELAY, LaunchSearchVictimProcess replaces it with
 * a search for anything alive that calls Explosion. Explosion shows the Used animation, whose
 * animation events deal GasExplosion damage of radius 40 through the private _weapon rather than
 * the inherited Weapon.
 */
using System;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Weapons;
using UnityEngine;
using GameObjectManager = Assets.Scripts.Core.GameObjectManager;

namespace Assets.Scripts.SceneObjects
{
    using Assets.Scripts.Weapons;

    public class UObjBillboardActiveAi : UObjectBase
    {
        #region Consts

        private const int DELAY = 200;
        private const int WEAPON_RADIUS = 40;

        #endregion

        #region Private Fields

        private tk2dSpriteAnimator _advertisingAnim;
        private tk2dSpriteAnimator _usedAnim;
        private tk2dSpriteAnimator _animation;
        private int _currentClip;
        /// <summary>
        /// Kept separate from the inherited Weapon; it is the weapon Explosion uses.
        /// </summary>
        private Weapon _weapon;

        #endregion

        public override void Init(GameObject clip)
        {
            base.Init(clip);
            _weapon = new Weapon(Weapon.WeaponTypeE.GasExplosion);
            _weapon.Radius = WEAPON_RADIUS;

            ActivationRadius = 30f;
            _advertisingAnim = GameObjectManager.GOManager.GetChildByName(Normal, "Advertising").GetComponent<tk2dSpriteAnimator>();
            _usedAnim = Used.GetComponent<tk2dSpriteAnimator>();

            AddTimer(RefreshRateSearch, SearchPlayerInRange, false);
            SearchMask = 6656;

            SetScoreOnKill(23, Lang.Transl("explosion"));

            Normal.SetActive(true);
            StatusBarText = Lang.Transl("mar object");

            // Arms the trap after DELAY timer units; any timers added before then are removed when
            // it fires.
            AddTimer(DELAY, LaunchSearchVictimProcess);

            ShowForcedUObjTypeAnimation(UObjTypeAnimationE.UObjExplosionTimerSign.ToString());

            // The first random clip starts only when the current advertising clip finishes.
            _advertisingAnim.AnimationCompleted = (a, b) => PlayRandomClip();

            // Deactivate is called last, after the timers and handlers above are set.
            Deactivate();
        
        }

        public override void Use()
        {
            base.Use();
        }

        /// <summary>
        /// Picks a random clip that differs from the current one and is not "Explode". For example,
        /// with clips [A, Explode, B] and _currentClip 0, the loop draws until it gets index 2. The
        /// completion handler is then set again so the cycle continues.
        /// </summary>
        private void PlayRandomClip()
        {
            int randomClip = 0;

            // randomClip starts at 0, so when the current clip is 0 the loop always draws at least
            // once.
            while (_currentClip == randomClip || _advertisingAnim.Library.clips[randomClip].name == "Explode")
            {
                randomClip = UnityEngine.Random.Range(0, _advertisingAnim.Library.clips.Length);
            }

            _currentClip = randomClip;
            _advertisingAnim.Play(_advertisingAnim.Library.clips[randomClip]);
            _advertisingAnim.AnimationCompleted = (a, b) => PlayRandomClip();
        }

        public void LaunchSearchVictimProcess()
        {
            // Removes every timer on this object, including the player search started in Init.
            DeleteTimers();
            OnLiveNearbyList.Add(Explosion);
            AddTimer(RefreshRateSearch, SearchAnyLiveInRange, false);
        }

        public void Explosion()
        {
            Used.SetActive(true);
            HighLight.SetActive(false);
            Normal.SetActive(false);

            // Stops the live search so Explosion runs once.
            DeleteTimers();

            // Damage is dealt on the Used animation's event frame rather than immediately, and
            // once for each event the animation triggers.
            _usedAnim.AnimationEventTriggered = (a, b, c) =>
            {
                DamageController.PlayDamageInPosition(GetRaycastPosition(), _weapon);
            };

            HideForcedUObjTypeAnimation();
        }

        private void OnDestroy()
        {
            Destruct();
        }
    }
}
