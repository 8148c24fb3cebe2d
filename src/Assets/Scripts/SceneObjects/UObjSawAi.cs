/*
 * A chainsaw trap used in two steps. The first Use arms it: waitForVictim is set, the chainsaw
 * sound loops and the highlight switches to ActiveHighlight. Every later Use calls InflictDamage,
 * which needs a victim between the player and the trap. A hit hides the body after 20 and plays
 * InProgress, whose end calls Disarm to show Used and allow use again. A miss leaves the trap
 * armed.
 */
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Npc;
using Assets.Scripts.Weapons;
using UnityEngine;

namespace Assets.Scripts.SceneObjects
{
	public class UObjSawAi : UObjectBase
	{
		private const int WEAPON_RADIUS = 50;
		private bool waitForVictim;
		private tk2dSpriteAnimator InProgressAnimation;
		private tk2dSpriteAnimator animationUsed;
		private GameObject altActiveHighlight;
		private GameObject altUsedHighlight;
		/// <summary>
		/// This stays true until the first Disarm. While it is true, ActivateTrap shows Active;
		/// afterwards it shows Used, and Disarm's highlight swap happens only once.
		/// </summary>
		private bool _changeUsedHighlight = true;

		public UObjSawAi ()
		{
		}

		public override void Init (GameObject clip)
		{
			base.Init (clip);
		    animationActive = Active.GetComponent<tk2dSpriteAnimator>();
			altActiveHighlight = GOManager.GetChildByName (Clip, "ActiveHighlight");
			altUsedHighlight = GOManager.GetChildByName (Clip, "UsedHighlight");
			animationHighLight = altActiveHighlight.GetComponent<tk2dSpriteAnimator> ();
			animationUsed = Used.GetComponent<tk2dSpriteAnimator> ();
			Weapon = new Weapon (Weapon.WeaponTypeE.KillAndHideBodyAfterFallAndCarriedBody, new Vector2 ())
			            {Radius = WEAPON_RADIUS};
            Weapon.SoundString = AudioController.Instance.S_CHAINSAW_KILL;
			SearchMask = 6656;
			InProgressAnimation = GOManager.GetChildByName (Clip, "InProgress").GetComponent<tk2dSpriteAnimator> ();
			InProgressAnimation.gameObject.SetActive (false);
			SetScoreOnKill (23, Lang.Transl ("person is sliced"));
			SetUObjTypeAnimation (UObjTypeAnimationE.UObjTargetSign.ToString ());
			StatusBarText = Lang.Transl ("activate");
		}

		public override void Use ()
		{
			base.Use ();
			HighLight.SetActive (false);
			// waitForVictim is set only in this branch and never cleared, so only the first Use
			// takes it.
			if (!waitForVictim) {
				waitForVictim = true;
				Reactivate ();
				Reset ();
				ActivateTrap ();
				ChangeHighlight ();
			} else {
				InflictDamage ();
			}
		}

		private void InflictDamage ()
		{
		    Weapon.MaskId.Add(NpcController.GetPlayerId());
			bool victimExist = CheckVictimBetweenPlayerAndTrapAndInflictDamage ();
			// A miss rearms the trap: Reactivate, then ActivateTrap, which starts the chainsaw
			// sound again. Normal and HighLight stay hidden.
			if (!victimExist) {
				Reactivate ();
				ActivateTrap ();
				return;
			}

			Normal.SetActive (false);
			HighLight.SetActive (false);
			AddTimer (20, LaunchAnimation, true);
		}

		public void Disarm ()
		{
			Used.SetActive (true);
			Normal.SetActive (false);
			Active.SetActive (false);
			InProgressAnimation.StopAndResetFrame ();
			InProgressAnimation.gameObject.SetActive (true);
			Reactivate ();
			// The first Disarm points HighLight and both animators at the used-state objects, so
			// later highlighting uses UsedHighlight and the Used animator.
			if (_changeUsedHighlight) {
				HighLight = altUsedHighlight;
				animationHighLight = altUsedHighlight.GetComponent<tk2dSpriteAnimator> ();
				animationActive = animationUsed;
				_changeUsedHighlight = false;
			}

			// CanUse is set back so that the armed saw can take another victim.
			CanUse = true;
		}
        
        private void OnDestroy()
        {
            Destruct();
        }

        private void ActivateTrap()
		{
			HighLight.SetActive(false);
			Normal.SetActive(false);
		    if (_changeUsedHighlight)
		    {
		        Active.SetActive(true);
            }
		    else
		    {
		        Used.SetActive(true);
		    }
		    StatusBarText = Lang.Transl("throw person on saw");
			AudioController.Instance.PlayAudio(AudioController.Instance.S_CHAINSAW, AudioController.ChannelTypeE.Effects, true);
			AudioController.Instance.SetSoundProps(AudioController.Instance.S_CHAINSAW, Clip.transform.position, 100, 50, null);
		}

		private void ChangeHighlight ()
		{
			HighLight = altActiveHighlight;
		}

		private void LaunchAnimation ()
		{
            if (Weapon.LastVictim != null)
            {
                Weapon.LastVictim.BaseAiComp.HideBody();
            }
			Used.SetActive (false);
			Active.SetActive (false);
			InProgressAnimation.gameObject.SetActive (true);
			InProgressAnimation.Play ();
			// Disarm runs only from this callback, so the trap becomes usable again only after the
			// InProgress animation ends.
			InProgressAnimation.AnimationCompleted = (a, b) =>
			{
				Disarm ();
			};
		}
	}
}
