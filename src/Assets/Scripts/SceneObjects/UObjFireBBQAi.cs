/*
 * Turns a grill into a kill trap. Init sets up a weapon with radius 26 and a repeating
 * SearchPlayerInRange timer, hides the in-progress animation and leaves the Normal view showing.
 * Use adds the player's id to the weapon mask and checks for a victim. With none in radius, the
 * grill resets. Otherwise the tutorial_trap trigger fires and Explosion runs: it plays the
 * victim's scream, sends nearby NPCs running and, 20 timer units later, hides the body and plays
 * the burn animation.
 */
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.TriggerController;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Npc;
using Assets.Scripts.Weapons;
using UnityEngine;
using Random = UnityEngine.Random;
using Vector3 = UnityEngine.Vector3;
using GameObjectManager = Assets.Scripts.Core.GameObjectManager;

namespace Assets.Scripts.SceneObjects
{
	public class UObjFireBBQAi : UObjectBase
	{
		bool waitForVictim;
		tk2dSpriteAnimator InProgressAnimation;
		GameObject particlesEmitter;
		public override void Init( UnityEngine.GameObject clip )
		{
			base.Init( clip );
			Weapon = new Weapon( Weapon.WeaponTypeE.KillAndHideBodyAfterFallAndCarriedBody, new Vector2() );
			Weapon.Radius = 26;
			AddTimer( RefreshRateSearch, new System.Action( SearchPlayerInRange ), false );
			
			SearchMask = 6656;
			StatusBarText = Lang.Transl( "throw person on fire" );
		    ActivationRadius = 10;
			InProgressAnimation =
				GameObjectManager.GOManager.GetChildByName( Clip, "InProgress" ).GetComponent<tk2dSpriteAnimator>();
			particlesEmitter = GameObjectManager.GOManager.GetChildByName( Clip, "ParticlesEmitter" ) ;
			InProgressAnimation.gameObject.SetActive( false ); 
			SetScoreOnKill( 23, Lang.Transl( "explosion" ) );
			Normal.SetActive( true );
			SetUObjTypeAnimation( UObjTypeAnimationE.UObjTargetSign.ToString() );
		}
		
		public override void Use()
		{
			base.Use(); 
			// The player's id is added to Weapon.MaskId before the victim check runs, so the check
			// sees the updated mask.
			Weapon.MaskId.Add( NpcController.GetPlayerId() );
			bool victimExistInTrapRadius = CheckVictimBetweenPlayerAndTrapAndInflictDamage();
		
			//Сбросить если нет рядом жертв
			if ( !victimExistInTrapRadius )
			{
				Reset();
				return;
			}
            
			//run on fire trigger
			TriggerController.Instance.ProcessTriggerListener( "tutorial_trap" );

            // Explosion is reached only when the check reported a victim in the trap radius.
            Explosion();
		}
		
		public void Explosion()
		{
			Used.SetActive( false );
			HighLight.SetActive( false );
			Active.SetActive( false );
			
			Debug.Log( "Explosion=" + Weapon.LastVictim);
			
			// A victim can be in radius while LastVictim is null. In that case the player says a
			// victim is needed and the grill resets instead of burning.
			if (Weapon.LastVictim != null)
			{
			    AudioController.Instance.PlayAudio(Weapon.LastVictim.GetBurningVictimScream(), AudioController.ChannelTypeE.Effects); 
				AudioController.Instance.SetSoundProps(Weapon.LastVictim.GetBurningVictimScream(), Clip.transform.position, 100, 50);
			    // run away people
                LaunchNewBeheviourToNpcList(BehaviourController.TreeBehE.RunAwayFromPleopleHen, 60);
				//play disappear animation
				AddTimer( 20, new System.Action( LaunchAnimation ), true );
			}
			else
			{
				NpcController.GetPlayer().GetDialogController().ShowDialogTextAndRemoveOnTimer(Lang.Transl("I need a victim"), 50);
				Reset(); 
			}
		}
		
		/// <summary>
		/// Reads Weapon.LastVictim without a null check. The only call shown is scheduled from the
		/// branch of Explosion that has already checked it.
		/// </summary>
		private void LaunchAnimation()
		{
			Weapon.LastVictim.BaseAiComp.HideBody();
			
			InProgressAnimation.gameObject.SetActive( true );
			InProgressAnimation.Play();
			// When the burn clip ends, Used replaces Normal and the in-progress object is hidden
			// again, leaving the grill in its spent state.
			InProgressAnimation.AnimationCompleted = ( a, b ) => {
				Normal.SetActive( false );
				Used.SetActive( true );
				InProgressAnimation.gameObject.SetActive( false );
			};
		}

		private void OnDestroy()
		{
            Destruct();
		}
	}
}
