/*
 * Sabotages a neon dance floor so that fire damage hits what is around it for a while. Init builds
 * a FireInRooms weapon and starts the player search timer. Use turns the dance floor off through
 * NeonDfController and, in Activate, registers InflictDamage on a short timer and Finish on a
 * DELAY timer. Finish shows the Used look, deletes the timers and hides the timer sign.
 */
using System;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Npc;
using Assets.Scripts.Controllers.Objects.NeonDancefloor;
using Assets.Scripts.SceneObjects;
using Assets.Scripts.Weapons;
using UnityEngine;

namespace Assets.Scripts.SceneObjects
{
  public class UObjNeonFloorAi : UObjectBase
  {
    private const int DELAY = 150;

    public UObjNeonFloorAi()
    {
    }

    public override void Init(GameObject clip)
    {
      base.Init(clip);
      this.Weapon = new Assets.Scripts.Weapons.Weapon(Assets.Scripts.Weapons.Weapon.WeaponTypeE.FireInRooms, new Vector2());
      this.Weapon.Radius = 70;
      // Turned off so that the damage within the radius of 70 is not limited to one target.
      this.Weapon.SingleTarget = false;
      this.AddTimer(this.RefreshRateSearch, new Action(this.SearchPlayerInRange), false);
      this.SearchMask = 6656;
      this.StatusBarText = Lang.Transl("undermine dance floor");
      this.SetScoreOnKill(23, Lang.Transl("explosion"));
      this.SetUObjTypeAnimation(UObjectBase.UObjTypeAnimationE.UObjTargetSign.ToString());
    }

    public override void Use()
    {
      base.Use();
      this.HighLight.SetActive(false);
      this.Activate();
    }

    private void Activate()
    {
      NeonDfController.TurnOff(true);
      this.Normal.SetActive(false);
      this.Active.SetActive(true);
      this.AddTimer(DELAY, new Action(this.Finish), true);
      this.AddTimer(5, new Action(this.InflictDamage), false);
      this.ShowForcedUObjTypeAnimation(UObjectBase.UObjTypeAnimationE.UObjTimerSign.ToString());
    }

    private void InflictDamage()
    {
      DamageController.PlayDamageInPosition(this.GetRaycastPosition(), this.Weapon, null);
    }

    private void Finish()
    {
      this.Used.SetActive(true);
      this.Active.SetActive(false);
      // DeleteTimers is the only call here that removes the InflictDamage timer, so the damage
      // keeps firing until Finish runs.
      this.DeleteTimers();
      this.HideForcedUObjTypeAnimation();
    }

    private void OnDestroy()
    {
      this.Destruct();
    }
  }
}
