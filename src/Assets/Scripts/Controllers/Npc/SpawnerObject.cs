/*
 * Spawns scene objects through UObjectsController.CreateUObj and keeps a list of them, so that
 * SpawnLimit caps how many exist at once. Each ActivateSpawnCycle call first drops stale entries
 * from that list. It then creates up to SpawnCycles objects, each from a randomly chosen non-empty
 * path, and stops early once the limit is reached.
 */
namespace Assets.Scripts.Controllers.Npc
{
    using System.Collections.Generic;
    using System.Linq;
    using Assets.Scripts.Controllers.UObjects;
    using Assets.Scripts.Core.GameObjectManager;
    using Assets.Scripts.Item;
    using Assets.Scripts.SceneObjects;
    using UnityEngine;

    /// <summary>
    /// Spawns scene objects (traps, props) from the prefabs in Pathes, SpawnCycles at a time, at
    /// random places in SpawnArea around the spawner.
    /// </summary>
    public class SpawnerObject : MonoBehaviour
    {
        public int SpawnCycles = 1;
        public string[] Pathes = new string[1];
        public Vector2 SpawnArea = Vector2.one * 10;
        public int ObjAngle;
        public float StaticZCoord;
        public string Name = "SampleObject";
        /// <summary>
        /// Most objects of this spawner present at once; 0 means no limit.
        /// </summary>
        public int SpawnLimit;
        public bool DynamicZ;
        public int Depth;
        public Vector2 DepthLimits = new Vector2(-50, 50);
        public bool RespawnOnAwake = true;
        public bool IsFlipped;
        public UObjectBase.ObjectAiTypeE AiType = UObjectBase.ObjectAiTypeE.GasTrap;
        public UObjectContructorData ConstructorData = new UObjectContructorData();
        public ItemTemplate.ItemTidE RequiredItem = ItemTemplate.ItemTidE.no;
        public ItemTemplate.ItemTidE SpawnedItem = ItemTemplate.ItemTidE.no;

        private readonly List<UObjectBase> _spawned = new List<UObjectBase>();

        /// <summary>
        /// A label names the spawned objects; without one they take Name.
        /// </summary>
        public void ActivateSpawnCycle(string label = "")
        {
            var pathes = Pathes.Where(e => !string.IsNullOrEmpty(e)).ToArray();
            if (pathes.Length == 0)
            {
                return;
            }
            // Entries that compare equal to null are removed here so they no longer count toward
            // SpawnLimit.
            _spawned.RemoveAll(e => e == null);
            var objName = string.IsNullOrEmpty(label) ? Name : label;
            for (var i = 0; i < SpawnCycles; i++)
            {
                // The limit is checked before each spawn: with SpawnLimit 3, two tracked objects
                // and SpawnCycles 5, only one more object is made.
                if (SpawnLimit > 0 && _spawned.Count >= SpawnLimit)
                {
                    return;
                }
                // Halving a value from Random.Range over ±SpawnArea keeps the offset within half
                // the area each way, so SpawnArea (10, 10) places objects up to 5 units from the
                // spawner on x and y.
                var position = transform.position + new Vector3(Random.Range(-SpawnArea.x, SpawnArea.x) / 2f,
                                   Random.Range(-SpawnArea.y, SpawnArea.y) / 2f, 0);
                // With DynamicZ, depth comes from the object's height through GOManager.FixZIndex;
                // otherwise every object gets StaticZCoord.
                position.z = DynamicZ ? GOManager.FixZIndex(position.y) : StaticZCoord;
                _spawned.Add(UObjectsController.CreateUObj(position, objName, AiType, RequiredItem, SpawnedItem, IsFlipped,
                    ObjAngle, ConstructorData, pathes[Random.Range(0, pathes.Length)]));
            }
        }

        /// <summary>
        /// Clears the list only and leaves the spawned objects in the scene, so the next cycle
        /// counts from zero against SpawnLimit.
        /// </summary>
        public void Destruct()
        {
            _spawned.Clear();
        }
    }
}
