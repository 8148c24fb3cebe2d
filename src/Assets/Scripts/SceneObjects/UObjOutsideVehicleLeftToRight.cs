/*
 * Drives an outside vehicle from left to right across the scene at a random time and kills NPCs it
 * runs over. Init finds the particle and wheel children, shows the wheels, schedules Use after a
 * random delay and starts HitAndRunTimer, which calls RoadKill on a short timer. Use records the
 * world position and tweens localPosition 1000 units to the right, linearly over five seconds.
 * When the tween completes, the clip snaps back to that position.
 */
using System;
using UnityEngine;
using Assets.Scripts.Core;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Npc;
using Assets.Scripts.Controllers.Audio;
using static Assets.Scripts.Npc.BehaviourController;
using Assets.Scripts.SceneObjects;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using GameObjectManager = Assets.Scripts.Core.GameObjectManager;

namespace Assets.Scripts.SceneObjects
{
  public class UObjOutsideVehicleLeftToRight : UObjectBase
  {
    private GameObject particlesEmitter;
    private Vector3 defaultPosition;
    private GameObject wheels;

    public UObjOutsideVehicleLeftToRight()
    {
    }

    public override void Init(GameObject clip)
    {
      base.Init(clip);
      this.SearchMask = 6656;
      this.particlesEmitter = GameObjectManager.GOManager.GetChildByName(this.Clip, "ParticlesEmitter");
      this.wheels = GameObjectManager.GOManager.GetChildByName(this.Clip, "Wheels");
      // The Wheels child is optional; without it, Init carries on.
      if (this.wheels != null)
        this.wheels.SetActive(true);
      this.AddTimer(UnityEngine.Random.Range(3600, 18000), new Action(this.Use), false);
      // RoadKill is scheduled from Init rather than from Use, so its checks are not tied to the
      // start of the drive.
      this.HitAndRunTimer();
      this.Deactivate();
    }

    public override void Use()
    {
      this.defaultPosition = this.Clip.transform.position;
      this.DriveIn();
    }

    private void OnDestroy()
    {
      this.Destruct();
    }

    private void RoadKill()
    {
      Vector3 raycastPosition = this.GetRaycastPosition();
      Collider[] colliderArray = Physics.OverlapSphere(raycastPosition, 10f, 512);
      for (int index = 0; index < colliderArray.Length; ++index)
      {
        if (this.gameObject.GetInstanceID() != colliderArray[index].gameObject.GetInstanceID())
        {
          NpcBase npcFromObject = NpcController.GetNpcFromObject(colliderArray[index].gameObject);
          // Dead or unkillable NPCs, and colliders with no NPC, are passed over. Each other NPC is
          // flagged as an accident, reported and covered before KillNpc runs.
          if (npcFromObject != null && !npcFromObject.StatusData.IsDead && npcFromObject.StatusData.IsKillable)
          {
            npcFromObject.StatusData.KilledWithAccident = true;
            npcFromObject.StatusData.IsReportedToCops = true;
            npcFromObject.StatusData.IsCovered = true;
            NpcController.KillNpc(npcFromObject);
            npcFromObject.ShowHorizontalRoadBloodTraceAndHideBody();
          }
        }
      }
    }

    private void HitAndRunTimer()
    {
      this.AddTimer(2, new Action(this.RoadKill), false);
    }

    public void DriveIn()
    {
      HOTween.To(this.transform, 5f, new TweenParms().Prop("localPosition", new Vector3(1000f, 0.0f, 0.0f), true).Ease(EaseType.Linear).OnComplete(new TweenDelegate.TweenCallback(this.ResetPosition)));
    }

    private void ResetPosition()
    {
      this.Clip.transform.position = this.defaultPosition;
    }
  }
}
