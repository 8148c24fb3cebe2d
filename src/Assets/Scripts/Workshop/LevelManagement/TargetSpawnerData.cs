/*
 * Serializable settings for a level target node, with defaults for a new node. CloneData copies
 * another instance's values into this one.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Workshop.LevelManagement
{
    [Serializable]
    public class TargetSpawnerData
    {
        public int FrameCreated = 0;

        public Vector3 Position = Vector3.zero;

        public string Name = "Node";

        public string NameType = "Node";

        public string Path = "SimpleTarget";

        public bool CanBecomeBusy = true;

        public bool Locked = false;

        public bool IsBusy = false;

        public bool IsVisible = true;

        public bool Occupied = false;

        public bool RespawnOnAwake = false;

        public string BehTree = string.Empty;

        /// <summary>
        /// Copies every field except FrameCreated, which keeps this instance's own value.
        /// </summary>
        public void CloneData(TargetSpawnerData srcData)
        {
            Position = srcData.Position;
            Name = srcData.Name;
            NameType = srcData.NameType;
            Path = srcData.Path;
            CanBecomeBusy = srcData.CanBecomeBusy;
            Locked = srcData.Locked;
            IsBusy = srcData.IsBusy;
            IsVisible = srcData.IsVisible;
            Occupied = srcData.Occupied;
            RespawnOnAwake = srcData.RespawnOnAwake;
            BehTree = srcData.BehTree;
        }
    }
}
