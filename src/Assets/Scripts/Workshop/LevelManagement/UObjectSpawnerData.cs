/*
 * Serializable record of an object spawner that SpawnerConverterController.ConvertSpawnerObject
 * fills. The defaults here remain only for fields that the conversion does not set.
 */
using System;
using Assets.Scripts.Controllers.UObjects;
using UnityEngine;

namespace Assets.Scripts.Workshop.LevelManagement
{
    [Serializable]
    public class UObjectSpawnerData
    {
        public Vector3 Position = new Vector3();

        public int SpawnCycles = 1;

        public int ObjAngle = 0;

        public string[] Pathes = new string[1];

        public Vector2 SpawnArea = Vector2.one*10;

        public float StaticZCoord = 0;

        public string Name = "SampleObject";

        public int SpawnLimit = 0;

        public int Depth = 0;

        public bool DynamicZ = false;

        public bool IsFlipped = false;

        /// <summary>
        /// ConvertSpawnerObject sets neither WallFlipX nor WallFlipY, so converted records keep
        /// false.
        /// </summary>
        public bool WallFlipX = false;

        public bool WallFlipY = false;

        public Vector2 DepthLimits = new Vector2(-50, 50);

        public bool RespawnOnAwake = true;

        public UObjectContructorData ConstuctData = new UObjectContructorData();

        public string AiType = "GasTrap";

        public string RequiredItem = "no";

        public string SpawnedItem = "no";
    }
}
