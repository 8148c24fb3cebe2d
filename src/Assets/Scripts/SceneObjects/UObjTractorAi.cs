/*
 * Old tractor that, once used, shakes and blows blinding smoke around its raycast point until a
 * fixed delay runs out. Use starts the smoke emitter, a repeating update timer, the completion
 * timer and the engine sounds. OnComplete deletes every timer, which ends the shaking and smoke
 * damage, then stops the looping tractor sound and the emitter.
 */
using UnityEngine;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.ParticlesSystem;
using Assets.Scripts.Weapons;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Controllers.Audio;
using Holoville.HOTween;

namespace Assets.Scripts.SceneObjects
{
	public class UObjTractorAi : UObjectBase
	{
		/// <summary>
		/// Signed step for the shake. Flipping its sign each update moves Normal up 1 and then back
		/// down 1, so from y0 the height alternates y0+1, y0, y0+1.
		/// </summary>
		private float _shift = 1f;
		private ZennerelEmitter _emmiter;
		private const int DELAY = 2000;

		public UObjTractorAi() 
		{

		}

		public override void Init(GameObject clip)
		{
			base.Init(clip);
			StatusBarText = Lang.Transl("Start The Engine");
			SetUObjTypeAnimation(UObjTypeAnimationE.UObjTargetSign.ToString());
			_emmiter = GOManager.GetChildByName(Active, "Smoke").GetComponent<ZennerelEmitter>();
		}

		private void ShakeTractor()
		{
			SetY(Normal, _shift);
			//Shake
			_shift *= -1;
		}

		
		private void SetY(GameObject _go, float pos)
		{
			// Adds pos to the world y instead of assigning it.
			Vector3 vector = _go.transform.position;
			vector.y += pos;
			_go.transform.position = vector;
		}

	

		public override void Use()
		{
			base.Use();
			HighLight.SetActive (false);
			_emmiter.PlayEmitter();
			// UpdateTractor runs with a delay value of 3. The 60 timer below switches from the
			// start sound to the looping engine sound.
			AddTimer (3, UpdateTractor, false);
			AddTimer(DELAY, OnComplete);
			//Sounds
			AudioController.Instance.PlayAudio(AudioController.Instance.S_OLD_CAR_START, AudioController.ChannelTypeE.Effects, false, true);
			AudioController.Instance.SetSoundProps (AudioController.Instance.S_OLD_CAR_START, Clip.transform.position, 200, 50, Clip);

			AddTimer(60, delegate {
				AudioController.Instance.PlayAudio(AudioController.Instance.S_TRACTOR, AudioController.ChannelTypeE.Effects, true, true);
				AudioController.Instance.SetSoundProps (AudioController.Instance.S_TRACTOR, Clip.transform.position, 200, 50, Clip);
			});


		}

		private void UpdateTractor()
		{
			ShakeTractor ();
			ApplyEffectDecreaseRadius ();
		}

		private void ApplyEffectDecreaseRadius()
		{
			// A fresh weapon is built each update, so nothing from earlier smoke hits carries
			// over.
			Weapon smokeKill = new Weapon(Weapon.WeaponTypeE.BlindingSmoke, new Vector2());
			DamageController.PlayDamageInPosition (GetRaycastPosition(), smokeKill);
		}

		private void OnComplete()
		{
			// Deleting timers first stops UpdateTractor, so Normal stays wherever the last shake
			// left it.
			DeleteTimers ();
			AudioController.Instance.StopAudio (AudioController.Instance.S_TRACTOR);
			_emmiter.StopEmitter();
		}

		void OnDestroy()
		{
			Destruct ();
		}
	}
}
