/*
 * A tent that burns a victim thrown into it. Init sets a weapon with radius WEAPON_RADIUS (35) and
 * a repeating SearchPlayerInRange timer, and caches the InProgress and Active animators and the
 * particle emitter. Use adds the player's id to the weapon mask and checks for a victim, resetting
 * when none is in radius. Otherwise Activation lights the tent, shows the particles and sends
 * nearby NPCs running. Only when the weapon has a last victim does the tent scream and, after 20
 * timer units, hide the body and play the burn clip.
 */
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Npc;
using Assets.Scripts.Weapons;
using Random = UnityEngine.Random;
using UnityEngine;

namespace Assets.Scripts.SceneObjects
{
	public class UObjFireTentAi : UObjectBase
	{
		bool waitForVictim;
		tk2dSpriteAnimator InProgressAnimation;
		tk2dSpriteAnimator _activeAnimation;
		GameObject particlesEmitter;
		private int WEAPON_RADIUS = 35;
		
		public override void Init( UnityEngine.GameObject clip )
		{
			base.Init( clip );
			Weapon = new Weapon( Weapon.WeaponTypeE.KillAndHideBodyAfterFallAndCarriedBody, new Vector2() );
			Weapon.Radius = WEAPON_RADIUS;
			AddTimer( RefreshRateSearch, new System.Action( SearchPlayerInRange ), false );
			
            SearchMask = 6656;
			StatusBarText = Lang.Transl( "throw a person in tent and kindle it" );
			InProgressAnimation =
				Core.GameObjectManager.GOManager.GetChildByName( gameObject, "InProgress" ).GetComponent<tk2dSpriteAnimator>();
			_activeAnimation = Core.GameObjectManager.GOManager.GetChildByName( gameObject, "Active" ).GetComponent<tk2dSpriteAnimator>();
			particlesEmitter = Core.GameObjectManager.GOManager.GetChildByName( gameObject, "ParticlesEmitter" ) ;
			InProgressAnimation.gameObject.SetActive( false ); 
			SetScoreOnKill( 23, Lang.Transl( "tent combustion" ) );
			Normal.SetActive( true );
			SetUObjTypeAnimation( UObjTypeAnimationE.UObjTargetSign.ToString() );
		}
		
		public override void Use()
		{
			base.Use(); 
            Weapon.MaskId.Add(NpcController.GetPlayerId());
            bool victimExistInTrapRadius = CheckVictimBetweenPlayerAndTrapAndInflictDamage();

            //Сбросить если нет рядом жертв
            if (!victimExistInTrapRadius)
            {
                Reset();
                return;
            }

            Activation();
		}
		
		public void Activation()
		{
			Active.SetActive( true );
			HighLight.SetActive( false );
			Normal.SetActive( false );
			particlesEmitter.SetActive( true );
			// The in-progress object is switched on here, before LaunchAnimation plays it, and
			// stays on even when there is no last victim.
			InProgressAnimation.gameObject.SetActive( true );
			// run away people
            LaunchNewBeheviourToNpcList(BehaviourController.TreeBehE.RunAwayFromCrimeBeh, 40);
		
			if (Weapon.LastVictim != null)
			{
			AudioController.Instance.PlayAudio( Weapon.LastVictim.GetBurningVictimScream(), AudioController.ChannelTypeE.Effects); 
			AudioController.Instance.SetSoundProps( Weapon.LastVictim.GetBurningVictimScream(), Clip.transform.position, 100, 50);
			//play disappear animation
			AddTimer( 20, new System.Action( LaunchAnimation ), true );
			}
		}
		
		private void OnDestroy()
		{
            Destruct();
		}
		
		private void LaunchAnimation()
		{
			Weapon.LastVictim.BaseAiComp.HideBody();

			InProgressAnimation.gameObject.SetActive( true );
			InProgressAnimation.Play();
			// When the clip ends, Active, the particles and the in-progress object are hidden and
			// Used is shown. Without a last victim this handler is never set, so the tent stays in
			// its burning state.
			InProgressAnimation.AnimationCompleted = ( a, b ) => {
				Normal.SetActive( false );
				Used.SetActive( true );
				Active.SetActive( false );
				particlesEmitter.SetActive( false );
				InProgressAnimation.gameObject.SetActive( false );
			};
		}
	}
}
