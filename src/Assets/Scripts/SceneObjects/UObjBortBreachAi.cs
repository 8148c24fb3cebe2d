/*
 * Ship-side trap that throws a victim overboard to a shark. Use shows Active and calls
 * InflictDamage at once. If CheckVictimBetweenPlayerAndTrapAndInflictDamage finds no victim, the
 * trap is reactivated. Otherwise the shark plays, and 20 timer units later the last victim's body
 * is hidden and use is blocked. After RELOAD_TIME, Reload makes the trap usable again.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Npc;
using Assets.Scripts.Weapons;
using UnityEngine;

namespace Assets.Scripts.SceneObjects
{
    public class UObjBortBreachAi : UObjectBase
    {
        /// <summary>
        /// Delay, in timer units, between the body being hidden and the trap becoming usable again.
        /// </summary>
        public const int RELOAD_TIME = 100;
        private tk2dSpriteAnimator sharkAnimator;

        #region ABSTRACT_METHODS
        public override void Init(GameObject clip)
        {
            base.Init(clip);
            Weapon = new Weapon(Weapon.WeaponTypeE.KillAndHideBodyAfterFallAndCarriedBody);
            Weapon.SoundString = AudioController.Instance.S_SHARK_ATTACK;
            Weapon.Radius = 25;
            AddTimer(RefreshRateSearch, SearchPlayerInRange);
            SearchMask = 1 << 9 | 1 << 10;
            StatusBarText = Core.Localization.Lang.Transl("throw person from the bort");
            SetScoreOnKill(23, Core.Localization.Lang.Transl("person is falling"));
            SetUObjTypeAnimation(UObjTypeAnimationE.UObjTargetSign.ToString());
            sharkAnimator = Active.GetComponent<tk2dSpriteAnimator>();
            Normal.SetActive(false);
        }

        public override void Use()
        {
            base.Use();
            HighLight.SetActive(false);
            Active.SetActive(true);
            InflictDamage();
        }
        #endregion

        #region SPECIAL_METHODS

        public void InflictDamage()
        {
            // The player id goes into the weapon's mask before the check, which also deals the
            // damage.
            Weapon.MaskId.Add(NpcController.GetPlayerId());
            var victimExistInTrapRadius = CheckVictimBetweenPlayerAndTrapAndInflictDamage();
            // With no victim, Reactivate restores the trap and no animation or reload is
            // scheduled.
            if (!victimExistInTrapRadius) {
                Reactivate();
                return;
            }
            
            if (sharkAnimator != null) sharkAnimator.Play();
            AddTimer(20, LaunchAnimation, true);
        }

        private void LaunchAnimation()
        {
            if (Weapon.LastVictim != null) Weapon.LastVictim.BaseAiComp.HideBody();
            // CanUse stays false for RELOAD_TIME, blocking reuse while the shark sequence
            // finishes.
            CanUse = false;
            AddTimer(RELOAD_TIME, Reload, true);
        }

        private void Reload()
        {
            Used.SetActive(false);
            Reset();
            // Normal is switched off after Reset, matching Init, which also leaves it hidden.
            Normal.SetActive(false);
            CanUse = true;
        }

        #endregion

        //----------Очистка и сборка мусора--------------

        private void OnDestroy()
        {
            Destruct();
        }
    }
}
