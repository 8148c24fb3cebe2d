/*
 * Sets a room on fire after a short fuse and keeps it burning for a fixed time. Use shows Active
 * and a countdown sign. After STANDART_DELAY, Activate shows InProgress, fires the "room_fire"
 * trigger, loops the fire sound, starts a pulsing red light and schedules damage every 10 and
 * Disarm after 1900. Disarm stops the sound and timers and ends the light's loop before marking
 * the object used.
 */
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game.TriggerController;
using Assets.Scripts.Core.Effects;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Weapons;
using UnityEngine;

namespace Assets.Scripts.SceneObjects
{
	public class UObjRoomFireAi : UObjectBase
	{
		private const int WEAPON_RADIUS = 60;
		private GameObject particlesEmitter;
		private GameObject InProgress;
		private Vector3 defaultPosition;
		private Alpha redLightAlpha;

		public UObjRoomFireAi ()
		{
		}

		public override void Init (GameObject clip)
		{
			base.Init (clip);
            Weapon = new Weapon(Weapon.WeaponTypeE.FireInRooms, new Vector2())
            {
                Radius = WEAPON_RADIUS
            };
			SearchMask = 6656;
			
			// Activate and Disarm both call SetActive on this child, so the clip needs an
			// InProgress child.
			InProgress = GOManager.GetChildByName (Clip, "InProgress");
			SetUObjTypeAnimation(UObjTypeAnimationE.UObjTargetSign.ToString());
            StatusBarText = Lang.Transl("set a fire");
		}

		public override void Use ()
		{
			base.Use ();

			Normal.SetActive (false);
			HighLight.SetActive (false);
			Active.SetActive (true);
			ShowForcedUObjTypeAnimation(UObjTypeAnimationE.UObjExplosionTimerSign.ToString());
			AddTimer (STANDART_DELAY, Activate, true);
		}

		private void Activate ()
		{
			InProgress.SetActive (true);
			TriggerController.Instance.ProcessTriggerListener ("room_fire", string.Empty);

			AudioController.Instance.PlayAudio (AudioController.Instance.S_FIRE, AudioController.ChannelTypeE.Effects, true);
			AudioController.Instance.SetSoundProps (AudioController.Instance.S_FIRE, Clip.transform.position, 100, 50, null);
			HideForcedUObjTypeAnimation();
			GameObject redLight = GOManager.GetChildByName (InProgress, "RedLight");
			if (redLight != null) {
				redLightAlpha = new Alpha (redLight);
				// The two handlers each start the other's fade, so the light pulses in and out
				// until Disarm replaces them.
				redLightAlpha.OnFadeIn = () =>
				{
					redLightAlpha.FadeOut (0.5, 10);
				};

				redLightAlpha.OnFadeOut = () =>
				{
					redLightAlpha.FadeIn (1, 10, false);
				};

				// The first fade-in uses (1, 5, true); the looped ones started from OnFadeOut use
				// (1, 10, false).
				redLightAlpha.FadeIn (1, 5, true);
			}

			AddTimer (10, InflictDamage);
			AddTimer (1900, Disarm, true);
		}

		private void InflictDamage ()
		{
            // Applies the FireInRooms weapon (radius 60) at the raycast position on each 10-unit
            // tick until Disarm clears the timers.
            DamageController.PlayDamageInPosition(GetRaycastPosition(), Weapon);
		}

		private void Disarm ()
		{
			// Clears the fade-in handler so that the last fade-out ends the loop; the object is
			// then marked used.
			// redLightAlpha is set only when a RedLight child exists; without one the fire goes out
			// at once.
			if (redLightAlpha != null) {
				redLightAlpha.OnFadeIn = null;
				redLightAlpha.OnFadeOut = () =>
				{
					InProgress.SetActive (false);
					Used.SetActive (true);
				};

				redLightAlpha.FadeOut (0, 10);
			} else {
				InProgress.SetActive (false);
				Used.SetActive (true);
			}
			Normal.SetActive (false);
			Active.SetActive (false);
			AudioController.Instance.StopAudio(AudioController.Instance.S_FIRE);
			DeleteTimers ();
			HideForcedUObjTypeAnimation();
		}
        
        private void OnDestroy()
        {
            Destruct();
        }
    }
}
