/*
 * A single shared registry of the level's called-in vehicles. Spawners register each vehicle here;
 * callers then ask whether a police vehicle is on its way, or ask for a parked vehicle of a
 * sub-type to be sent with a list of characters. Level teardown destroys every vehicle's
 * GameObject and empties the list. Null entries are skipped on every pass.
 */
namespace Assets.Scripts.Controllers.Npc
{
    using System.Collections.Generic;
    using System.Linq;
    using Assets.Scripts.SceneObjects;
    using UnityEngine;

    /// <summary>
    /// The level's vehicles that bring characters on call (police car, ambulance).
    /// </summary>
    public class NpcVehicleController
    {
        /// <summary>
        /// Created once by the static initializer, so every caller shares this one instance and its
        /// list.
        /// </summary>
        private static readonly NpcVehicleController _instance = new NpcVehicleController();

        /// <summary>
        /// Kept in the order vehicles were added, which decides which parked vehicle
        /// DriveInNpcVehicleSub tries first.
        /// </summary>
        private readonly List<NpcVehicleBaseAi> _vehicleList = new List<NpcVehicleBaseAi>();

        public static NpcVehicleController Instance
        {
            get { return _instance; }
        }

        public void AddVehicle(NpcVehicleBaseAi vehicle)
        {
            // Appends as given: adding the same vehicle twice lists it twice, and a null entry is
            // kept but skipped by the other methods.
            _vehicleList.Add(vehicle);
        }

        public bool CheckIfPoliceIsOnTheWay()
        {
            // True only when some non-null vehicle has the Police sub-type and IsDrivingIn reports
            // true; an empty list gives false.
            return _vehicleList.Any(e => e != null && e.HasSubType(NpcVehicleBaseAi.VehicleAiSubTypeE.Police) && e.IsDrivingIn());
        }

        /// <summary>
        /// Sends a parked vehicle of the kind with the given characters; null when none is free.
        /// </summary>
        public NpcVehicleBaseAi DriveInNpcVehicleSub(NpcVehicleBaseAi.VehicleAiSubTypeE subType, List<NpcAiController.NpcAiTypeE> npcList)
        {
            foreach (var vehicle in _vehicleList)
            {
                // The conditions short-circuit, so DriveIn is tried only on a parked vehicle of
                // the kind; when it returns false the search moves on to the next vehicle in list
                // order.
                if (vehicle != null && vehicle.HasSubType(subType) && vehicle.IsParked() && vehicle.DriveIn(npcList))
                {
                    return vehicle;
                }
            }
            return null;
        }

        public void DestroyAllUObject()
        {
            foreach (var vehicle in _vehicleList)
            {
                if (vehicle != null)
                {
                    // Destroys the vehicle's whole GameObject, not only its AI component.
                    Object.Destroy(vehicle.gameObject);
                }
            }
            // Cleared after the loop, so the registry starts empty for vehicles added later.
            _vehicleList.Clear();
        }
    }
}
