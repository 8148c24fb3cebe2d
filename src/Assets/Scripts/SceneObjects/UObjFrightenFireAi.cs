/*
 * A fire that scares people as soon as it appears. Init gives it a Knife weapon with radius 0 and
 * calls Use directly, so it activates without the player. Activate shows only the Active view,
 * starts a repeating FrightenPeople timer every 10 units and schedules a one-shot Disarm after
 * DISARM_DELAY (1200).
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game.TriggerController;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Npc;
using Assets.Scripts.Weapons;
using BehaviorDesigner.Runtime;
using UnityEngine;
using GameObjectManager = Assets.Scripts.Core.GameObjectManager;

namespace Assets.Scripts.SceneObjects
{
	public class UObjFrightenFireAi : UObjectBase
	{
        //Задержка перед обьявленим НПС смерти предмета.
        private const int DISARM_DELAY = 1200;
		
		private GameObject particlesEmitter;
		
		public override void Init( UnityEngine.GameObject clip )
		{
			base.Init( clip );
			Weapon = new Weapon( Weapon.WeaponTypeE.Knife, new Vector2() );
			Weapon.Radius = 0;
			particlesEmitter = GameObjectManager.GOManager.GetChildByName( Clip, "ParticlesEmitter" ) ;
			Use();
		}
		
		public override void Use()
		{
			base.Use();
			Activate();
		}

		public void Activate()
		{
			Used.SetActive( false );
			HighLight.SetActive( false );
		 	Normal.SetActive( false );
			Active.SetActive( true );
			AddTimer( 10, FrightenPeople, false );
            AddTimer( DISARM_DELAY, Disarm, true);
		}

		private void FrightenPeople()
		{
            // Skips the player and any NPC that is alerted, static, dead or special. It also skips
            // NPCs whose external behavior is already named RunAwayFromPleopleHen, so their
            // behavior is not replaced.
            List<NpcBase> listNpc =
                NpcController.GetNpcList().Where(npc => !npc.StatusData.IsPlayer &&
                                                        !npc.StatusData.IsAlerted && !npc.StatusData.IsStatic &&
                                                        !npc.StatusData.IsDead && !npc.StatusData.IsSpecial &&
                                                        npc.BaseAiComp.BehaviourTree.ExternalBehavior.name !=
                                                        "RunAwayFromPleopleHen").ToList();

            LaunchNewBeheviourToNpcList(BehaviourController.TreeBehE.RunAwayFromCrimeBeh, 40, listNpc );
		}
		
		/// <summary>
		/// Обезвредить огонь
		/// </summary>
		void Disarm()
		{
			HighLight.SetActive( false );
			Normal.SetActive( false );
			Active.SetActive( false );
			Used.SetActive( true );
			// Deleting timers here ends the repeating FrightenPeople calls, so NPCs are scared
			// only during the DISARM_DELAY window.
			DeleteTimers();
		}
		
		private void OnDestroy()
		{
            Destruct();
		}
	}
}
