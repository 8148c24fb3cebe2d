/*
 * Component added by GOManager.Init that does GOManager's instantiation and destruction. Clones go
 * to the world origin with identity rotation. A null argument yields null or does nothing.
 */
using UnityEngine;

namespace Assets.Scripts.Core.GameObjectManager
{
    class GOScript : MonoBehaviour
    {
        public GameObject InstantiateObject(GameObject prefab)
        {
            if (prefab == null)
            {
                return null;
            }
            var position = new Vector3(0, 0, 0);
            var rotation = Quaternion.identity;
            return Instantiate(prefab, position, rotation) as GameObject;
        }

        public void DestroyObject(GameObject obj)
        {
            if (obj == null)
            {
                return;
            }
            // Unity's Destroy removes the object at the end of the current frame, not immediately.
            Destroy(obj);
        }
    }
}
