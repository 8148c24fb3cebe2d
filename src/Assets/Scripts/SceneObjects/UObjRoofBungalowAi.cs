/*
 * Drops a bungalow roof onto the first live object that a search reports after use. Use starts the
 * Active animation and a countdown sign. After STANDART_DELAY, LaunchSearchVictimProcess swaps the
 * player search for a search of any live object, with the player's id masked and InflictDamage as
 * its handler. InflictDamage clears the timers so it runs once, then applies Weapon, plays the
 * breaking sound and hides the sign.
 */
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Weapons;
using UnityEngine;

namespace Assets.Scripts.SceneObjects
{
	public class UObjRoofBungalowAi : UObjectBase
	{
		private const int DELAY = 400;
		private tk2dSpriteAnimator _animation;


		public UObjRoofBungalowAi ()
		{
		}

		public override void Init (GameObject clip)
		{
			base.Init (clip);
			_animation = GOManager.GetChildByName (gameObject, "Active").GetComponent<tk2dSpriteAnimator> ();
			Weapon = new Weapon (Weapon.WeaponTypeE.Bookshelf, new Vector2 ());
			Normal.SetActive (true);
			AddTimer (RefreshRateSearch, SearchPlayerInRange);

			SetScoreOnKill (23, string.Empty);
			SetUObjTypeAnimation (UObjTypeAnimationE.UObjTargetSign.ToString ());
			StatusBarText = Lang.Transl ("mar bungalow");
		}

		public override void Use ()
		{
			base.Use ();
			HighLight.SetActive (false);
			Normal.SetActive (false);
			_animation.gameObject.SetActive (true);
			AddTimer (STANDART_DELAY, LaunchSearchVictimProcess, true);
			ShowForcedUObjTypeAnimation (UObjTypeAnimationE.UObjExplosionTimerSign.ToString ());
		}

		public void LaunchSearchVictimProcess ()
		{
			// DeleteTimers removes the player search started in Init, so only the new live search
			// runs.
			DeleteTimers ();
			// The mask is added before the search timer starts, so the first search already runs
			// with the player's id in ObjectIdMask.
			ObjectIdMask.Add (NpcController.GetPlayerId ());
			OnLiveNearbyList.Add (InflictDamage);
			AddTimer (RefreshRateSearch, SearchAnyLiveInRange);
		}

		public void InflictDamage ()
		{
            Used.SetActive(true);
			HighLight.SetActive (false);
			Normal.SetActive (false);
			_animation.gameObject.SetActive (false);
			DeleteTimers ();
			DamageController.PlayDamageInPosition (GetRaycastPosition (), Weapon);
			AudioController.Instance.PlayAudio (AudioController.Instance.S_BAR_BROKEN, AudioController.ChannelTypeE.Effects, false);
			AudioController.Instance.SetSoundProps (AudioController.Instance.S_BAR_BROKEN, Clip.transform.position, 100, 50, Clip);
			HideForcedUObjTypeAnimation ();
		}
        
        private void OnDestroy()
        {
            _animation = null;
            Destruct();
        }
	}
}
