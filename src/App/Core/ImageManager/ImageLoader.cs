/*
 * Loads a Texture from Resources by path and wraps it in a new tk2dSprite GameObject. The sprite
 * covers the whole texture with its anchor at (0,0). With caching on, textures are kept per path
 * in a static dictionary until RemoveFromCashe drops one path, or CleanCache empties the
 * dictionary and asks Unity to unload assets nothing references.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App.Core.ImageManager
{
    public static class ImageLoader
    {
        static Dictionary<string, Texture> _cachedTextures = new Dictionary<string, Texture>();

        public static GameObject LoadImage(string path, string name = "", bool cashe = false)
        {
            Texture texture = null;
            if (cashe)
            {
                // With caching on, only the first request for a path reaches Resources.Load, and
                // later requests reuse the stored result.
                if (_cachedTextures.ContainsKey(path))
                {
                    texture = _cachedTextures[path];
                }
                else
                {
                    texture = Resources.Load(path, typeof(Texture)) as Texture;
                    _cachedTextures.Add(path, texture);
                }
            }
            else
            {
                texture = Resources.Load(path, typeof(Texture)) as Texture;
            }

            // ReferenceEquals tests the plain C# reference rather than Unity's overloaded null
            // check, and a failed load makes the method return null.
            if (!ReferenceEquals(texture, null))
            {
                Rect _rectImage = new Rect(0, 0, texture.width, texture.height);
                Vector2 _vecImage = new Vector2(0f, 0f);
                var collectionSize = tk2dSpriteCollectionSize.ForTk2dCamera();
                var image = tk2dSprite.CreateFromTexture(texture, collectionSize, _rectImage, _vecImage);
                if (name != string.Empty)
                {
                    image.name = name;
                }
                return image;
            }
            return null;
        }

        public static void RemoveFromCashe(string path)
        {
            if (_cachedTextures.ContainsKey(path))
            {
                _cachedTextures.Remove(path);
            }
        }

        public static void CleanCache()
        {
            _cachedTextures.Clear();
            Resources.UnloadUnusedAssets();
        }
    }
}
