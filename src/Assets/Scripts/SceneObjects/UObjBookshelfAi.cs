/*
 * Bookshelf trap that, once used, shows its "Active" animation and after STANDART_DELAY waits for
 * a living target other than the player. It then knocks that target down with the Bookshelf
 * weapon, radius 15. Init starts the player-range search. Use swaps Normal for the Active child
 * and schedules LaunchSearchVictimProcess. InflictDamage shows Used and deals damage at the
 * raycast position.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.UObjects;
using Assets.Scripts.Core;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Weapons;
using UnityEngine;
using GameObjectManager = Assets.Scripts.Core.GameObjectManager;

namespace Assets.Scripts.SceneObjects
{
    public class UObjBookshelfAi : UObjectBase
    {
        private tk2dSpriteAnimator _bookshelfActiveComp;

        public override void Init(GameObject clip)
        {
            base.Init(clip);
            // The Active child is looked up from gameObject, and its object is switched on and off
            // directly in Use and InflictDamage.
            _bookshelfActiveComp = GameObjectManager.GOManager.GetChildByName(gameObject, "Active").GetComponent<tk2dSpriteAnimator>();
            Weapon = new Weapon(Weapon.WeaponTypeE.Bookshelf);
            Weapon.Radius = 15;
            ActivationRadius = 15;
            Normal.SetActive(true);
            AddTimer(RefreshRateSearch, SearchPlayerInRange);
            SetUObjTypeAnimation(UObjTypeAnimationE.UObjTargetSign.ToString());
            StatusBarText = Lang.Transl("MAR BOOKSHELF");
            SetScoreOnKill(23, string.Empty);
        }

        #region ABSTRACT_METHODS
        public override void Use()
        {
            base.Use();
            HighLight.SetActive(false);
            Normal.SetActive(false);
            _bookshelfActiveComp.gameObject.SetActive(true);
            AddTimer(STANDART_DELAY, LaunchSearchVictimProcess, true);
            PlayUseActiveSound();
            ShowForcedUObjTypeAnimation(UObjTypeAnimationE.UObjExplosionTimerSign.ToString());
        }
        #endregion

        #region SPECIAL_METHODS
        public void LaunchSearchVictimProcess()
        {
            // Stops the earlier timers, the Init player search among them, before starting the
            // search for any living target.
            DeleteTimers();
            ObjectIdMask.Add(NpcController.GetPlayerId());
            OnLiveNearbyList.Add(InflictDamage);
            AddTimer(RefreshRateSearch, SearchAnyLiveInRange);
        }

        public void InflictDamage()
        {
            Used.SetActive(true);
            HighLight.SetActive(false);
            Normal.SetActive(false);
            _bookshelfActiveComp.gameObject.SetActive(false);
            // Ends the repeating search so the damage is dealt once.
            DeleteTimers();
            DamageController.PlayDamageInPosition(GetRaycastPosition(), Weapon, null);
            HideForcedUObjTypeAnimation();
        }

        //----------Очистка и сборка мусора--------------
        private void OnDestroy()
        {
            // The animator reference is cleared before Destruct tears down the base state.
            _bookshelfActiveComp = null;
            Destruct();
        }

        #endregion
    }
}
