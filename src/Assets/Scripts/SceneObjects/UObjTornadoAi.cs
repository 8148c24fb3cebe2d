/*
 * Tornado that appears once after a random delay, sweeps across the scene and triggers its child
 * SharknadoSpawner while it moves. Init hides Normal and schedules Use. Use shows Active and
 * starts the looping ambient sound, the spawn timer and the first tween. The second tween's
 * completion calls Disabe, which hides the tornado, stops the sound and deletes every timer,
 * ending the spawns.
 */
using UnityEngine;
using Assets.Scripts.Controllers.Npc;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Controllers.Audio;


namespace Assets.Scripts.SceneObjects
{
	public class UObjTornadoAi : UObjectBase
	{
		private GameObject particlesEmitter;
		private Vector3 defaultPosition;
		private GameObject sharknadoSpawnerGO;
		private SpawnerObject sharknadoSpawner;

		public UObjTornadoAi ()
		{
		}

		public override void Init (GameObject clip)
		{
			base.Init (clip);
			sharknadoSpawnerGO = GOManager.GetChildByName (Clip, "SharknadoSpawner");
			sharknadoSpawner = sharknadoSpawnerGO.GetComponent<SpawnerObject> ();
			Normal.SetActive (false);
			// The integer Random.Range excludes its upper bound, so the delay value is 1800 to
			// 1999.
			AddTimer (Random.Range (1800, 2000), Use,true);
		}

		public override void Use ()
		{
			Normal.SetActive (false);
			Active.SetActive (true);
			AudioController.Instance.PlayAudio (AudioController.Instance.A_TORNADO, AudioController.ChannelTypeE.Ambients, true);

			StartSharknado ();
			MoveTo ();
		}

		void OnDestroy()
		{
			Destruct ();
		}

		void MoveTo()
		{
			// Relative move of +500 on x over 10 seconds at constant speed. MoveFro then moves
			// -1000, so the tornado ends 500 left of its start.
			HOTween.To(gameObject.transform, 10.0f, new TweenParms().Prop("localPosition", new Vector3(500.0f, 0.0f, 0.0f), true).Ease(EaseType.Linear).OnComplete(() => 
				{
					MoveFro();
				})
			);
		}

		void MoveFro()
		{
			HOTween.To(gameObject.transform, 10.0f, new TweenParms().Prop("localPosition", new Vector3(-1000.0f, 0.0f, 0.0f), true).Ease(EaseType.Linear).OnComplete(() => 
				{
					Disabe();
				})
			);
		}

		void Disabe()
		{
			Active.SetActive (false);
			AudioController.Instance.StopAudio (AudioController.Instance.A_TORNADO);
			DeleteTimers ();
		}


		void StartSharknado()
		{
			AddTimer (70, SpawnSharknado);
		}

		void SpawnSharknado()
		{
			//Generate shift for sharknado spawn point if need
			float randX = Random.Range(-50, 50);;
			float randY = Random.Range(-50, 50);;

			float lastX = sharknadoSpawnerGO.transform.localPosition.x;
			float lastY = sharknadoSpawnerGO.transform.localPosition.y;
				
			//Tornado go Off-Screen
			if (sharknadoSpawnerGO.transform.position.x < 60) return;

			GOManager.SetX(sharknadoSpawnerGO, lastX+randX);
			GOManager.SetY(sharknadoSpawnerGO, lastY+randY);
			sharknadoSpawner.ActivateSpawnCycle();
			// Y is set back to its previous local value once the spawn cycle starts, so the
			// vertical jitter does not accumulate.
			GOManager.SetY(sharknadoSpawnerGO, lastY);

		}
			


	}
}
