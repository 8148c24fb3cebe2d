/*
 * Lets the player throw a person into a panda cage. Use adds the player's id to the weapon mask,
 * checks for an available victim and applies a KillAndHideBody weapon at the raycast position; a
 * hit runs Activation, while a miss shows the victim prompt and resets. Activation plays the
 * Active animation and launches RunAwayFromCrimeBeh with the value 40. When the animation
 * completes, the cage is swapped for the bloodied one and the panda sleeps; after DELAY,
 * Reactivate sets it walking and resets the object.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Npc;
using static Assets.Scripts.Npc.BehaviourController;
using Assets.Scripts.SceneObjects;
using Assets.Scripts.Weapons;
using Holoville.HOTween;
using UnityEngine;
using GameObjectManager = Assets.Scripts.Core.GameObjectManager;

namespace Assets.Scripts.SceneObjects
{
  public class UObjPandaAi : UObjectBase
  {
    private int WEAPON_RADIUS = 25;
    private int TIME_ANIM = 200;
    private int DELAY = 1000;
    private bool waitForVictim;
    private tk2dSpriteAnimator _activeAnimation;
    private GameObject _cage;
    private GameObject _cageWithBlood;

    public UObjPandaAi()
    {
    }

    public override void Init(GameObject clip)
    {
      base.Init(clip);
      this.Weapon = new Assets.Scripts.Weapons.Weapon(Assets.Scripts.Weapons.Weapon.WeaponTypeE.KillAndHideBody, new Vector2());
      this.Weapon.Radius = this.WEAPON_RADIUS;
      this.Weapon.SoundString = AudioController.Instance.S_PANDA;
      this.StatusBarText = Lang.Transl("throw person");
      this._activeAnimation = GameObjectManager.GOManager.GetChildByName(this.gameObject, "Active").GetComponent<tk2dSpriteAnimator>();
      this.animationNormal = GameObjectManager.GOManager.GetChildByName(this.gameObject, "Normal").GetComponent<tk2dSpriteAnimator>();
      this._cage = GameObjectManager.GOManager.GetChildByName(this.gameObject, "Cage");
      this._cageWithBlood = GameObjectManager.GOManager.GetChildByName(this.gameObject, "CageWithBlood");
      this.SetScoreOnKill(23, Lang.Transl("killing panda"));
      this.Normal.SetActive(true);
      this.SetUObjTypeAnimation(UObjectBase.UObjTypeAnimationE.UObjTargetSign.ToString());
      this.animationNormal.Play("Walk");
    }

    public override void Use()
    {
      base.Use();
      // MaskId gains the player's id on every Use, before the availability check, so the id is
      // added even when no victim is found.
      this.Weapon.MaskId.Add(NpcController.GetPlayerId());
      // With no available victim, Use simply returns, with no prompt and no Reset, unlike the miss
      // path through Reload.
      if (!this.IsAvailableVictim())
        return;
      DamageController.PlayDamageInPosition(this.GetRaycastPosition(), this.Weapon, null);
      if (this.Weapon.LastVictim != null)
        this.Activation();
      else
        this.Reload();
    }

    private void Reload()
    {
      NpcController.GetPlayer().GetDialogController().ShowDialogTextAndRemoveOnTimer(Lang.Transl("I need a victim"), 50);
      this.Reset();
    }

    public void Activation()
    {
      this.Active.SetActive(true);
      this.HighLight.SetActive(false);
      this.Normal.SetActive(false);
      this._activeAnimation.Play();
      this.LaunchNewBeheviourToNpcList(TreeBehE.RunAwayFromCrimeBeh, 40, null, 0);
      // Assigned with =, so each Activation replaces the previous completion handler.
      this._activeAnimation.AnimationCompleted = (a, b) =>
      {
        this.Normal.SetActive(true);
        this._activeAnimation.StopAndResetFrame();
        this.Active.SetActive(false);
        this._cage.SetActive(false);
        // The plain cage stays hidden and the bloodied one stays shown; Reactivate does not swap
        // them back.
        this._cageWithBlood.SetActive(true);
        this.AddTimer(this.DELAY, new Action(this.Reactivate), true);
        this.animationNormal.Play("Sleeping");
      };
    }

    private void Reactivate()
    {
      this.animationNormal.Play("Walk");
      this.Reset();
    }

    private void OnDestroy()
    {
      this.Destruct();
    }
  }
}
