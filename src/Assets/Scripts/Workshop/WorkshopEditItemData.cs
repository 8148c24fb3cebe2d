/*
 * Per-item state for the workshop editor: references to the scene object, target or NPC spawner
 * behind the item, flags for hover, selection and drag, and cached drag offset, previous position,
 * tile data and click delta.
 */
using System;
using Assets.Scripts.Npc;
using Assets.Scripts.SceneObjects;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Workshop
{
    public class WorkshopEditItemData
    {
        public enum OnCompleteTracksE
        {
            Nothing,
            Repeat,
            Default,
        }

        /// <summary>
        /// All three references start null.
        /// </summary>
        public UObjectBase UobjRef = null;
        public TargetMono TargetMonoRef = null;
        public Controllers.Npc.SpawnerNpc NpcSpawnerRef = null;
        public bool ColorImpulse = false;
        private bool _isHovered = false;
        private bool _isSelected = false;
        private bool _isdragged = false;
        public bool CanBeDragged = false;
        public bool IsNewlyCreated = false;

        public Vector2 DragOffset = new Vector2();
        public Vector3 PrevPosCache = new Vector3();
        public Vector2 TileSizeCached = new Vector2();
        public Vector3 TilePosCached = new Vector3();
        public float LastClickedDelta = 0f;
    }
}
