using UnityEngine;

namespace Assets.Scripts.Core.SpriteManager
{
    /// <summary>
    /// Sprite and text helpers: a sprite from a collection named like its resource, and the alpha of
    /// a sprite or text colour.
    /// </summary>
    public static class SpriteExtensions
    {
        public static void SetSprite(this tk2dSprite sprite, string collectionName, string spriteName)
        {
            sprite.SetSprite(Resources.Load<tk2dSpriteCollectionData>(collectionName), spriteName);
        }

        public static void SetAlpha(this tk2dBaseSprite sprite, float alpha)
        {
            var color = sprite.color;
            color.a = alpha;
            sprite.color = color;
        }

        public static void SetAlpha(this tk2dTextMesh textMesh, float alpha)
        {
            var color = textMesh.color;
            color.a = alpha;
            textMesh.color = color;
        }
    }
}
