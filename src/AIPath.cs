using System;
using System.Collections.Generic;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Npc;
using Pathfinding;
using UnityEngine;

/// <summary>
/// The game's path follower: asks the Seeker for a path over the A* grid to a target and moves the
/// character's clip along it every fixed step, turned towards where it walks (the face flips from
/// that angle). A chase follows a moving target and ends within the chase distance.
/// </summary>
public class AIPath : MonoBehaviour
{
    private const float REACHED_DISTANCE = 1f;
    private const float CHASE_REPATH_TIME = 0.5f;

    /// <summary>
    /// World units per fixed step (per second for a character moved by a CharacterController).
    /// </summary>
    public float Speed;
    public NpcParamsData.SpeedE CurrSpeedType;
    public Action OnPathCompleteAction;

    private NpcBase _npc;
    private Seeker _seeker;
    private Transform _target;
    private bool _chase;
    private float _repathTimer;
    private readonly List<Vector3> _path = new List<Vector3>();
    private int _waypoint;

    public void Init(NpcBase npc)
    {
        _npc = npc;
        _seeker = GetComponent<Seeker>();
    }

    public void SetTarget(Transform target, bool chase)
    {
        _target = target;
        _chase = chase;
    }

    public void SearchPath(Transform target)
    {
        _target = target;
        _repathTimer = 0;
        _path.Clear();
        _waypoint = 0;
        _seeker.StartPath(transform.position, target.position, OnPathComplete);
    }

    private void OnPathComplete(Path p)
    {
        _path.Clear();
        _waypoint = 0;
        if (p.error)
        {
            if (_chase)
            {
                _npc.ParamsData.FinishChase(false);
            }
            return;
        }
        _path.AddRange(p.vectorPath);
    }

    public void ReleasePathData()
    {
        _path.Clear();
        _waypoint = 0;
        _target = null;
        _chase = false;
        OnPathCompleteAction = null;
    }

    private void FixedUpdate()
    {
        if (_npc == null || _target == null || _path.Count == 0)
        {
            return;
        }
        var status = _npc.StatusData;
        if (status.IsDead || status.IsStuned || status.IsDrunkSleep || status.IsExhausted || status.CarryingNpc != null)
        {
            return;
        }

        if (_chase)
        {
            if (Vector2.Distance(transform.position, _target.position) <= Mathf.Max(REACHED_DISTANCE, _npc.ParamsData.GetChaseDistance()))
            {
                _npc.ParamsData.FinishChase(true);
                Complete();
                return;
            }
            // A moving target is followed by asking for a new path now and then.
            _repathTimer += Time.fixedDeltaTime;
            if (_repathTimer >= CHASE_REPATH_TIME)
            {
                SearchPath(_target);
                if (_path.Count == 0)
                {
                    return;
                }
            }
        }

        var step = _npc.ParamsData.IsCharController ? Speed * Time.fixedDeltaTime : Speed;
        while (step > 0 && _waypoint < _path.Count)
        {
            var pos = transform.position;
            var next = new Vector3(_path[_waypoint].x, _path[_waypoint].y, pos.z);
            var distance = Vector2.Distance(pos, next);
            if (distance > REACHED_DISTANCE * 0.01f)
            {
                transform.rotation = GOManager.FaceObject(pos, next, GOManager.FacingDirection.RIGHT);
            }
            if (distance > step)
            {
                transform.position = pos + (next - pos) * (step / distance);
                step = 0;
            }
            else
            {
                transform.position = next;
                step -= distance;
                _waypoint++;
            }
        }

        if (_waypoint >= _path.Count && !_chase)
        {
            Complete();
        }
    }

    private void Complete()
    {
        _path.Clear();
        _waypoint = 0;
        _target = null;
        _chase = false;
        var act = OnPathCompleteAction;
        OnPathCompleteAction = null;
        if (act != null)
        {
            act();
        }
    }
}
