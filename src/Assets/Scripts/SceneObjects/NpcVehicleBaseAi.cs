/*
 * Runs one vehicle through a cycle of parked, driving in, waiting and driving out, one Update
 * frame at a time. Init stores the vehicle's data and hides it. DriveIn claims the first free
 * waypoint and starts the trip. Update then moves the vehicle to the waypoint's ArrivalPoint,
 * spawns the passengers there and waits for the drive-out condition; after that it moves to the
 * LeavePoint, where Park frees the waypoint and hides the vehicle again. SetDriveOutCondition must
 * be called after DriveIn, because DriveIn resets the condition.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Npc;
using UnityEngine;

namespace Assets.Scripts.SceneObjects
{
    /// <summary>
    /// A vehicle that brings characters (police car, ambulance): it drives from a free waypoint's
    /// StartPoint to its ArrivalPoint, lets its characters out, and once its drive-out condition
    /// holds drives to the LeavePoint and is put away until it is called again.
    /// </summary>
    public class NpcVehicleBaseAi : MonoBehaviour
    {
        public enum VehicleAiTypeE
        {
        }

        public enum VehicleAiSubTypeE
        {
            Police,
            Doctor
        }

        public enum DriveOutConditionE
        {
            OnAllSpawnedNpcNull,
            OnTimer
        }

        private enum StateE
        {
            Parked,
            DriveIn,
            Waiting,
            DriveOut
        }

        /// <summary>
        /// World units per frame.
        /// </summary>
        public float Speed = 4f;

        /// <summary>
        /// Null until Init; Update does nothing while it is null.
        /// </summary>
        private NpcVehicleData _data;
        private StateE _state = StateE.Parked;
        private DriveOutConditionE _driveOutCondition = DriveOutConditionE.OnAllSpawnedNpcNull;
        /// <summary>
        /// Counted down once per Waiting frame under OnTimer.
        /// </summary>
        private int _driveOutTimer;
        /// <summary>
        /// Replaced by the list passed to DriveIn and kept by reference.
        /// </summary>
        private List<NpcAiController.NpcAiTypeE> _passengers = new List<NpcAiController.NpcAiTypeE>();
        /// <summary>
        /// Characters spawned on the current trip; cleared in Park.
        /// </summary>
        private readonly List<NpcBase> _spawnedNpcList = new List<NpcBase>();

        public void Init(NpcVehicleData data)
        {
            _data = data;
            gameObject.SetActive(false);
        }

        public bool HasSubType(VehicleAiSubTypeE subType)
        {
            return _data.NpcVehicleAiSubTypeList.Contains(subType);
        }

        public bool IsParked()
        {
            return _state == StateE.Parked;
        }

        /// <summary>
        /// On the way and its characters not out yet.
        /// </summary>
        public bool IsDrivingIn()
        {
            return _state == StateE.DriveIn;
        }

        /// <summary>
        /// Takes a free waypoint and starts driving in; false when every waypoint is busy.
        /// </summary>
        public bool DriveIn(List<NpcAiController.NpcAiTypeE> passengers)
        {
            // Waypoints are tried in list order, and null entries are skipped.
            var wayPoint = _data.VehicleWaypointList.FirstOrDefault(e => e != null && !e.IsBusy);
            if (wayPoint == null)
            {
                return false;
            }
            // Stays busy until Park, so a later DriveIn skips this waypoint in the meantime.
            wayPoint.IsBusy = true;
            _data.CurrnetWayPoint = wayPoint;
            _passengers = passengers;
            _driveOutCondition = DriveOutConditionE.OnAllSpawnedNpcNull;
            gameObject.SetActive(true);
            transform.position = Place(wayPoint.StartPoint.transform.position);
            var scale = transform.localScale;
            // Abs is taken first, so the sign of the x scale matches FlipVehicle on every trip
            // instead of toggling.
            transform.localScale = new Vector3(Mathf.Abs(scale.x) * (wayPoint.FlipVehicle ? -1 : 1), scale.y, scale.z);
            if (HasSubType(VehicleAiSubTypeE.Police))
            {
                AudioController.Instance.PlayAudio(AudioController.Instance.S_POLICERADIO, AudioController.ChannelTypeE.Effects);
            }
            _state = StateE.DriveIn;
            return true;
        }

        public void SetDriveOutCondition(DriveOutConditionE condition, int param = 0)
        {
            _driveOutCondition = condition;
            _driveOutTimer = param;
        }

        private Vector3 Place(Vector3 point)
        {
            // With DynamicZ, the depth follows the y coordinate through GOManager.FixZIndex;
            // otherwise every point gets StaticZCoord.
            return new Vector3(point.x, point.y, _data.DynamicZ ? GOManager.FixZIndex(point.y) : _data.StaticZCoord);
        }

        /// <summary>
        /// Moves at most Speed units toward the point, measured in x and y only, and returns true
        /// once it arrives. Example with Speed 4 and a distance of 10: it moves 4, then 4 more, and
        /// with 2 left it snaps onto the target and returns true.
        /// </summary>
        private bool MoveTo(Vector3 point)
        {
            var target = Place(point);
            var distance = Vector2.Distance(transform.position, target);
            if (distance <= Speed)
            {
                transform.position = target;
                return true;
            }
            transform.position += (target - transform.position) * (Speed / distance);
            return false;
        }

        private void Update()
        {
            var wayPoint = _data == null ? null : _data.CurrnetWayPoint;
            if (wayPoint == null)
            {
                return;
            }
            switch (_state)
            {
                case StateE.DriveIn:
                    if (MoveTo(wayPoint.ArrivalPoint.transform.position))
                    {
                        // Passengers spawn in the same frame the vehicle reaches ArrivalPoint.
                        LetOutPassengers();
                        _state = StateE.Waiting;
                    }
                    break;
                case StateE.Waiting:
                    if (CanDriveOut())
                    {
                        _state = StateE.DriveOut;
                    }
                    break;
                case StateE.DriveOut:
                    if (MoveTo(wayPoint.LeavePoint.transform.position))
                    {
                        Park();
                    }
                    break;
            }
        }

        private void LetOutPassengers()
        {
            var position = _data.CurrnetWayPoint.ArrivalPoint.transform.position;
            for (var i = 0; i < _passengers.Count; i++)
            {
                var type = _passengers[i];
                // Cops start by arresting when GameController has a PoliceArrestNpc and otherwise
                // by investigating, and they fall back to investigating. Any other type starts
                // with DoctorInvestigate and falls back to DoctorLeave.
                var startBeh = type == NpcAiController.NpcAiTypeE.Cop
                    ? BehaviourController.LoadTree(GameController.Instance.PoliceArrestNpc != null
                        ? BehaviourController.TreeBehE.ArrestTargetBeh
                        : BehaviourController.TreeBehE.CopInvestigateBeh)
                    : BehaviourController.LoadTree(BehaviourController.TreeBehE.DoctorInvestigate);
                var defaultBeh = BehaviourController.LoadTree(type == NpcAiController.NpcAiTypeE.Cop
                    ? BehaviourController.TreeBehE.CopInvestigateBeh
                    : BehaviourController.TreeBehE.DoctorLeave);
                // Passengers stand 10 units apart along x, and the prefab path is Npc/ followed by
                // the type's enum name.
                var npc = SpawnerNpc.SpawnNpc(GOManager.Load("Npc/" + type), position + new Vector3(i * 10f, 0, 0), type,
                    startBeh, defaultBeh, gameObject, i);
                // A failed spawn is not tracked, so it cannot hold the vehicle back.
                if (npc != null)
                {
                    _spawnedNpcList.Add(npc);
                }
            }
        }

        private bool CanDriveOut()
        {
            switch (_driveOutCondition)
            {
                case DriveOutConditionE.OnAllSpawnedNpcNull:
                    // All is true on an empty list, so with no spawned passengers the vehicle
                    // drives out on its first Waiting frame.
                    return _spawnedNpcList.All(e => e.GetNpcCompsData().Clip == null);
                case DriveOutConditionE.OnTimer:
                    // Decrements before testing: a param of 3 drives out on the third Waiting
                    // frame, and a param of 0 or less on the first.
                    return --_driveOutTimer <= 0;
            }
            return false;
        }

        private void Park()
        {
            // Freeing and forgetting the waypoint also makes Update idle until the next DriveIn.
            _data.CurrnetWayPoint.IsBusy = false;
            _data.CurrnetWayPoint = null;
            _spawnedNpcList.Clear();
            if (HasSubType(VehicleAiSubTypeE.Police))
            {
                AudioController.Instance.StopAudio(AudioController.Instance.S_POLICERADIO);
            }
            _state = StateE.Parked;
            gameObject.SetActive(false);
        }
    }
}
