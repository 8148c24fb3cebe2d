/*
 * Keeps spare ExternalBehavior instances per tree name so NPCs can switch trees without cloning
 * each time. Fill creates a holder object with a BehaviorTree and prefills selected trees through
 * BehaviourController.LoadTree. After that, BehaviourController.RunNewBehTree returns outgoing
 * trees with Add, and LoadTree takes them back with Get. Only names on the IsPooled list are
 * stored, and all state is static.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using UnityEngine;

namespace Assets.Scripts.Npc
{
    public class BehaviourPool : MonoBehaviour
    {
        private static Dictionary<string, List<ExternalBehavior>> _behTreePool =
            new Dictionary<string, List<ExternalBehavior>>();
        /// <summary>
        /// When true, Add, Get and Fill refresh the BehaviourPoolInspector log; the inspector only
        /// exists after Fill has run.
        /// </summary>
        public static bool DebugList = false;
        public static bool IsPooled(string treeName)
        {
            // A null or empty name is never pooled.
            if (string.IsNullOrEmpty(treeName)) return false;
            return treeName.Equals("CopInvestigateBeh")
                   || treeName.Equals("CallCopsBeh")
                   || treeName.Equals("RunAwayFromCrimeBeh")
                   || treeName.Equals("DriveAwayBeh")
                   || treeName.Equals("DanceWatcherBeh")
                   || treeName.Equals("PoisonDemag")
                   || treeName.Equals("AggressiveWitness")
                   || treeName.Equals("RuntoReportForCop")
                   || treeName.Equals("ArrestTargetBeh")
                   || treeName.Equals("ItemMerchantFinish")
                   || treeName.Equals("DefaultForAllBeh")
                   || treeName.Equals("AggressiveWitness")
                   || treeName.Equals("RuntoReportForCop")
                   || treeName.Equals("MegoZombie")
                   || treeName.Equals("CrazyZombie");
        }

        public static void Add(ExternalBehavior tree)
        {
            // Any exception, such as the one from reading the name of a null tree, is swallowed,
            // so Add never throws to its caller.
            try
            {
                // Names that are not pooled are ignored, and an instance already in its list is
                // not added a second time.
                if (!IsPooled(tree.name)) return;

                if (!_behTreePool.ContainsKey(tree.name))
                    _behTreePool.Add(tree.name, new List<ExternalBehavior>());
                if (!_behTreePool[tree.name].Contains(tree))
                    _behTreePool[tree.name].Add(tree);

                if (DebugList) _inspector.UpdateLog(_behTreePool);
            }
            catch
            {
                //ignored
            }
        }

        public static ExternalBehavior Get(string tree)
        {
            _beh = null;
            // Takes the most recently added instance (the last in the list) and removes it.
            // Returns null when the name is not pooled, has no list or the list is empty, and
            // LoadTree then clones a new one.
            if (IsPooled(tree) && _behTreePool.ContainsKey(tree))
            {
                var count = _behTreePool[tree].Count;
                if (count > 0)
                {
                    _beh = _behTreePool[tree][count - 1];
                    _behTreePool[tree].RemoveAt(count - 1);
                }
            }
            if (DebugList) _inspector.UpdateLog(_behTreePool);
            return _beh;
        }

        private static BehaviourPoolInspector _inspector;
        private static ExternalBehavior _beh;
        private static BehaviorTree _behTree;

        public static void Fill()
        {
            // The holder's BehaviorTree only serves as a slot in which each new instance is
            // installed and stopped before it is pooled; StartWhenEnabled off keeps it from
            // starting.
            var holder = new GameObject("BehPoolInspector");
            _inspector = holder.AddComponent<BehaviourPoolInspector>();
            _behTree = holder.AddComponent<BehaviorTree>();
            _behTree.StartWhenEnabled = false;

            // Counts are instances per name, e.g. 20 RunAwayFromCrimeBeh. CallCopsBeh is listed
            // twice, so it starts with two. MegoZombie, CrazyZombie and ItemMerchantFinish are
            // poolable but only enter the pool when RunNewBehTree returns them.
            AddToPool(BehaviourController.TreeBehE.RunAwayFromCrimeBeh, 20);
            AddToPool(BehaviourController.TreeBehE.AggressiveWitness, 5);
            AddToPool(BehaviourController.TreeBehE.DefaultForAllBeh, 10);
            AddToPool(BehaviourController.TreeBehE.CallCopsBeh, 1);
            AddToPool(BehaviourController.TreeBehE.CopInvestigateBeh, 1);
            AddToPool(BehaviourController.TreeBehE.DriveAwayBeh, 1);
            AddToPool(BehaviourController.TreeBehE.ArrestTargetBeh, 1);
            AddToPool(BehaviourController.TreeBehE.DanceWatcherBeh, 10);
            AddToPool(BehaviourController.TreeBehE.PoisonDemag, 3);
            AddToPool(BehaviourController.TreeBehE.CallCopsBeh, 1);
            AddToPool(BehaviourController.TreeBehE.RuntoReportForCop, 1);

            _behTree.DisableBehavior();
            if (DebugList) _inspector.UpdateLog(_behTreePool);
        }

        private static void AddToPool(BehaviourController.TreeBehE tree, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Each pass installs a fresh clone in the holder tree, stops it and pools it; the
                // holder keeps the last one installed until Fill disables it.
                _behTree.ExternalBehavior = BehaviourController.LoadTree(tree, false);
                BehaviourController.StopBehavior(_behTree);
                Add(_behTree.ExternalBehavior);
            }
        }
    }
}
