/*
 * A burning barrel that is armed at once. Init configures a radius-20 weapon and a repeating
 * SearchPlayerInRange timer, and takes the ActiveHighlight child's animator as animationHighLight.
 * It then calls ActivateTrap, which shows the Active view, starts the looping fire sound and puts
 * the player's id into both ObjectIdMask and Weapon.MaskId. Use goes straight to Explosion. With
 * no victim in radius, the barrel is re-armed. Otherwise the fire sound stops, and when the weapon
 * has a last victim the barrel screams, scatters NPCs and later plays the burn animation.
 */
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Npc;
using Assets.Scripts.Weapons;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;
using GameObjectManager = Assets.Scripts.Core.GameObjectManager;

namespace Assets.Scripts.SceneObjects
{
	public class UObjFireBarrelAi : UObjectBase
	{
		bool waitForVictim;
		tk2dSpriteAnimator InProgressAnimation;
		GameObject altActiveHighlight;
		
		public override void Init( UnityEngine.GameObject clip )
		{
			base.Init( clip );
			Weapon = new Weapon( Weapon.WeaponTypeE.KillAndHideBodyAfterFallAndCarriedBody, new Vector2() );
			Weapon.Radius = 20;
			AddTimer( RefreshRateSearch, new System.Action( SearchPlayerInRange ), false );
			
			SearchMask = 6656;
			SetUObjTypeAnimation( UObjTypeAnimationE.UObjTargetSign.ToString() );
			altActiveHighlight = 
				GameObjectManager.GOManager.GetChildByName( Clip, "ActiveHighlight" );
			animationHighLight = altActiveHighlight.GetComponent<tk2dSpriteAnimator>();
			
			InProgressAnimation =
				GameObjectManager.GOManager.GetChildByName( Clip, "InProgress" ).GetComponent<tk2dSpriteAnimator>();
			InProgressAnimation.gameObject.SetActive( false ); 
			SetScoreOnKill( 23, Lang.Transl( "barrel explosion" ) );
			Normal.SetActive( true );
			
			StatusBarText = Lang.Transl( "push man into the fire" );
			// Arming happens inside Init, so the barrel burns without any player action.
			ActivateTrap();
		}
		
		public override void Use()
		{
			base.Use();
			Explosion();
		}

		private void ActivateTrap()
		{
			Normal.SetActive( false );
			Active.SetActive( true );
			
			AudioController.Instance.PlayAudio( AudioController.Instance.S_FIRE, AudioController.ChannelTypeE.Effects, true); 
			AudioController.Instance.SetSoundProps( AudioController.Instance.S_FIRE, Normal.transform.position, 150, 50);
		    
			ObjectIdMask.Add(NpcController.GetPlayerId());
            Weapon.MaskId.Add(NpcController.GetPlayerId());
		}
		
		public void Explosion()
		{
            Weapon.MaskId.Add(NpcController.GetPlayerId());
            bool victimExistInTrapRadius = CheckVictimBetweenPlayerAndTrapAndInflictDamage();

            //Сбросить если нет рядом жертв
            if (!victimExistInTrapRadius)
            {
                // Reactivate followed by ActivateTrap puts the barrel back in its armed state and
                // restarts the fire sound. That is why this early return skips the StopAudio call
                // at the end.
                Reactivate();
                ActivateTrap();
                return;
            }
            
            // The Active view stays on while the scream plays; LaunchAnimation switches it off
            // once the 20-unit timer fires.
            if (Weapon.LastVictim != null)
            {
                AudioController.Instance.PlayAudio(Weapon.LastVictim.GetBurningVictimScream(), AudioController.ChannelTypeE.Effects);
                AudioController.Instance.SetSoundProps(Weapon.LastVictim.GetBurningVictimScream(), Clip.transform.position, 100, 50);
                Used.SetActive(false);
                HighLight.SetActive(false);
                Normal.SetActive(false);
                Active.SetActive(true);
                // run away people
                LaunchNewBeheviourToNpcList(BehaviourController.TreeBehE.RunAwayFromCrimeBeh, 40);
                //play disappear animation
                AddTimer(20, new System.Action(LaunchAnimation), true);
            }else
			{
				// Without a last victim the player only speaks. The barrel is not re-armed on this
				// path, and the fire sound is still stopped below.
				NpcController.GetPlayer().GetDialogController().ShowDialogTextAndRemoveOnTimer(Lang.Transl("I need a victim"), 50);
			}
			AudioController.Instance.StopAudio(AudioController.Instance.S_FIRE);

		}

		private void OnDestroy()
		{
            Destruct();
		}

		/// <summary>
		/// Replaces the HighLight object with the ActiveHighlight child found in Init.
		/// </summary>
		private void ChangeHighlight()
		{
			HighLight = altActiveHighlight;
		}


		private void LaunchAnimation()
		{
			Active.SetActive( false );
			
			Weapon.LastVictim.BaseAiComp.HideBody();
			
			InProgressAnimation.gameObject.SetActive( true );
			InProgressAnimation.Play();
			// When the burn clip ends, Used replaces Normal and the in-progress object is hidden,
			// leaving the barrel spent.
			InProgressAnimation.AnimationCompleted = ( a, b ) => {
				Normal.SetActive( false );
				Used.SetActive( true );
				InProgressAnimation.gameObject.SetActive( false );
			};
		}
	
	}
}
