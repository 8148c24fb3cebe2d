/*
 * Moves spawner settings between scene objects and data records. ConvertSpawnerObject builds a
 * UObjectSpawnerData from a SpawnerObject, and ApplyTargetSpawnerData pushes a TargetSpawnerData
 * onto a TargetMono and stores it there.
 */
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.UObjects;
using Assets.Scripts.Npc;

namespace Assets.Scripts.Workshop.LevelManagement
{
    public class SpawnerConverterController
    {
        public static UObjectSpawnerData ConvertSpawnerObject(SpawnerObject src)
        {
            var data = new UObjectSpawnerData();
            data.SpawnCycles = src.SpawnCycles;
            // The position comes from the spawner's transform, not from a data field.
            data.Position = src.transform.position;
            // The array is shared by reference, so an edit through either object changes both.
            data.Pathes = src.Pathes;
            data.SpawnArea = src.SpawnArea;
            data.ObjAngle = src.ObjAngle;
            data.StaticZCoord = src.StaticZCoord;
            data.Name = src.Name;
            data.SpawnLimit = src.SpawnLimit;
            data.DynamicZ = src.DynamicZ;
            data.Depth = src.Depth;
            data.DepthLimits = src.DepthLimits;
            data.RespawnOnAwake = src.RespawnOnAwake;
            data.IsFlipped = src.IsFlipped;
            data.AiType = src.AiType.ToString();
            // This fills the ConstuctData instance that UObjectSpawnerData creates in its field
            // initializer.
            ConstructorController.CopyData(src.ConstructorData, data.ConstuctData);
            data.RequiredItem = src.RequiredItem.ToString();
            data.SpawnedItem = src.SpawnedItem.ToString();

            return data;
        }

        public static void ApplyTargetSpawnerData(TargetSpawnerData srcData, TargetMono target)
        {
            target.gameObject.transform.position = srcData.Position;
            target.gameObject.name = srcData.Name;
            target.Locked = srcData.Locked;
            target.IsBusy = srcData.IsBusy;
            target.Occupied = srcData.Occupied;

            target.SetLabel(srcData.Name);

            target.SetTargetSpawnerData(srcData);
        }
    }
}
