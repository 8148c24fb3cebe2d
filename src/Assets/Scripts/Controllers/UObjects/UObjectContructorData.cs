using System;
using UnityEngine;

namespace Assets.Scripts.Controllers.UObjects
{
    /// <summary>
    /// Sprite settings of an editor-built level object (kind of tk2d sprite, its clip, tiling or
    /// slicing, flips, a one-time position), applied by ConstructorController.ApplyData.
    /// </summary>
    [Serializable]
    public class UObjectContructorData
    {
        public enum SpriteBaseTypeE
        {
            None,
            Normal,
            Clipped,
            Tiled,
            Sliced
        }

        public SpriteBaseTypeE BaseType = SpriteBaseTypeE.None;
        public Color ColorBase = Color.white;
        public Rect ClipRegion = new Rect(0, 0, 1, 1);
        public Vector2 Dimensions;
        public tk2dBaseSprite.Anchor Anchor = tk2dBaseSprite.Anchor.MiddleCenter;
        public Rect SlicedBorder;
        public bool DrawBordersOnly;
        public bool FlipX;
        public bool FlipY;
        public bool ChangePosition;
        public Vector3 Position;
        public bool IsWall;
    }
}
