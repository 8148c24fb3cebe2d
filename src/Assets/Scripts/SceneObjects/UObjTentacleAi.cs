/*
 * Tentacle trap that strikes when Activate is called. Each animation event damages NPCs around the
 * raycast point and adds the kills to the Eye object's victumCount. When the clip ends, the Eye is
 * notified after a short delay. The tentacle keeps its own weapon field, separate from the base
 * Weapon, so its radius and victim count stay local.
 */
using UnityEngine;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Npc;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.UObjects;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Weapons;

namespace Assets.Scripts.SceneObjects
{
	public class UObjTentacleAi : UObjectBase
	{
		private Weapon weapon;
		private const int DELAY = 30;
		private const int WEAPON_RADIUS = 50;

		public UObjTentacleAi() : base()
		{

		}

		public override void Init(GameObject clip)
		{
			base.Init (clip);
			animationNormal = GOManager.GetChildByName (gameObject, "Normal").GetComponent<tk2dSpriteAnimator>();
			weapon = new Weapon(Weapon.WeaponTypeE.KillingHorse, new Vector2());
			weapon.Radius = WEAPON_RADIUS;
			SearchMask = 6656;
			SetUObjTypeAnimation (UObjTypeAnimationE.UObjTargetSign.ToString ());
			SetScoreOnKill (23);
			StatusBarText = Lang.Transl("Use");
			SetLocked (true);
		}

		public void Activate()
		{
			animationNormal.Play();
			// The handlers are assigned, not added, so calling Activate again replaces them
			// instead of stacking duplicate strikes.
			animationNormal.AnimationEventTriggered = delegate 
			{
				InflictDamage (); 
				CheckKilledCount ();
			};
			animationNormal.AnimationCompleted = delegate 
			{
				animationNormal.StopAndResetFrame (); 
				// After a delay value of 20 the Eye object receives EventCustom(null), which
				// chains the tentacle's finish into the Eye's logic.
				AddTimer (20, () => 
				{
					UObjectsController.GetUObjFromListByType (ObjectAiTypeE.Eye).EventCustom (null);
				});
			};
		}
			

		private void InflictDamage()
		{
			DamageController.PlayDamageInPosition(GetRaycastPosition(), weapon);
			AudioController.Instance.PlayAudio(AudioController.Instance.S_TENTACLE, AudioController.ChannelTypeE.Weapons);
			AudioController.Instance.SetSoundProps (AudioController.Instance.S_TENTACLE, Clip.transform.position, 100, 50, Clip);
		}

		private void CheckKilledCount()
		{
			if (weapon.VictimsCount > 0)
			{
				UObjectsController.GetUObjFromListByType (ObjectAiTypeE.Eye).gameObject.GetComponent<UObjEyeAi> ().victumCount += weapon.VictimsCount;
			}

			// Cleared after every strike so the next event reports only its own kills. For
			// example, 2 kills and then 1 kill add 2 and then 1, not 2 and then 3.
			weapon.VictimsCount = 0;
		}

		void OnDestroy()
		{
			Destruct ();
			weapon.Destruct ();
		}

	}
}
