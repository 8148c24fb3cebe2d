/*
 * An extinguisher trap that stuns rather than kills, since its weapon is of the StunWithWaterSpot
 * type. Use shows Active, starts a looping gas sound bound to the clip and shows a timer sign.
 * After STANDART_DELAY it calls LaunchSearchVictimProcess. That method clears timers, adds the
 * player's id to ObjectIdMask and registers Explosion as the handler for any live NPC found by a
 * new repeating SearchAnyLiveInRange timer. Explosion shows the spent state, clears timers, stops
 * the gas, plays damage at the clip's position and plays the extinguisher sound.
 */
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game.TriggerController;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Npc;
using Assets.Scripts.Weapons;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Assets.Scripts.SceneObjects
{
	public class UObjFireExAi : UObjectBase
	{
		const int DELAY = 200;
		

		
		public override void Init( UnityEngine.GameObject clip )
		{
			base.Init( clip );
            Weapon = new Weapon(Weapon.WeaponTypeE.StunWithWaterSpot, new Vector2());
			AddTimer( RefreshRateSearch, new System.Action( SearchPlayerInRange ), false );
            SearchMask = 6656;

            StatusBarText = Lang.Transl("mar extinguisher");
        }
		
        public override void Use()
        {
            base.Use(); 
            
			HighLight.SetActive( false );
			Active.SetActive( true );
            
			AudioController.Instance.PlayAudio( AudioController.Instance.S_GAS ,AudioController.ChannelTypeE.Effects, true);
			AudioController.Instance.SetSoundProps( AudioController.Instance.S_GAS, Clip.transform.position, 100, 50, Clip);
			ShowForcedUObjTypeAnimation( UObjTypeAnimationE.UObjExplosionTimerSign.ToString() );
			AddTimer( STANDART_DELAY, new System.Action( LaunchSearchVictimProcess ), true );
        }
		
		public void LaunchSearchVictimProcess()
		{
			// Timers are deleted before the new search timer is added, so the SearchPlayerInRange
			// timer from Init does not keep running alongside it.
			DeleteTimers();
			ObjectIdMask.Add( NpcController.GetPlayerId() );
			OnLiveNearbyList.Add( new System.Action( Explosion ) );
			AddTimer( RefreshRateSearch, new System.Action ( SearchAnyLiveInRange ), false );
		}
		/// <summary>
		/// Срабатывание огнетушителя и оглушение людей
		/// </summary>
		public void Explosion()
		{
			Used.SetActive( true );
			Normal.SetActive( false );
			Active.SetActive( false );
			DeleteTimers();
			AudioController.Instance.StopAudio(AudioController.Instance.S_GAS);
			DamageController.PlayDamageInPosition(Clip.transform.position, Weapon);
			AudioController.Instance.PlayAudio(AudioController.Instance.S_EXTINGUISHER, AudioController.ChannelTypeE.Effects); 
			AudioController.Instance.SetSoundProps(AudioController.Instance.S_EXTINGUISHER, Clip.transform.position, 100, 50, Clip);
			HideForcedUObjTypeAnimation();
		}
		
		private void OnDestroy()
		{
            Destruct();
		}
	}
}
