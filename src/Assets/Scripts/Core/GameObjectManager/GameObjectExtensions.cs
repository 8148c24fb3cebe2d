/*
 * Extension wrappers that pass each call unchanged to the GOManager method of the same name, so
 * code can write obj.SetX(x) instead of handing the object to GOManager.
 */
using UnityEngine;

namespace Assets.Scripts.Core.GameObjectManager
{
    /// <summary>
    /// GOManager's helpers called on the object itself; the object is the parent where there is one.
    /// </summary>
    public static class GameObjectExtensions
    {
        public static GameObject GetChildByName(this GameObject parent, string name)
        {
            return GOManager.GetChildByName(parent, name);
        }

        /// <summary>
        /// The receiver becomes the parent and the argument becomes the child.
        /// </summary>
        public static void SetParent(this GameObject parent, GameObject child)
        {
            GOManager.SetParent(parent, child);
        }

        public static void SetX(this GameObject container, float position)
        {
            GOManager.SetX(container, position);
        }

        public static void SetY(this GameObject container, float position)
        {
            GOManager.SetY(container, position);
        }

        public static void SetZ(this GameObject container, float position, bool isLocal = true)
        {
            // isLocal defaults to true and is passed straight through.
            GOManager.SetZ(container, position, isLocal);
        }

        public static void SetAlpha(this GameObject parent, double alpha)
        {
            GOManager.SetAlpha(parent, alpha);
        }

        public static void Destroy(this GameObject obj)
        {
            // Called as obj.Destroy(), this resolves to GOManager.Destroy, because Unity's
            // Object.Destroy is static and cannot be called through an instance.
            GOManager.Destroy(obj);
        }

        public static float FixZIndex(this Transform obj)
        {
            // Extends Transform, not GameObject, and returns whatever value GOManager.FixZIndex
            // computes.
            return GOManager.FixZIndex(obj);
        }
    }
}
