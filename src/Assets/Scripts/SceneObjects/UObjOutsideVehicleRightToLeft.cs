/*
 * Drives an outside vehicle from right to left at a random time after Init and kills NPCs in its
 * path. Init looks up the particle and optional wheel children, schedules Use after 3600 to 17999,
 * starts HitAndRunTimer for RoadKill, then calls Deactivate. Use saves the world position, and
 * DriveIn tweens localPosition 1000 units to the left, linearly over five seconds, relative to its
 * start. On completion, ResetPosition puts the clip back.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Npc;
using static Assets.Scripts.Npc.BehaviourController;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;
using System;
using GameObjectManager = Assets.Scripts.Core.GameObjectManager;

namespace Assets.Scripts.SceneObjects
{
  public class UObjOutsideVehicleRightToLeft : UObjectBase
  {
    private GameObject particlesEmitter;
    private GameObject wheels;
    private Vector3 defaultPosition;

    public UObjOutsideVehicleRightToLeft()
    {
    }

    public override void Init(GameObject clip)
    {
      base.Init(clip);
      this.SearchMask = 6656;
      this.particlesEmitter = GameObjectManager.GOManager.GetChildByName(this.Clip, "ParticlesEmitter");
      this.wheels = GameObjectManager.GOManager.GetChildByName(this.Clip, "Wheels");
      if (this.wheels != null)
        this.wheels.SetActive(true);
      this.AddTimer(UnityEngine.Random.Range(3600, 18000), new Action(this.Use), false);
      this.HitAndRunTimer();
      this.Deactivate();
    }

    public override void Use()
    {
      // Must be saved before DriveIn, because the tween's OnComplete reads it back through
      // ResetPosition.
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
        // A collider that belongs to this object itself is skipped by comparing instance ids.
        if (this.gameObject.GetInstanceID() != colliderArray[index].gameObject.GetInstanceID())
        {
          NpcBase npcFromObject = NpcController.GetNpcFromObject(colliderArray[index].gameObject);
          // Only a live, killable NPC is hit. It is flagged as an accident, reported to cops and
          // covered, then killed through NpcController, and its body is swapped for a horizontal
          // road blood trace.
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
      HOTween.To(this.transform, 5f, new TweenParms().Prop("localPosition", new Vector3(-1000f, 0.0f, 0.0f), true).Ease(EaseType.Linear).OnComplete(new TweenDelegate.TweenCallback(this.ResetPosition)));
    }

    private void ResetPosition()
    {
      this.Clip.transform.position = this.defaultPosition;
    }
  }
}
