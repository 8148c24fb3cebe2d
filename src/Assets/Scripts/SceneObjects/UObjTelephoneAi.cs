/*
 * Telephone the player can use: it hides the highlight, fires the use_phone trigger, plays the
 * phone sound at its clip position and briefly raises the player's IsCallingCops flag.
 */
using UnityEngine;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Core;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Controllers.Game.TriggerController;
using Assets.Scripts.Npc;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.UObjects;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Core.TaskManager;

namespace Assets.Scripts.SceneObjects
{
	public class UObjTelephoneAi : UObjectBase
	{
		private tk2dSpriteAnimator _gasAnimComp;
		private TaskExecutor _taskManager = new TaskExecutor();

		public UObjTelephoneAi() : base()
		{

		}

		public override void Init(GameObject clip)
		{
			base.Init(clip);
			StatusBarText = Lang.Transl("make a call");
		}

		public override void Use()
		{
			base.Use();
			HighLight.SetActive (false);
			ShowPlayerCallSign ();
			// Listeners registered for use_phone react at once, independent of the call sign's
			// timing.
			TriggerController.Instance.ProcessTriggerListener ("use_phone");
			AudioController.Instance.PlayAudio (AudioController.Instance.S_PHONE,AudioController.ChannelTypeE.Effects);
			AudioController.Instance.SetSoundProps (AudioController.Instance.S_PHONE, Clip.transform.position, 100, 50, Clip);
		}
		//----------------------------------------------

		void OnDestroy()
		{
			_gasAnimComp = null;
			Destruct ();
		}

		//----------------------------------------------

		private void ShowPlayerCallSign()
		{
			// The flag stays true for a pause of 50 in the task queue and is then cleared, so the
			// call sign is temporary. Each task looks up the player when it runs, not when it is
			// queued.
			_taskManager.AddInstantTask (new TaskAction(() => {
				NpcController.GetPlayer ().StatusData.IsCallingCops = true;
			}));
			_taskManager.Pause (50);
			_taskManager.AddInstantTask (new TaskAction(() => {
				NpcController.GetPlayer ().StatusData.IsCallingCops = false;
			}));
		}
	}
}
