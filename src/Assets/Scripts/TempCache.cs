/*
 * Plain holder for a sprite's name, anchor, anchor vector, positions and trimmed and untrimmed
 * bounds.
 */
using UnityEngine;

namespace Assets.Scripts
{
    internal class TempCache
    {
        public Vector2 anchorV2;
        public string name = string.Empty;
        public Vector3[] bounds;
        public Vector3[] boundsUntrimmed;
        public tk2dSpriteCollectionDefinition.Anchor anchor;
        public Vector3[] position;
    }
}
