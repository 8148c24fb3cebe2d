/*
 * Drives an outside vehicle from left to right and runs over NPCs, sooner than the other vehicles
 * and at a varying speed. Init finds the particle and wheel children, schedules Use after a random
 * 300 to 2999, starts HitAndRunTimer so that RoadKill is called on a short timer, and calls
 * Deactivate last. Use saves the world position before DriveIn tweens the object. When the tween
 * completes, ResetPosition returns the clip to that saved position.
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
  public class UObjOutsideVehicleLeftToRightFast : UObjectBase
  {
    private GameObject particlesEmitter;
    private Vector3 defaultPosition;
    private GameObject wheels;

    public UObjOutsideVehicleLeftToRightFast()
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
      // With int bounds this range gives 300 to 2999, so this vehicle appears far sooner than the
      // 3600 to 17999 of the other outside vehicles.
      this.AddTimer(UnityEngine.Random.Range(300, 3000), new Action(this.Use), false);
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
      // Only colliders on layer mask 512 within 10 units of the raycast point are checked.
      Collider[] colliderArray = Physics.OverlapSphere(raycastPosition, 10f, 512);
      for (int index = 0; index < colliderArray.Length; ++index)
      {
        if (this.gameObject.GetInstanceID() != colliderArray[index].gameObject.GetInstanceID())
        {
          NpcBase npcFromObject = NpcController.GetNpcFromObject(colliderArray[index].gameObject);
          if (npcFromObject != null && !npcFromObject.StatusData.IsDead && npcFromObject.StatusData.IsKillable)
          {
            // KilledWithAccident, IsReportedToCops and IsCovered are all set before KillNpc runs.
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
      // The duration is an integer Random.Range(4, 6), so it is 4 or 5 seconds, never 6. Like its
      // class name says, it moves 1000 units right of the start.
      HOTween.To(this.transform, UnityEngine.Random.Range(4, 6), new TweenParms().Prop("localPosition", new Vector3(1000f, 0.0f, 0.0f), true).Ease(EaseType.Linear).OnComplete(new TweenDelegate.TweenCallback(this.ResetPosition)));
    }

    private void ResetPosition()
    {
      // Sets the world position saved in Use, while the tween drove localPosition.
      this.Clip.transform.position = this.defaultPosition;
    }
  }
}
