/*
 * Acid smoke trap that arms itself as soon as it is initialized. It plays a smoke particle system
 * and, after a chain of timers, deals AcidSmoke weapon damage of radius 65 at its raycast position
 * on repeated timer ticks. After 84 hits Disarm hides every visual state, clears the timers and
 * stops the smoke. Clip IDs of NPCs whose names contain "Ozk" are added to the weapon's MaskId on
 * each Use.
 */
using GameObjectManager = Assets.Scripts.Core.GameObjectManager;
namespace Assets.Scripts.SceneObjects
{
    using Scripts.Controllers.Npc;
    using Scripts.Core;
    using Scripts.Core.Localization;
    using Scripts.Npc;
    using Scripts.Weapons;
    using UnityEngine;


    public class UObjAcidSmokeTrapAi : UObjectBase
    {

        #region Consts

        private const int DISARM_DELAY = 1000;

        #endregion

        #region Private Fields

        private GameObject _particlesEmitterContainer;
        private ParticleSystem _smokeEm;
        private int _damageCount;

        #endregion

        public override void Init(GameObject clip)
        {
            base.Init(clip);

            // Replaces the inherited Weapon, so the radius set next applies to this new instance.
            Weapon = new Scripts.Weapons.Weapon(Weapon.WeaponTypeE.AcidSmoke);
            Weapon.Radius = 65;
            _damageCount = 0;

            LoadParticlesEmiter();

            // Use is called directly from Init, so the trap is active from the start without
            // player input.
            Use();         
        }

        public override void Use()
        {
            base.Use();
            // Resetting the count here lets a repeated Use run a full 84-hit cycle again.
            _damageCount = 0;
            SetLocked(true);
            AddOzkToMaskId();

            Activate();
          }

        #region Public Methods

        public void Activate()
        {

            Used.SetActive(false);
            HighLight.SetActive(false);
            Normal.SetActive(false);
            Active.SetActive(true);

            ShowForcedUObjTypeAnimation(UObjTypeAnimationE.UObjExplosionTimerSign.ToString());

            PlayParticleEmiter();
            // Timers are nested: 50 units, then STANDART_DELAY, and only then the InflictDamage
            // timer with period 7, added with false where the two outer timers pass true.
            AddTimer(50, () => AddTimer(STANDART_DELAY, () => AddTimer(7, InflictDamage, false), true), true);
        }

        #endregion

        #region Private Methods

        private void InflictDamage()
        {

            _damageCount++;
            DamageController.PlayDamageInPosition(GetRaycastPosition(), Weapon, null);
                
            // This count is the only stop condition; Disarm's DeleteTimers is what ends the damage
            // ticks.
            if (_damageCount >= 84)
            {
               Disarm();
            }
        }

        private void AddOzkToMaskId()
        {
            var ozkList = NpcController.GetNpcListByNamePart("Ozk");
            // The NPC list is read at the moment of Use, so NPCs matching "Ozk" that appear later
            // are not added.
            ozkList.ForEach(npc => { Weapon.MaskId.Add(npc.GetNpcCompsData().Clip.GetInstanceID());  }); 
        }

        public void Disarm()
        {
            HighLight.SetActive(false);
            Normal.SetActive(false);
            Active.SetActive(false);
            Used.SetActive(false);

           DeleteTimers();
           StopParticleEmiter();

            HideForcedUObjTypeAnimation();
        }

        private void OnDestroy()
        {
            Destruct();
            // The smoke is deactivated before its container is destroyed, and the reference is
            // cleared afterwards.
            _smokeEm.gameObject.SetActive(false);
            GameObjectManager.GOManager.Destroy(_particlesEmitterContainer);
            _smokeEm = null;
        }

        #endregion

        #region Partical Methods

        private void LoadParticlesEmiter()
        {
            _particlesEmitterContainer = GameObjectManager.GOManager.GetChildByName(Clip, "ParticlesEmitterContainer");
            _smokeEm = GameObjectManager.GOManager.GetChildByName(_particlesEmitterContainer, "psAcidSmoke").GetComponent<ParticleSystem>();
        }

        private void PlayParticleEmiter()
        {
            _smokeEm.Play(true);
        }

        private void StopParticleEmiter()
        {
            _smokeEm.Stop(true);
        }

        #endregion
    }
}
