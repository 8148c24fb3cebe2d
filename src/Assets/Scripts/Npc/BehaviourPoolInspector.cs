/*
 * Shows the pool's contents in the Unity Inspector: UpdateLog rebuilds the public Log list with
 * one "name: count" line per pooled tree name, followed by the total across all names.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using UnityEngine;

namespace Assets.Scripts.Npc
{
    public class BehaviourPoolInspector : MonoBehaviour
    {
        public List<string> Log = new List<string>();
        private int count;

        public void UpdateLog(Dictionary<string, List<ExternalBehavior>> dict)
        {
            Log.Clear();
            count = 0;
            foreach (var key in dict.Keys)
            {
                Log.Add(key + ": " + dict[key].Count);
                count += dict[key].Count;
            }
            Log.Add("  PoolSize: " + count);
        }
    }
}
