/*
 * Throws a person onto a roof fan. Use masks the player and calls InflictDamage, which needs a
 * victim between the player and the trap; without one the trap resets. On a hit the timers are
 * cleared and LaunchAnimation runs after 20, hiding the victim's body and leaving the Used sprite
 * shown.
 */
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Weapons;
using UnityEngine;

namespace Assets.Scripts.SceneObjects
{
	public class UObjRoofFanAi : UObjectBase
	{
		public const int RELOAD_TIME = 100;

		public UObjRoofFanAi ()
		{
		}

		public override void Init (GameObject clip)
		{
			base.Init (clip);

			Weapon = new Weapon (Weapon.WeaponTypeE.KillAndHideBodyAfterFallAndCarriedBody, new Vector2 ()) {Radius = 25};
			Weapon.SoundString = AudioController.Instance.S_ROOF_FAN;
			SearchMask = 6656;
			StatusBarText = Lang.Transl ("throw person on fan");
			SetScoreOnKill (23, Lang.Transl ("person is sliced"));
			SetUObjTypeAnimation (UObjTypeAnimationE.UObjTargetSign.ToString ());
		}

		public override void Use ()
		{
			base.Use ();

			HighLight.SetActive (false);
            Weapon.MaskId.Add(NpcController.GetPlayerId());
			InflictDamage ();
		}

		public void InflictDamage ()
		{
			Used.SetActive (true);
			Normal.SetActive (false);
			bool victimExist = CheckVictimBetweenPlayerAndTrapAndInflictDamage ();
			if (!victimExist) {
				Reset ();
				return;
			}

			// The timers are cleared first, so the one queued next is the LaunchAnimation call 20
			// later.
			DeleteTimers ();
			AddTimer (20, LaunchAnimation, true);
			if (Weapon.LastVictim == null)
			{
                Reset();
			    NpcController.GetPlayer().GetDialogController().ShowDialogTextAndRemoveOnTimer(Lang.Transl("I need a victim"), 50);
			}
		}

		private void Reload ()
		{
			Normal.SetActive (true);
			Used.SetActive (false);
			Reset ();
		}
        
        private void OnDestroy()
        {
            Destruct();
        }

        private void LaunchAnimation()
        {
            if (Weapon.LastVictim != null)
            {
                Weapon.LastVictim.BaseAiComp.HideBody();
            }
            Normal.SetActive(false);
            Used.SetActive(true);
        }
	}
}
