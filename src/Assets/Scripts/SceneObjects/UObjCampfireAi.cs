/*
 * Campfire that kills a victim pushed into it. Init sets up a kill-and-hide weapon of radius 20, a
 * hidden in-progress animation and the particles, then calls ActivateTrap. Use calls Explosion.
 * With no victim between player and fire, the trap is reactivated and armed again. Otherwise
 * nearby NPCs flee, the burning scream plays, and LaunchAnimation hides the body and plays
 * InProgress, whose end calls Disarm.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Npc;
using Assets.Scripts.Weapons;
using UnityEngine;
using GameObjectManager = Assets.Scripts.Core.GameObjectManager;

namespace Assets.Scripts.SceneObjects
{
    /// <summary>
    /// Fire. Burns to death.
    /// </summary>
    public class UObjCampfireAi : UObjectBase
    {
        /// <summary>
        /// Also used as the delay, in timer units, before LaunchAnimation runs.
        /// </summary>
        private const int weaponRadius = 20;
        private tk2dSpriteAnimator InProgressAnimation;
        private GameObject particlesEmitter;
        private GameObject activeHighlight;
        private bool waitForVictim;

        public override void Init(GameObject clip)
        {
            base.Init(clip);
            Weapon = new Weapon(Weapon.WeaponTypeE.KillAndHideBodyAfterFallAndCarriedBody);
            Weapon.Radius = weaponRadius;
            SetUObjTypeAnimation(UObjTypeAnimationE.UObjTargetSign.ToString());
            InProgressAnimation = GameObjectManager.GOManager.GetChildByName(Clip, "InProgress").GetComponent<tk2dSpriteAnimator>();
            InProgressAnimation.gameObject.SetActive(false);
            activeHighlight = GameObjectManager.GOManager.GetChildByName(Clip, "ActiveHighlight");
            particlesEmitter = GameObjectManager.GOManager.GetChildByName(Clip, "ParticlesEmitter");
            SetScoreOnKill(23, Core.Localization.Lang.Transl("burning"));
            Normal.SetActive(true);
            StatusBarText = Core.Localization.Lang.Transl("push man into the fire");
            particlesEmitter.SetActive(true);
            ActivateTrap();
        }

        #region ABSTRACT_METHODS

        public override void Use()
        {
            base.Use();
            Explosion();
        }
        #endregion

        private void ActivateTrap()
        {
            Active.SetActive(true);
            AudioController.Instance.PlayAudio(AudioController.Instance.S_FIRE, AudioController.ChannelTypeE.Effects, true);
            AudioController.Instance.SetSoundProps(AudioController.Instance.S_FIRE, Clip.transform.position, 100, 50, null);
            // The player id is added to both ObjectIdMask and Weapon.MaskId; Explosion adds it to
            // the weapon mask again before each check.
            ObjectIdMask.Add(NpcController.GetPlayerId());
            Weapon.MaskId.Add(NpcController.GetPlayerId());
        }

        #region SPECIAL_METHODS

        public void Explosion()
        {
            Weapon.MaskId.Add(NpcController.GetPlayerId());
            var victimExistInTrapRadius = CheckVictimBetweenPlayerAndTrapAndInflictDamage();
            if (!victimExistInTrapRadius) 
            {
                // After Reactivate, ActivateTrap shows Active again and replays the fire sound, so
                // the fire stays live for another attempt.
                Reactivate();
                ActivateTrap();
                return;
            }
            // Starts RunAwayFromCrimeBeh for the NPC list so bystanders flee the burning.
            LaunchNewBeheviourToNpcList(BehaviourController.TreeBehE.RunAwayFromCrimeBeh, 40);
            if (Weapon.LastVictim != null)
            {
                AudioController.Instance.PlayAudio(Weapon.LastVictim.GetBurningVictimScream(), AudioController.ChannelTypeE.Effects);
                AudioController.Instance.SetSoundProps(Weapon.LastVictim.GetBurningVictimScream(), Clip.transform.position, 100, 50, null);
            }
            Normal.SetActive(false);
            Active.SetActive(true);
            HighLight.SetActive(false);
            AddTimer(weaponRadius, LaunchAnimation, true);
            // The fire sound stops only once a victim is in the fire.
            AudioController.Instance.StopAudio(AudioController.Instance.S_FIRE);
        }
        #endregion

        //----------Очистка и сборка мусора--------------
        
        private void OnDestroy()
        {
            Destruct();
        }

        #region SPECIAL_METHODS
        private void ChangeHighlight()
        {
            // Reassigns HighLight so later HighLight toggles act on the ActiveHighlight child.
            HighLight = activeHighlight;
        }

        public void Disarm()
        {
            Used.SetActive(true);
            Normal.SetActive(false);
            Active.SetActive(false);
            InProgressAnimation.gameObject.SetActive(false);
            // Disarm leaves only Used visible and stops the particles; nothing in this class arms
            // the fire again afterwards.
            particlesEmitter.SetActive(false);
        }

        private void LaunchAnimation()
        {
            if (Weapon.LastVictim != null) Weapon.LastVictim.BaseAiComp.HideBody();
            InProgressAnimation.gameObject.SetActive(true);
            // Disarm waits until the InProgress clip finishes.
            InProgressAnimation.AnimationCompleted = delegate(tk2dSpriteAnimator a, tk2dSpriteAnimationClip b) { Disarm(); };
        }

        #endregion
    }
}
