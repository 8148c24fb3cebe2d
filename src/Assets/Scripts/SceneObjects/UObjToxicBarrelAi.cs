/*
 * Burning barrel into which the player pushes a victim. Use calls Explosion, which damages NPCs
 * between the player and the barrel. If no one died, the trap is reactivated. Otherwise a scream
 * plays, nearby NPCs run away, and after a delay the victim's body is hidden behind the burn
 * animation before the barrel resets. A search timer started in Init runs the base player-range
 * search.
 */
using UnityEngine;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Core;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Npc;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.UObjects;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Weapons; 

namespace Assets.Scripts.SceneObjects
{
	public class UObjToxicBarrelAi : UObjectBase
	{
		private tk2dSpriteAnimator InProgressAnimation;
		private GameObject particlesEmitter;

		public UObjToxicBarrelAi() : base()
		{

		}

		public override void Init(GameObject clip)
		{
			base.Init (clip);

			Weapon = new Weapon(Weapon.WeaponTypeE.KillAndHideBodyAfterFallAndCarriedBody, new Vector2());
			Weapon.Radius = 20;
			// RefreshRateSearch and SearchPlayerInRange come from the base class; the false flag
			// is passed through unchanged.
			AddTimer (RefreshRateSearch, SearchPlayerInRange, false);
			SearchMask = 6656;
			SetUObjTypeAnimation (UObjTypeAnimationE.UObjTargetSign.ToString ());

			InProgressAnimation = GOManager.GetChildByName (Clip, "InProgress").GetComponent<tk2dSpriteAnimator> ();
			particlesEmitter = GOManager.GetChildByName (Clip, "ParticlesEmitter") ;
			// The burn clip stays hidden until LaunchAnimation, while the flame particles are on
			// from the start.
			InProgressAnimation.gameObject.SetActive (false);
			SetScoreOnKill(23, Lang.Transl("barrel explosion"));
			Normal.SetActive (true);
			StatusBarText = Lang.Transl("push man into the fire");
			particlesEmitter.SetActive (true);
		}


		public override void Use()
		{
			base.Use();
			Explosion ();
		}


		public void Explosion()
		{
			//Player weapon
			Weapon.MaskId.Add(NpcController.GetPlayerId ());
			//Destory all victims on fire. Found player included
			bool isAnyKill = CheckVictimBetweenPlayerAndTrapAndInflictDamage();

			//Reactivate segment of road
			if (!isAnyKill) 
			{
				// With no kill the trap is reactivated and the fire sound keeps playing, because
				// the stop call below is skipped.
				Reactivate ();
				return ;
			}

			//Play burn scream
			if (Weapon.LastVictim != null) 
			{
				AudioController.Instance.PlayAudio(Weapon.LastVictim.GetBurningVictimScream(),AudioController.ChannelTypeE.Effects);
				AudioController.Instance.SetSoundProps (Weapon.LastVictim.GetBurningVictimScream (), Clip.transform.position, 100, 50);
				//Notify People
				LaunchNewBeheviourToNpcList(BehaviourController.TreeBehE.RunAwayFromCrimeBeh);
				//Continue Animation
				AddTimer(20, LaunchAnimation);
			}
			else 
			{
				NpcController.GetPlayer ().GetDialogController ().ShowDialogTextAndRemoveOnTimer (Lang.Transl("I need a victim"));
			}
			AudioController.Instance.StopAudio (AudioController.Instance.S_FIRE);
		}

		void OnDestroy()
		{
			Destruct ();
		}


		private void LaunchAnimation()
		{
			//Hide victim body
			Weapon.LastVictim.BaseAiComp.HideBody ();
			InProgressAnimation.gameObject.SetActive (true);
			InProgressAnimation.Play ();
			// The handler is assigned, so each burn replaces the previous one. Reset runs only
			// when the clip finishes.
			InProgressAnimation.AnimationCompleted = delegate 
			{
				InProgressAnimation.gameObject.SetActive (false);
				Reset ();
			};

		}
	}
}
