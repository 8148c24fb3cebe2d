/*
 * Plain holder for one NPC vehicle's setup: the current and route waypoints, the AI type and
 * subtypes, Z handling, object path, angle and parent.
 */
using System.Collections.Generic;
using Assets.Scripts.SceneObjects;
using UnityEngine;


public class NpcVehicleData
{
    public NpcVehicleWaypoint CurrnetWayPoint;

    public List<NpcVehicleWaypoint> VehicleWaypointList = new List<NpcVehicleWaypoint>();
    public NpcVehicleBaseAi.VehicleAiTypeE NpcVehicleAiType;
    public List<NpcVehicleBaseAi.VehicleAiSubTypeE> NpcVehicleAiSubTypeList = new List<NpcVehicleBaseAi.VehicleAiSubTypeE>();

    public bool DynamicZ;
    public float StaticZCoord;
    public string ObjPath;
    public int Angle;
    public GameObject Parent;
}
