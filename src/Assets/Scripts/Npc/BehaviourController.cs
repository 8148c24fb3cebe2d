/*
 * Starts, restarts, swaps and pauses Behavior Designer trees on NPCs. LoadTree gets a tree by
 * popping a pooled instance from BehaviourPool or cloning a template from BehaviourFarm.
 * RunNewBehTree installs that tree on the NPC's BehaviorTree component and starts it in a delayed
 * FrameCreator task. When an NPC that already has a tree is switched to a differently named one,
 * the outgoing ExternalBehavior is handed back to BehaviourPool, so both paths share instances
 * keyed by tree name. A tree requested for an NPC carried by the player is dropped in favour of
 * WakeWhileCarriedBeh.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.GameObjectManager;
using BehaviorDesigner.Runtime;
using UnityEngine;

namespace Assets.Scripts.Npc
{
    public static class BehaviourController
    {
		/// <summary>
		/// Each name must match an ExternalBehavior asset under Resources/BehaviorScripts, because
		/// BehaviourFarm loads the template by the value's name. The name given to each instance is
		/// also its BehaviourPool key, and RunNewBehTree parses it back into a value.
		/// </summary>
		public enum TreeBehE
		{
		    None = 0,
		    DefaultForAllBeh = 1,
		    StartBeh = 2,
		    DanceBeh = 3,
	        CallCopsBeh = 4,
	        RunAwayFromCrimeBeh = 5,
	        CopInvestigateBeh = 6,
            ArrestTargetBeh = 7,
            DriveAwayBeh = 8,
		    PlayerWinDanceBeh = 9,
            AnonimousAlcoholicMeeting = 10,
            GoToPointAndStand = 11,
            GoToPoint2AndWaitPoint1 = 12,
            GoOutRoomBeh = 13,
            GoInRoomBeh = 14,
            ItemMerchantStart = 15,
            ItemMerchantFinish = 16,
            PizzamanStart = 17,
            PizzamanFinish = 18,
            ChaseTestBeh = 19,
            RunAwayFromPleopleHen = 20,
            RunAwayFromBBQ = 21,
            AdmirerBeh = 22,
            Admirer2Beh = 23,
            SecurityGuardBeh = 24,
            DanceLineBeh = 25,
            DoctorInvestigate = 26,
            DoctorLeave = 27,
            BikersRunToBikeRanch = 28,
            PoisonDemag = 29,
            AggressiveWitness = 30,
            RuntoReportForCop = 31,
            WakeWhileCarriedBeh = 32,
            DanceWatcherBeh = 33,
            SuspiciousPanicBeh = 34,
            ZombieLive = 35,
            UndeadBeh = 36,
            VomitBeh = 37,
            KillerTargetMoveBeh = 38,
            MegoZombie= 39,
            CrazyZombie= 40
		}
	
	    //main function for behaviour run
	    public static void LoadAndRunTree(NpcBaseAi npcAi, TreeBehE tree)
        {
            // Null when neither the pool nor the farm has an instance, and then nothing is logged
            // or run.
            var beh = LoadTree(tree);
            if (beh != null && npcAi != null)
            {
                npcAi.Npc.AddLog("LaunchBeh: " + beh.name);
                RunNewBehTree(npcAi, beh);
            }
        }

        public static ExternalBehavior LoadTree(TreeBehE tree, bool usePool = true)
        {
            // usePool false forces a fresh clone, which BehaviourPool.AddToPool relies on so that
            // filling the pool does not take back the instances it has just added.
            var result = usePool ? BehaviourPool.Get(tree.ToString()) : null;
            return result ?? BehaviourFarm.GetNew(tree);
        }

        public static void StopBehavior(BehaviorTree tree)
        {
            if (tree != null) tree.DisableBehavior();
        }

        public static void PauseBehavior(BehaviorTree tree)
        {
            // The true argument is the pause flag of DisableBehavior, so the tree is paused rather
            // than stopped before ResumeBehavior enables it again.
            if (tree != null) tree.DisableBehavior(true);
        }

        public static void ResumeBehavior(BehaviorTree tree)
        {
            if (tree != null) tree.EnableBehavior();
        }

        /// <summary>
        /// Returns true when the NPC was being carried and has now been dropped and given
        /// WakeWhileCarriedBeh, which tells RunNewBehTree to discard the tree it was asked to run.
        /// </summary>
        private static bool ProcessCarriedWake(NpcBaseAi npcAi)
        {
            if (NpcStatusDataController.CompareToStatus(npcAi.Npc, NpcStatusDataController.StatusE.IsCarriedByPlayer))
            {
                var player = npcAi.Npc.StatusData.CarryingNpc;
                // The list is built before CarryingNpc is cleared because it reaches the carrier
                // through that field; it is stored below as the Carrier tree variable.
                var list = new List<NpcBaseAi> {npcAi.Npc.StatusData.CarryingNpc.BaseAiComp};
                player.StatusData.CarriedBody = null;
                npcAi.Npc.StatusData.CarryingNpc = null;
                npcAi.Npc.UpdateZcoords = true;
                // Reattaches the clip under the game's NPC container, undoing the carry.
                GOManager.SetParent(GameController.Instance.NpcContainer, npcAi.Npc.GetNpcCompsData().Clip, false);
                StatusEffectController.RemoveInTurn(player, StatusEffectData.EffectTidE.Overweighten);
                LoadAndRunTree(npcAi, TreeBehE.WakeWhileCarriedBeh);
                NpcController.ChangeSuspicionVal(npcAi.Npc, 15);
                // Written after LoadAndRunTree has installed the wake tree, so the variable is set
                // on that tree.
                npcAi.BehaviourTree.SetVariableValue("Carrier", list);
                return true;
            }
            return false;
        }

        public static void RunNewBehTree(NpcBaseAi npcAi, ExternalBehavior beh)
        {
            // The carried case is handled before the null check, so it runs even when beh is null.
            if (ProcessCarriedWake(npcAi) || beh == null) return;
            // Dead, arrested or still carried NPCs keep their current tree.
            if (npcAi.Npc.StatusData.IsDead || npcAi.Npc.StatusData.IsArrested || npcAi.Npc.StatusData.CarryingNpc != null) return;

            npcAi.Npc.ResetToDefaultStatusParams();
            npcAi.Npc.ResetSignPosition();
            // Only a name that exactly matches a TreeBehE value updates the status. Clones from
            // BehaviourFarm.GetNew are named this way: a CallCopsBeh clone is named "CallCopsBeh",
            // not the "(Clone)" name that Instantiate gives.
            if (Enum.IsDefined(typeof(TreeBehE), beh.name))
            {
                var enumVal = (TreeBehE)Enum.Parse(typeof(TreeBehE), beh.name, true);
                NpcStatusDataController.UpdateStatusToBehaviour(npcAi.Npc.StatusData, enumVal);
            }

            // For the NPC's first tree, the component is cached and the tree assigned with
            // StartWhenEnabled off, and Start only runs in the deferred task with delay 1.
            if (npcAi.BehaviourTree == null)
            {
                if (beh == null) return;
                npcAi.Npc.AddLog("RunNewBehTree: " + beh.name);
                npcAi.BehaviourTree = npcAi.gameObject.GetComponent<BehaviorTree>();
                npcAi.BehaviourTree.StartWhenEnabled = false;
                npcAi.BehaviourTree.ExternalBehavior = beh;
                
                FrameCreator.AddDelayedTask(1, "RunNewBeh", () =>
                {
                    npcAi.BehaviourTree.StartWhenEnabled = true;
                    npcAi.BehaviourTree.Start();
                });
            }
            else
            {
                // If the component is installed but has no ExternalBehavior, the NPC is killed
                // instead of being given the new tree.
                if (npcAi.BehaviourTree.ExternalBehavior == null)
                {
                    npcAi.Npc.Kill();
                    return;
                }
                if (beh == null) return;
                StopBehavior(npcAi.BehaviourTree);
                // With the same tree name, the running instance is stopped and re-enabled in the
                // deferred task with its variable values kept (ResetValuesOnRestart false); the
                // instance passed in is not installed.
                if (npcAi.BehaviourTree.ExternalBehavior.name == beh.name)
                {
                    npcAi.Npc.AddLog("RestartBehTree: " + beh.name);
                    npcAi.BehaviourTree.ResetValuesOnRestart = false;
                    FrameCreator.AddDelayedTask(1, "RunNewBeh", () =>
                    {
                        // npcAi == null also catches a component destroyed during the delay,
                        // through Unity's overloaded equality.
                        if (npcAi == null || npcAi.Npc.StatusData.IsDead) return;
                        ResumeBehavior(npcAi.BehaviourTree);
                    });
                }
                else
                {
                    // With a different tree, the outgoing instance is returned to BehaviourPool
                    // first. Going from DefaultForAllBeh to CallCopsBeh adds the old instance to
                    // the DefaultForAllBeh list; names that BehaviourPool does not pool are
                    // ignored by Add.
                    BehaviourPool.Add(npcAi.BehaviourTree.ExternalBehavior);
                    npcAi.Npc.AddLog("RunNewBehTree: " + beh.name);
                    npcAi.BehaviourTree.StartWhenEnabled = false;
                    npcAi.BehaviourTree.ExternalBehavior = beh;

                    FrameCreator.AddDelayedTask(1, "RunNewBeh", () =>
                    {
                        if (npcAi == null || npcAi.Npc.StatusData.IsDead) return;
                        npcAi.BehaviourTree.StartWhenEnabled = true;
                        npcAi.BehaviourTree.Start();
                    });
                }
            }
        }
    }
}
