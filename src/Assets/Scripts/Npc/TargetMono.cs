using System;
using Assets.Scripts.Workshop.LevelManagement;
using BehaviorDesigner.Runtime;
using UnityEngine;

namespace Assets.Scripts.Npc
{
    /// <summary>
    /// A point characters walk to. An occupied, locked or busy target is not given to another
    /// character; BehTree is the tree a character runs once it is there.
    /// </summary>
    public class TargetMono : MonoBehaviour
    {
        public bool Occupied;
        public bool Locked;
        public bool IsBusy;
        public ExternalBehavior BehTree;

        private string _label = string.Empty;
        private TargetSpawnerData _data;

        public bool IsFree()
        {
            return !Occupied && !Locked && !IsBusy;
        }

        public void SetLabel(string label)
        {
            _label = label;
            var text = GetComponentInChildren<tk2dTextMesh>();
            if (text != null)
            {
                text.text = _label;
            }
        }

        /// <summary>
        /// Keeps the data and loads the tree it names.
        /// </summary>
        public void SetTargetSpawnerData(TargetSpawnerData data)
        {
            _data = data;
            if (Enum.IsDefined(typeof(BehaviourController.TreeBehE), _data.BehTree))
            {
                BehTree = BehaviourController.LoadTree((BehaviourController.TreeBehE)Enum.Parse(typeof(BehaviourController.TreeBehE), _data.BehTree));
            }
        }
    }
}
