/*
 * Sends a saw blade sideways, killing NPCs in its path as an accident. Use shows Active and, when
 * that animation completes, swaps to Used and calls RunSaw. RunSaw shows the blade, starts
 * RoadKill on a 1-unit timer and tweens the blade 1000 units sideways in one second. The move is
 * mirrored when the spawner is flipped, and DeleteTimers is called at the end.
 */
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Npc;
using Assets.Scripts.Weapons;
using Holoville.HOTween;
using UnityEngine;

namespace Assets.Scripts.SceneObjects
{
	public class UObjSaw2Ai : UObjectBase
	{
		private const int WEAPON_RADIUS = 12;

		private tk2dSpriteAnimator _animationActive;
		private GameObject _sawGo;
        
        public UObjSaw2Ai()
		{
		}

		public override void Init(GameObject clip)
		{
			base.Init(clip);
			_animationActive = Active.GetComponent<tk2dSpriteAnimator>();
			_sawGo = GOManager.GetChildByName(gameObject, "Saw");

            SetScoreOnKill(23, Lang.Transl("person is sliced"));
            SetUObjTypeAnimation(UObjTypeAnimationE.UObjTargetSign.ToString());
            StatusBarText = Lang.Transl("activate");
        }

		public override void Use()
		{
			base.Use();

			Active.SetActive(true);
		    Debug.Log("FLIP= " + GetSpawnerData().IsFlipped);
			// RunSaw is started only from this completion callback, so the blade moves only after
			// the Active animation finishes.
			_animationActive.AnimationCompleted = (a, b) =>
			{
				Active.SetActive(false);
				Used.SetActive(true);
				RunSaw();
			};
		}

		private void RunSaw()
		{
			_sawGo.SetActive(true);
			HitAndRunTimer();
            int multiplier = 1;
		    // For a flipped spawner the blade's starting local x is mirrored and the relative move
		    // becomes -1000: a blade at x = 20 starts at -20 and ends at -1020.
		    if (GetSpawnerData().IsFlipped)
		    {
		        multiplier = -1;
		        _sawGo.transform.localPosition = new Vector3(-_sawGo.transform.localPosition.x,
                    _sawGo.transform.localPosition.y, _sawGo.transform.localPosition.z);
            }
			HOTween.To(_sawGo.transform, 1f, new TweenParms().Prop("localPosition", new Vector3(1000 * multiplier, 0, 0), true)
             .Ease(EaseType.Linear).
             OnComplete(DeleteTimers));
		}

		private void RoadKill()
		{
			var tempPos = _sawGo.transform.position;
			tempPos.y -= 5;
			// The overlap sphere is centred 5 below the blade, with radius 15 and layer mask 512.
			// The trap's own object is skipped by instance ID.
			var objInRange = Physics.OverlapSphere(tempPos, 15, 512);
			for (var i = 0; i < objInRange.Length; i++)
			{
				if (gameObject.GetInstanceID() != objInRange[i].gameObject.GetInstanceID())
				{
					NpcBase victim = NpcController.GetNpcFromObject(objInRange[i].gameObject);
					if (victim != null
                        && !victim.StatusData.IsDead
                        && victim.StatusData.IsKillable
                        && !victim.StatusData.IsPlayer)
					{
                        // Only NPCs that are alive, killable and not the player get here. Each one
                        // is flagged as an accident, reported and covered, and its scream plays at
                        // its own position. It is then killed, and the blood trace replaces its
                        // body.
                        victim.StatusData.KilledWithAccident = true;
					    victim.StatusData.IsReportedToCops = true;
					    victim.StatusData.IsCovered = true;

						AudioController.Instance.PlayAudio(victim.GetVictimScream(), AudioController.ChannelTypeE.Effects, false);
						AudioController.Instance.SetSoundProps(victim.GetVictimScream(),
							victim.GetNpcCompsData().Clip.transform.position, 100, 50, null);
					    NpcController.KillNpc(victim);
					    victim.ShowHorizontalRoadBloodTraceAndHideBody();
                    }
				}
			}
		}

		private void HitAndRunTimer()
		{
			AddTimer(1, RoadKill);
		}

		private void OnDestroy()
		{
			Destruct();
		}
	}
}
