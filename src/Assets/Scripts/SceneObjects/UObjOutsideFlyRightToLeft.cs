/*
 * Drives an outside object once from right to left across the scene, at a random time after Init.
 * Use records the clip's world position and starts a five-second linear HOTween that moves
 * localPosition by -1000 on x, relative to its start. On completion, ResetPosition moves the clip
 * back to the recorded position. RoadKill kills every live, killable NPC within 10 units of the
 * raycast point and replaces the body with a road blood trace.
 */
using System;
using Assets.Scripts.Core;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Npc;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;
using GameObjectManager = Assets.Scripts.Core.GameObjectManager;

namespace Assets.Scripts.SceneObjects
{
  public class UObjOutsideFlyRightToLeft : UObjectBase
  {
    private GameObject particlesEmitter;
    private GameObject wheels;
    private Vector3 defaultPosition;

    public UObjOutsideFlyRightToLeft()
    {
    }

    public override void Init(GameObject clip)
    {
      base.Init(clip);
      this.SearchMask = 6656;
      this.particlesEmitter = GameObjectManager.GOManager.GetChildByName(this.Clip, "ParticlesEmitter");
      if (this.wheels != null)
        this.wheels.SetActive(true);
      // Integer Random.Range gives a delay from 3600 to 17999 before the timer calls Use.
      this.AddTimer(UnityEngine.Random.Range(3600, 18000), new Action(this.Use), false);
      this.Deactivate();
    }

    public override void Use()
    {
      // Stored before the tween starts so ResetPosition can undo the 1000-unit move.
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
        // Instance ids are compared so that a collider on this object itself is skipped.
        if (this.gameObject.GetInstanceID() != colliderArray[index].gameObject.GetInstanceID())
        {
          NpcBase npcFromObject = NpcController.GetNpcFromObject(colliderArray[index].gameObject);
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
