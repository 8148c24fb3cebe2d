/*
 * Throws a person from the roof when the trap is used and a victim stands between the player and
 * the trap. Use masks the player, runs InflictDamage and schedules Reload after 200. On a hit the
 * victim is stored and screams, and LaunchAnimation hides the body after a delay of 20.
 */
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Npc;
using Assets.Scripts.Weapons;
using UnityEngine;

namespace Assets.Scripts.SceneObjects
{
	public class UObjRoofBreachAi : UObjectBase
	{
		public const int RELOAD_TIME = 200;
		private NpcBase victim;

		public UObjRoofBreachAi ()
		{
		}

		public override void Init (GameObject clip)
		{
			base.Init (clip);
            Weapon = new Weapon(Weapon.WeaponTypeE.KillAndHideBodyAfterFallAndCarriedBody, new Vector2()){Radius = 25};
            SearchMask = 6656;
            StatusBarText = Lang.Transl("throw person from the roof");
            SetScoreOnKill(23, Lang.Transl("person is falling"));
            SetUObjTypeAnimation(UObjTypeAnimationE.UObjTargetSign.ToString());
		}

		public override void Use ()
		{
			base.Use ();
			HighLight.SetActive (false);
            Weapon.MaskId.Add(NpcController.GetPlayerId());
			InflictDamage ();
			// Reload is scheduled on both paths, so even after a miss it runs after RELOAD_TIME
			// (200) and sets CanUse back to true.
			AddTimer (RELOAD_TIME, Reload, true);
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
			// Keeping the victim in a field lets the delayed LaunchAnimation hide this body even
			// if Weapon.LastVictim changes before it runs.
			victim = Weapon.LastVictim;
			FrameCreator.AddDelayedTask (20, "RoofBreach", LaunchAnimation);
			if (victim != null) {
				AudioController.Instance.PlayAudio (Weapon.LastVictim.GetFallingVictimScream (), AudioController.ChannelTypeE.Effects, false);
				AudioController.Instance.SetSoundProps (Weapon.LastVictim.GetFallingVictimScream (), Clip.transform.position, 100, 50, null);
			}
		}

		private void Reload ()
		{
			CanUse = true;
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
            if (victim != null)
            {
                victim.BaseAiComp.HideBody();
            }
        }
	}
}
