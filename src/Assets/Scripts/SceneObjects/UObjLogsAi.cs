/*
 * Runs a pushable log pile that kills a victim in range and hides the body. Init finds the Active
 * and Used child animators and builds a KillAndHideBody weapon. Use shows the Active state and,
 * when a victim is available, wires the Active animator: its animation event applies the weapon,
 * and its completion leaves the logs in the Used state. Both callbacks read Weapon.LastVictim to
 * tell a hit from a miss.
 */
using System;
using Assets.Scripts.Core;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Npc;
using Assets.Scripts.SceneObjects;
using Assets.Scripts.Weapons;
using Holoville.HOTween;
using UnityEngine;
using GameObjectManager = Assets.Scripts.Core.GameObjectManager;

namespace Assets.Scripts.SceneObjects
{
  public class UObjLogsAi : UObjectBase
  {
    private const int WEAPON_RADIUS = 32;
    private tk2dSpriteAnimator _logsActiveComp;
    private tk2dSpriteAnimator _logsUsedComp;

    public UObjLogsAi()
    {
    }

    public override void Init(GameObject clip)
    {
      base.Init(clip);
      this._logsActiveComp = GameObjectManager.GOManager.GetChildByName(this.gameObject, "Active").GetComponent<tk2dSpriteAnimator>();
      this._logsUsedComp = GameObjectManager.GOManager.GetChildByName(this.gameObject, "Used").GetComponent<tk2dSpriteAnimator>();
      this.Weapon = new Assets.Scripts.Weapons.Weapon(Assets.Scripts.Weapons.Weapon.WeaponTypeE.KillAndHideBody, new Vector2());
      this.Weapon.Radius = WEAPON_RADIUS;
      this.Weapon.SoundString = AudioController.Instance.S_LOGS_FALL;
      this.SearchMask = 6656;
      this.SetUObjTypeAnimation(UObjectBase.UObjTypeAnimationE.UObjTargetSign.ToString());
      this.SetScoreOnKill(23, string.Empty);
      this.StatusBarText = Lang.Transl("Push");
    }

    public override void Use()
    {
      base.Use();
      this.HighLight.SetActive(false);
      this.Active.SetActive(true);
      this.Normal.SetActive(false);
      // With no victim available the logs go back to their usable Normal state and the killer asks
      // for a victim; no animation callbacks are wired.
      if (!this.IsAvailableVictim())
      {
        this.Reset();
        NpcController.GetPlayer().GetDialogController().ShowDialogTextAndRemoveOnTimer(Lang.Transl("I need a victim"), 50);
        return;
      }
      // The handlers are assigned with =, not +=, so each Use replaces any earlier handlers
      // instead of stacking them.
      this._logsActiveComp.AnimationEventTriggered = (a, b, c) => this.InflictDamage();
      this._logsActiveComp.AnimationCompleted = (a, b) =>
      {
        // InflictDamage sets LastVictim when the animation event fires; if it is still null here,
        // the Used state plays the Dropped clip instead of its default.
        if (this.Weapon.LastVictim == null)
          this._logsUsedComp.DefaultClipId = this._logsUsedComp.GetClipIdByName("Dropped");
        this.Used.SetActive(true);
        // The fallen logs lock path nodes, so the A* grid is asked to rescan once they are locked.
        this.LockBlockedNodes();
        this._logsActiveComp.Stop();
        this.Active.SetActive(false);
        TargetController.NeedRescanAstar();
      };
    }

    private void InflictDamage()
    {
      DamageController.PlayDamageInPosition(this.GetRaycastPosition(), this.Weapon, null);
      if (this.Weapon.LastVictim != null)
        return;
      NpcController.GetPlayer().GetDialogController().ShowDialogTextAndRemoveOnTimer(Lang.Transl("I need a victim"), 50);
    }

    private void OnDestroy()
    {
      this.Destruct();
    }
  }
}
