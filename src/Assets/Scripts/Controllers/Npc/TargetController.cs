namespace Assets.Scripts.Controllers.Npc
{
    using System.Collections.Generic;
    using System.Linq;
    using Assets.Scripts.Controllers.Game;
    using Assets.Scripts.Core.GameObjectManager;
    using Assets.Scripts.Npc;
    using Assets.Scripts.Workshop.LevelManagement;
    using UnityEngine;

    /// <summary>
    /// Creates, hands out and releases the targets characters walk to, and rescans the path grid
    /// when the level's obstacles change.
    /// </summary>
    public static class TargetController
    {
        private static readonly List<TargetMono> _createdTargets = new List<TargetMono>();

        /// <summary>
        /// Loads "Targets/" + data.Path under the level's room nodes and applies the data to it.
        /// </summary>
        public static TargetMono CreateTarget(TargetSpawnerData data)
        {
            var clip = GOManager.LoadFromResources("Targets/" + data.Path, GameController.Instance.RoomNodesContainer);
            var target = clip.GetComponent<TargetMono>() ?? clip.AddComponent<TargetMono>();
            SpawnerConverterController.ApplyTargetSpawnerData(data, target);
            _createdTargets.Add(target);
            return target;
        }

        public static void DestroyAllTarget()
        {
            foreach (var target in _createdTargets)
            {
                if (target != null)
                {
                    Object.Destroy(target.gameObject);
                }
            }
            _createdTargets.Clear();
        }

        /// <summary>
        /// The target is free again and stops being the character's current target.
        /// </summary>
        public static void ReleaseTarget(NpcBase npc, TargetMono target)
        {
            if (target == null)
            {
                return;
            }
            target.Occupied = false;
            if (npc != null && npc.GetCurrentTarget() == target)
            {
                npc.SetPathTarget(null);
            }
        }

        public static TargetMono GetRandomFreeTarget()
        {
            var free = Object.FindObjectsOfType<TargetMono>().Where(e => e.IsFree()).ToList();
            return free.Count == 0 ? null : free[Random.Range(0, free.Count)];
        }

        public static void NeedRescanAstar()
        {
            if (AstarPath.active != null)
            {
                AstarPath.active.Scan();
            }
        }
    }
}
