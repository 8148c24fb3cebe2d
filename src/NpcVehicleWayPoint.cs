/*
 * Scene component marking a vehicle route's start, arrival and leave points plus extra waypoints.
 * Destruct clears the three point references but leaves the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class NpcVehicleWaypoint : MonoBehaviour
{
    public GameObject StartPoint;
    public GameObject ArrivalPoint;
    public GameObject LeavePoint;

    public List<GameObject> AdditionalWayPoints = new List<GameObject>();

    public bool IsBusy;
    public bool FlipVehicle = true;

    public void Destruct()
    {
        StartPoint = null;
        ArrivalPoint = null;
        LeavePoint = null;
    }
}
