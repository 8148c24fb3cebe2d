using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	/// <summary>
	/// Plays a cutscene: the clip named after it on this object's animator.
	/// </summary>
	public class CutsceneController : MonoBehaviour
	{
		public enum CutscenesEn
		{
			Intro,
			FirstMurder,
			BikersRide,
			BusToVegas,
			PavementWalk,
			RoadAccident,
			SinkingYacht,
			PartyBus,
			ForestCrash,
			AmbulanceTrip,
			Halloween,
			Drugged,
			Campus,
			Underground
		}

		public static bool IsCutscenePlaying;

		public void Play(CutscenesEn cutscene, Action onComplete)
		{
			IsCutscenePlaying = true;
			tk2dSpriteAnimator animator = GetComponent<tk2dSpriteAnimator>();
			animator.AnimationCompleted = (a, clip) =>
			{
				animator.AnimationCompleted = null;
				IsCutscenePlaying = false;
				onComplete();
			};
			// A cutscene plays once, whatever its clip's wrap mode.
			tk2dSpriteAnimationClip cutsceneClip = animator.GetClipByName(cutscene.ToString());
			cutsceneClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Once;
			animator.Play(cutsceneClip);
		}
	}
}
