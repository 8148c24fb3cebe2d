/*
 * Applies sprite settings from a UObjectContructorData to the tk2d sprite components of a
 * GameObject, and copies such data between instances. ApplyData picks the component by BaseType
 * and sets its clip, tiling or slicing values, then flips the sprite and may move the object.
 * CopyData copies the fields one by one.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.UObjects
{
    public class ConstructorController
    {
        public ConstructorController()
        {
        }

        public static void ConvertSpawnerToData()
        {
        }

        /// <summary>
        /// Does nothing when either argument is null or BaseType is None. If the component for the
        /// chosen kind is missing, that step is skipped without error. The flip step runs for any
        /// sprite found through tk2dBaseSprite, whichever branch ran.
        /// </summary>
        public static void ApplyData(GameObject clip, UObjectContructorData data)
        {
            if (data == null || clip == null || data.BaseType == UObjectContructorData.SpriteBaseTypeE.None)
            {
                return;
            }

            tk2dBaseSprite spriteBase = clip.GetComponent<tk2dBaseSprite>();

            if (data.BaseType == UObjectContructorData.SpriteBaseTypeE.Normal)
            {
            }
            else if (data.BaseType == UObjectContructorData.SpriteBaseTypeE.Clipped)
            {
                tk2dClippedSprite sprite = clip.GetComponent<tk2dClippedSprite>();

                if (sprite != null)
                {
                    sprite.ClipRect = data.ClipRegion;
                }
            }
            else if (data.BaseType == UObjectContructorData.SpriteBaseTypeE.Tiled)
            {
                tk2dTiledSprite sprite = clip.GetComponent<tk2dTiledSprite>();

                if (sprite != null)
                {
                    sprite.dimensions = data.Dimensions;
                    sprite.anchor = data.Anchor;
                }
            }
            else if (data.BaseType == UObjectContructorData.SpriteBaseTypeE.Sliced)
            {
                tk2dSlicedSprite sprite = clip.GetComponent<tk2dSlicedSprite>();

                if (sprite != null)
                {
                    sprite.anchor = data.Anchor;
                    // SetBorder receives the rect's x, y, width and height, in that order, as its
                    // four border values.
                    sprite.SetBorder(data.SlicedBorder.x, data.SlicedBorder.y, data.SlicedBorder.width,
                        data.SlicedBorder.height);
                }
            }

            if (spriteBase != null)
            {
                spriteBase.FlipX = data.FlipX;
                spriteBase.FlipY = data.FlipY;
            }

            // ChangePosition acts as a one-shot request: the position is applied once and the flag
            // is cleared on the data object, so later calls with the same data leave the transform
            // alone.
            if (data.ChangePosition)
            {
                clip.transform.position = data.Position;
                data.ChangePosition = false;
            }
        }

        public void UpdateWallCollider()
        {
        }

        /// <summary>
        /// Overwrites target with src field by field; a null argument throws
        /// NullReferenceException.
        /// </summary>
        public static void CopyData(UObjectContructorData src, UObjectContructorData target)
        {
            target.BaseType = src.BaseType;
            target.ColorBase = src.ColorBase;
            target.Dimensions = src.Dimensions;
            target.ChangePosition = src.ChangePosition;
            target.Position = src.Position;
            target.Anchor = src.Anchor;
            target.ClipRegion = src.ClipRegion;
            target.SlicedBorder = src.SlicedBorder;
            target.DrawBordersOnly = src.DrawBordersOnly;
            target.FlipX = src.FlipX;
            target.FlipY = src.FlipY;
            target.IsWall = src.IsWall;
        }
    }
}
