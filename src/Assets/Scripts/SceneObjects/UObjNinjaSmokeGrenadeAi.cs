/*
 * Sets off a one-time ninja smoke grenade as soon as it is created. Init builds a
 * ThrowGrenadeSmokeNinja weapon, finds the particle emitter and calls Use itself. Activate hides
 * all four visual states, starts the particles and sets two timers: one applies the weapon at the
 * raycast position, the other calls Disarm after DISARM_DELAY. Disarm hides the states again,
 * deletes the timers and stops the particles.
 */
using System;
using Assets.Scripts.Core;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core.ParticlesSystem;
using Assets.Scripts.Npc;
using Assets.Scripts.SceneObjects;
using Assets.Scripts.Weapons;
using UnityEngine;
using GameObjectManager = Assets.Scripts.Core.GameObjectManager;

namespace Assets.Scripts.SceneObjects
{
  public class UObjNinjaSmokeGrenadeAi : UObjectBase
  {
    private const int DISARM_DELAY = 200;
    /// <summary>
    /// Optional child that holds the emitter; when it is missing, zennerelEmiter stays null and the
    /// play and stop calls do nothing.
    /// </summary>
    private GameObject ParticlesEmitterContainer;
    private ZennerelEmitter zennerelEmiter;

    public UObjNinjaSmokeGrenadeAi()
    {
    }

    public override void Init(GameObject clip)
    {
      base.Init(clip);
      this.Weapon = new Assets.Scripts.Weapons.Weapon(Assets.Scripts.Weapons.Weapon.WeaponTypeE.ThrowGrenadeSmokeNinja, new Vector2());
      // The emitter is looked up before Use because Activate plays it straight away.
      this.LoadParticlesEmiter();
      this.Use();
    }

    public override void Use()
    {
      base.Use();
      this.Activate();
    }

    public void Activate()
    {
      this.Used.SetActive(false);
      this.HighLight.SetActive(false);
      this.Normal.SetActive(false);
      this.Active.SetActive(false);
      this.PlayParticleEmiter();
      this.AddTimer(5, new Action(this.ApplyEffectDecriseRadius), false);
      this.AddTimer(DISARM_DELAY, new Action(this.Disarm), true);
    }

    private void ApplyEffectDecriseRadius()
    {
      DamageController.PlayDamageInPosition(this.GetReyCastPosition(), this.Weapon, null);
    }

    private void Disarm()
    {
      Debug.Log("UObjNinjaSmokeGrenadeAi::Disarm");
      this.HighLight.SetActive(false);
      this.Normal.SetActive(false);
      this.Active.SetActive(false);
      this.Used.SetActive(false);
      this.DeleteTimers();
      this.StopParticleEmiter();
    }

    private void OnDestroy()
    {
      this.Destruct();
    }

    private void LoadParticlesEmiter()
    {
      this.ParticlesEmitterContainer = GameObjectManager.GOManager.GetChildByName(this.Clip, "ParticlesEmitterContainer");
      // The check goes through Unity's overloaded != operator, so a destroyed object also counts
      // as missing.
      if (!(this.ParticlesEmitterContainer != null))
        return;
      this.zennerelEmiter = GameObjectManager.GOManager.GetChildByName(this.ParticlesEmitterContainer, "ParticlesEmitter").GetComponent<ZennerelEmitter>();
    }

    private void PlayParticleEmiter()
    {
      if (!(this.zennerelEmiter != null))
        return;
      this.zennerelEmiter.PlayEmitter();
    }

    private void StopParticleEmiter()
    {
      Debug.Log("UObjNinjaSmokeGrenadeAi::StopParticleEmiter");
      if (!(this.zennerelEmiter != null))
        return;
      this.zennerelEmiter.StopEmitter();
    }
  }
}
