/*
 * Drives a tank in from the side, then has it fire at zombie NPCs in front of it until enough
 * zombies crowd its destruction anchor and wreck it. Init schedules Use, and Use starts the
 * drive-in tween plus two timers, CheckForDestruction and CheckVictimAndFire. DestroyTank deletes
 * all timers, so both checks stop together. The head's OnWatch clip gates firing: while it plays,
 * CheckVictimAndFire does nothing, and after enough fruitless checks the head goes back on watch.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Assets.Scripts.Npc;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Controllers.UObjects;
using Assets.Scripts.Weapons;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.TaskManager;
using System.Linq;
namespace Assets.Scripts.SceneObjects
{
	public class UObjTankAi : UObjectBase
	{
		TaskExecutor taskManager = new TaskExecutor();
		tk2dSpriteAnimator headAnim;
		tk2dSpriteAnimator fireAnim;
		GameObject head, destructionAnchor;
		ParticleSystem _emmiterFire;
		/// <summary>
		/// Counts checks that found no zombie to shoot. A hit does not clear it; it is cleared only
		/// after it passes 10, so the 11th miss since the last reset sends the head back on watch.
		/// </summary>
		int checkNoFire;

		public UObjTankAi () : base()
		{
			
		}

		public override void Init(GameObject clip)
		{
			base.Init(clip);
			Weapon = new Weapon(Weapon.WeaponTypeE.TankFire, new Vector2());
			SearchMask = 6656;
			StatusBarText = Lang.Transl("Start The Engine");

			SetUObjTypeAnimation(UObjTypeAnimationE.UObjTargetSign.ToString());

			head = GOManager.GetChildByName(Normal, "Head");
			headAnim = head.GetComponent<tk2dSpriteAnimator>();
			fireAnim = GOManager.GetChildByName(Normal, "TankFire").GetComponent<tk2dSpriteAnimator>();
			destructionAnchor = GOManager.GetChildByName(Clip, "DestructionAnchor");
			_emmiterFire = GOManager.GetChildByName(Clip, "EmmiterFire").GetComponent<ParticleSystem>();

			// Use is not called directly here; it runs through the base timer with a delay value
			// of 100.
			AddTimer (100, Use, true);
		}

		public override void Use()
		{
			base.Use();
			DriveIn ();
			AddTimer (30, CheckForDestruction, false);
			AddTimer (20, CheckVictimAndFire, false);
		}

		void OnDestroy()
		{
			Destruct ();
		}

		void HitAndRunTimer()
		{
		
		}

		protected override void RoadKillListener (NpcBase npcObj)
		{
			// About half of the run-over NPCs leave a horizontal blood trace before their body is
			// hidden; the rest just vanish.
			if (Random.Range (0f, 1f) < 0.5f)
			{
				npcObj.ShowHorizontalRoadBloodTraceAndHideBody ();
			}
			else
				npcObj.BaseAiComp.HideBody();
		}

		public void DriveIn()
		{
			// The true flag makes the target relative, so the tank slides 350 units left of its
			// start over 5 seconds, with EaseOutBack overshooting slightly before it settles. The
			// head goes on watch only when the tween finishes.
			HOTween.To(gameObject.transform, 5.0f, new TweenParms().Prop("localPosition", new Vector3(-350.0f, 0.0f, 0.0f), true).Ease(EaseType.EaseOutBack).OnComplete(() => {
				StayOnWatch();
			}));
		}

		public void StayOnWatch()
		{
			if (headAnim != null && headAnim.GetClipByName("OnWatch") != null)
			{
				headAnim.Play("OnWatch");
			}
		}

		public void CheckVictimAndFire()
		{
			// No shot is fired while the watch clip plays, and these calls do not count as misses.
			if (headAnim.IsPlaying("OnWatch")) return;

			bool isAnyKill = false;
			NpcBase target = DamageController.AvailableVictim(Weapon, GetRaycastPosition());
			// Only a living NPC whose clip name contains Zombie is shot; any other available
			// victim counts as a miss.
			if (target != null && target.GetNpcCompsData().Clip.name.Contains("Zombie") && !target.StatusData.IsDead)
			{
				DamageController.PlayDamageInPosition(GetRaycastPosition(), Weapon);
				if (fireAnim.GetClipByName("Fire") != null)
				{
					fireAnim.Play("Fire");
				}

				// The head position is captured once so the recoil returns exactly here: +5 on x,
				// a pause of 5 in the task queue, then back.
				Vector3 position = head.transform.position;
				taskManager.AddInstantTask(new TaskAction(() =>
				{
					head.transform.position = new Vector3(position.x + 5, position.y, position.z);
				}));
				taskManager.Pause(5);
				taskManager.AddInstantTask(new TaskAction(() =>
				{
					head.transform.position = new Vector3(position.x, position.y, position.z);
				}));

				isAnyKill = true;
				//Particle system Fire
				if (_emmiterFire != null) _emmiterFire.Play(true);
				//Sound
				AudioController.Instance.PlayAudio(AudioController.Instance.S_TANK_FIRE,AudioController.ChannelTypeE.Weapons, false, false);
				AudioController.Instance.SetSoundProps (AudioController.Instance.S_TANK_FIRE, Clip.transform.position, 100, 50, Clip);

			}

			if (!isAnyKill) checkNoFire++;
			if (checkNoFire > 10)
			{
				StayOnWatch();
				checkNoFire = 0;
			}
		}

		public void CheckForDestruction()
		{
			int zombiesCount = 0;
			//Detect zombies near the point
			Collider[] victimsList = Physics.OverlapSphere(destructionAnchor.transform.position, 50, 512);
			for (int i = 0; i < victimsList.Length; i++)
			{
				//Skip self
				if (gameObject.GetInstanceID() != victimsList[i].gameObject.GetInstanceID())
				{
					NpcBase hum = NpcController.GetNpcFromObject(victimsList[i].gameObject);

					if (hum != null)
					{
						if (hum.GetNpcCompsData().Clip.name.Contains("Zombie") && !hum.StatusData.IsDead) zombiesCount++;
					}
				}
			}

			// Three or more living zombies in the sphere wreck the tank; two are tolerated.
			if (zombiesCount >= 3)
			{
				DestroyTank();
			}
		}

		public void DestroyTank()
		{
			if (headAnim != null) headAnim.Stop();
			if (fireAnim != null) fireAnim.Stop();
			Normal.SetActive(false);
			Used.SetActive(true);
			// Deleting the timers stops both repeating checks, so a wrecked tank neither fires nor
			// checks again.
			DeleteTimers ();
		}
		
	}
}
