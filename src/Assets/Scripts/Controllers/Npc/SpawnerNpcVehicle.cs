/*
 * Turns a scene spawner into a registered vehicle. CreateNpcVehicle packs the inspector fields and
 * the waypoint components found under the spawner into NpcVehicleData. It then loads the prefab as
 * a child of the spawner, sets its Z angle, initialises its AI with the data and hands it to
 * NpcVehicleController.
 */
namespace Assets.Scripts.Controllers.Npc
{
    using System.Collections.Generic;
    using System.Linq;
    using Assets.Scripts.Core.GameObjectManager;
    using Assets.Scripts.SceneObjects;
    using UnityEngine;

    /// <summary>
    /// Creates the level's vehicle from ObjPath with the waypoints under this spawner and gives it
    /// to NpcVehicleController, where it waits until it is called.
    /// </summary>
    public class SpawnerNpcVehicle : MonoBehaviour
    {
        public string ObjPath;
        public NpcVehicleBaseAi.VehicleAiTypeE NpcVehicleAiType;
        public List<NpcVehicleBaseAi.VehicleAiSubTypeE> NpcVehicleAiSubTypeList = new List<NpcVehicleBaseAi.VehicleAiSubTypeE>();
        public bool DynamicZ;
        public float StaticZCoord;
        public int Angle;

        private NpcVehicleBaseAi _vehicle;

        public void CreateNpcVehicle()
        {
            // GetComponentsInChildren also searches this GameObject itself and returns the
            // waypoints in hierarchy order; data.Parent makes the loaded clip a child of this
            // spawner.
            var data = new NpcVehicleData
            {
                VehicleWaypointList = GetComponentsInChildren<NpcVehicleWaypoint>().ToList(),
                NpcVehicleAiType = NpcVehicleAiType,
                NpcVehicleAiSubTypeList = NpcVehicleAiSubTypeList,
                DynamicZ = DynamicZ,
                StaticZCoord = StaticZCoord,
                ObjPath = ObjPath,
                Angle = Angle,
                Parent = gameObject
            };
            var clip = GOManager.LoadFromResources(ObjPath, data.Parent);
            // Only the Z angle is set, which overwrites any X or Y rotation the prefab had.
            clip.transform.eulerAngles = new Vector3(0, 0, Angle);
            // A prefab that already carries the AI component keeps it; otherwise a plain
            // NpcVehicleBaseAi is added, so Init always has a target.
            _vehicle = clip.GetComponent<NpcVehicleBaseAi>() ?? clip.AddComponent<NpcVehicleBaseAi>();
            _vehicle.Init(data);
            // Registration comes after Init, so the controller never receives an uninitialised
            // vehicle.
            NpcVehicleController.Instance.AddVehicle(_vehicle);
        }

        public void Destruct()
        {
            // Only drops this spawner's reference; the vehicle stays registered until
            // NpcVehicleController.DestroyAllUObject runs.
            _vehicle = null;
        }
    }
}
