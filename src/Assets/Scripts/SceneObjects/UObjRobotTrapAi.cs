/*
 * Makes a trap that, once used, electrifies the area around it and then sinks out of view. Use
 * switches the sprite to Active, starts a repeated damage tick and schedules Driving. Driving
 * tweens the object downward and, when the tween ends, stops the electricity sound, removes the
 * timers and hides Active. Until then each tick applies Weapon at the raycast position with the
 * player's id in the weapon mask.
 */
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Core.ParticlesSystem;
using Assets.Scripts.Npc;
using Assets.Scripts.Weapons;
using Holoville.HOTween;
using UnityEngine;
using Weapon = Assets.Scripts.Weapons.Weapon;

namespace Assets.Scripts.SceneObjects
{
    public class UObjRobotTrapAi : UObjectBase
    {
        private const int WEAPON_RADIUS = 15;
        private const int DELAY_DRIVING = 100;
        private const int REFRESH_DAMAGE = 5;

        private tk2dSpriteAnimator _animActive;
        private ZennerelEmitter _lightsEmmiter;

        public UObjRobotTrapAi()
        {
        }

        public override void Init(GameObject clip)
        {
            base.Init(clip);
            _animActive = GOManager.GetChildByName(gameObject, "Active").GetComponent<tk2dSpriteAnimator>();

            Weapon = new Weapon(Weapon.WeaponTypeE.InflictDamage, new Vector2())
            {
                Radius = WEAPON_RADIUS
            };

            // ActivationRadius is given the same value, 15, as the weapon radius.
            ActivationRadius = WEAPON_RADIUS;
            SetScoreOnKill(23);
            Normal.SetActive(true);
            SetUObjTypeAnimation(UObjTypeAnimationE.UObjTargetSign.ToString());
            StatusBarText = Lang.Transl("use");
        }

        public override void Use()
        {
            base.Use();
            Active.SetActive(true);
            Normal.SetActive(false);
            // Driving is scheduled after DELAY_DRIVING (100) with the third argument true, and
            // InflictDamage every REFRESH_DAMAGE (5) without it. The damage tick keeps running
            // through the delay and the slide until Driving's OnComplete calls DeleteTimers.
            AddTimer(DELAY_DRIVING, Driving, true);
            AddTimer(REFRESH_DAMAGE, InflictDamage);
            AudioController.Instance.PlayAudio(AudioController.Instance.S_ELECTRICITY, AudioController.ChannelTypeE.Effects, true);
            AudioController.Instance.SetSoundProps(AudioController.Instance.S_ELECTRICITY, Clip.transform.position, 100, 50, Clip);
        }

        private void Driving()
        {
            // This is a relative tween: localPosition moves by -500 on y over 5 seconds with
            // ease-in cubic, and each update recomputes the clip's Z from the moved transform.
            HOTween.To(transform, 5, new TweenParms().Prop("localPosition", new Vector3(0, -500, 0), true).Ease(EaseType.EaseInCubic)
            .OnComplete(() =>
            {
                AudioController.Instance.StopAudio(AudioController.Instance.S_ELECTRICITY);
                DeleteTimers();
                Active.SetActive(false);
            }).OnUpdate(() =>
            {
                GOManager.SetZ(Clip, GOManager.FixZIndex(gameObject.transform));
            }));
        }

        public void InflictDamage()
        {
            // The player's id is added before every hit, so each damage call is made with the
            // player in Weapon.MaskId.
            Weapon.MaskId.Add(NpcController.GetPlayerId());
            DamageController.PlayDamageInPosition(GetRaycastPosition(), Weapon);
        }

        private void OnDestroy()
        {
            Destruct();
        }
    }
}
