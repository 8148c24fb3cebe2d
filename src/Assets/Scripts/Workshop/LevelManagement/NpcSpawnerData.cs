/*
 * Plain settings for one NPC spawner: its position and area, cycles and NPC limit, resource paths,
 * fixed angle, AI type, tracks and behaviour names.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Workshop.LevelManagement
{
    public class NpcSpawnerData
    {
        public Vector3 Position = Vector3.zero;

        public int SpawnCycles = 1;

        public Vector2 SpawnArea = Vector2.one*10;

        /// <summary>
        /// Starts as a single null entry.
        /// </summary>
        public string[] Pathes = new string[1];

        public bool ObjFixedAngle = true;

        public int ObjFixedAngleVal = 0;

        public string Label;

        public int MaxNpcCount = 0;

        public string NpcAiType = "Normal";

        public List<int> TrackIdList = new List<int>();

        public string OnCompleteTracks = string.Empty;

        public string StartBehaviour = string.Empty;

        public string DefaultBehaviour = string.Empty;

        public bool RespawnOnAwake = true;
    }
}
