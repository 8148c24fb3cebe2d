/*
 * Cuts a rope to drop a person from the roof. Init starts a repeating player search. Use shows
 * Active, plays the knife-on-rope sound and goes straight to InflictDamage, which shows the Used
 * sprite, hides the others, removes the timers and applies Weapon at the raycast position. With no
 * victim the trap resets and the player says a line for 50.
 */
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Weapons;
using UnityEngine;
using Weapon = Assets.Scripts.Weapons.Weapon;

namespace Assets.Scripts.SceneObjects
{
	public class UObjRoofBreakRopeAi : UObjectBase
	{
		public UObjRoofBreakRopeAi ()
		{
		}

		public override void Init (GameObject clip)
		{
			base.Init (clip);

            Weapon = new Weapon(Weapon.WeaponTypeE.InflictDamageAccidentReportedCovered, new Vector2());
			Weapon.SoundString = AudioController.Instance.S_MAN_SCREAM_11;
            AddTimer(RefreshRateSearch, SearchPlayerInRange);
			SearchMask = 6656;
            SetScoreOnKill(23, Lang.Transl("free fall"));
            SetUObjTypeAnimation(UObjTypeAnimationE.UObjTargetSign.ToString());
            StatusBarText = Lang.Transl("cut the rope");
		}

		public override void Use ()
		{
			base.Use ();
			HighLight.SetActive (false);

            Active.SetActive(true);
            AudioController.Instance.PlayAudio(AudioController.Instance.S_KNIFE_ROPE, AudioController.ChannelTypeE.Effects, false);
			AudioController.Instance.SetSoundProps(AudioController.Instance.S_KNIFE_ROPE, Clip.transform.position, 100, 50, Clip);
			InflictDamage ();
		}

		public void InflictDamage ()
		{
			Used.SetActive (true);
			Normal.SetActive (false);
            Active.SetActive(false);
            // DeleteTimers runs here, before the damage is applied, and takes down the player
            // search that Init started.
            DeleteTimers();
            DamageController.PlayDamageInPosition(GetRaycastPosition(), Weapon);
            // LastVictim is read right after PlayDamageInPosition, so its state after this hit
            // decides whether the use counted or the trap resets.
            if (Weapon.LastVictim == null)
            {
                Reset();
                NpcController.GetPlayer().GetDialogController().ShowDialogTextAndRemoveOnTimer(Lang.Transl("I need a victim"), 50);
            }
		}
        
        private void OnDestroy()
        {
            Destruct();
        }
    }
}
