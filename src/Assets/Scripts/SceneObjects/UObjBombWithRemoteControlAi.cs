/*
 * Remote bomb that beeps from setup and goes off by itself after STANDART_DELAY by calling Use.
 * Explosion runs two damage passes from the bomb's position: a bomb blast with radius 30, then a
 * silent group stun with radius 50. It fires the "bomb" trigger between the two passes. The
 * particle helpers look up an optional emitter under the clip.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game.TriggerController;
using Assets.Scripts.Core;
using Assets.Scripts.Core.ParticlesSystem;
using Assets.Scripts.Weapons;
using UnityEngine;
using GameObjectManager = Assets.Scripts.Core.GameObjectManager;

namespace Assets.Scripts.SceneObjects
{
    public class UObjBombWithRemoteControlAi : UObjectBase
    {

        GameObject ParticlesEmitterContainer;
        ZennerelEmitter zennerelEmiter;
        #region ABSTRACT_METHODS
        public override void Init(GameObject clip)
        {
            base.Init(clip);
            Weapon = new Weapon(Weapon.WeaponTypeE.BombExplosion);
            Weapon.Radius = 30;
            SearchMask = 1 << 9 | 1 << 10;
            SetScoreOnKill(30, Core.Localization.Lang.Transl("bomb explosion"));
            Normal.SetActive(true);

			AudioController.Instance.PlayAudio(AudioController.Instance.S_BOMB_BEEP, AudioController.ChannelTypeE.Effects, true);
            // The beep is tied to Clip at its position; Explosion stops this same sound id.
            AudioController.Instance.SetSoundProps(AudioController.Instance.S_BOMB_BEEP, Clip.transform.position, 100, 50, Clip);

            controlledRemotely = true;
            ShowForcedUObjTypeAnimation(UObjTypeAnimationE.UObjExplosionTimerSign.ToString());
            // The bomb uses itself after the delay, so no further action is needed for it to go
            // off.
            AddTimer(STANDART_DELAY, Use, true);
        }

        public override void Use()
        {
            base.Use();
            Explosion();
        }
        #endregion

        #region SPECIAL_METHODS
        public void Explosion()
        {
            Used.SetActive(true);
            HighLight.SetActive(false);
            Normal.SetActive(false);
            Active.SetActive(false);
			AudioController.Instance.StopAudio(AudioController.Instance.S_BOMB_BEEP);
            // First pass uses the BombExplosion weapon with radius 30.
            DamageController.PlayDamageInPosition(Clip.transform.position, Weapon, null);
            TriggerController.Instance.ProcessTriggerListener("bomb", string.Empty, 1);
            // Weapon is replaced for the second pass and stays the stunning weapon afterwards.
            // With these radii, a target 40 units away is outside the blast but inside the stun.
            Weapon = new Weapon(Weapon.WeaponTypeE.GroupStunning);
            Weapon.Radius = 50;
            // Both sound strings are emptied so the stun pass adds no sound over the blast.
            Weapon.SoundString = new[] { string.Empty, string.Empty };
            DamageController.PlayDamageInPosition(Clip.transform.position, Weapon, null);
            HideForcedUObjTypeAnimation();
        }
        #endregion

        //----------Очистка и сборка мусора--------------

        private void OnDestroy()
        {
            Destruct();
        }

        private void LoadParticlesEmiter()
        {
            ParticlesEmitterContainer = GameObjectManager.GOManager.GetChildByName(Clip, "ParticlesEmitterContainer");
            // The container is optional. Without it, zennerelEmiter stays null and
            // PlayParticleEmiter does nothing.
            if (ParticlesEmitterContainer != null)
            {
                zennerelEmiter = GameObjectManager.GOManager.GetChildByName(ParticlesEmitterContainer, "ParticlesEmitter").GetComponent<ZennerelEmitter>();
            }      
        }

        private void PlayParticleEmiter()
        {
            if (zennerelEmiter != null)
            {
                zennerelEmiter.PlayEmitter();
            }
        }
    }
}
