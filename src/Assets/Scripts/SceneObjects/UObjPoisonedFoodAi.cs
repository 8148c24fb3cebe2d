/*
 * Poisons food and then poisons the NPCs around it for a period. Use shows the Used look, plays
 * the poisoned beer sound at the clip, shows the timer sign and schedules WaitBeforeInflictDamage.
 * That step switches to the Active look and sets two timers: one for InflictDamage, which applies
 * a Poisoned effect to NPCs that can be poisoned, and one for Disarm after DAMAGE_TIME. Disarm
 * deletes the timers, leaves only the Used look shown and hides the timer sign.
 */
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.SceneObjects;
using Assets.Scripts.Weapons;
using UnityEngine;
using System;

namespace Assets.Scripts.SceneObjects
{
  public class UObjPoisonedFoodAi : UObjectBase
  {
    private const int WAIT_TIME = 200;
    private const int DAMAGE_TIME = 4000;
    private const int DELAY_BETWEEN_DAMAGE = 300;
    private const int WEAPON_RADIUS = 40;
    private tk2dSpriteAnimator _animation;

    public UObjPoisonedFoodAi()
    {
    }

    public override void Init(GameObject clip)
    {
      base.Init(clip);
      this.Weapon = new Assets.Scripts.Weapons.Weapon(Assets.Scripts.Weapons.Weapon.WeaponTypeE.GasExplosion, new Vector2());
      this.Weapon.Radius = WEAPON_RADIUS;
      this.AddTimer(this.RefreshRateSearch, new Action(this.SearchPlayerInRange), false);
      this.SearchMask = 6656;
      this.SetScoreOnKill(23, Lang.Transl("poisoned"));
      this.StatusBarText = Lang.Transl("Poison food");
      this.SetUObjTypeAnimation(UObjectBase.UObjTypeAnimationE.UObjTargetSign.ToString());
    }

    public override void Use()
    {
      base.Use();
      this.HighLight.SetActive(false);
      this.Normal.SetActive(false);
      this.Used.SetActive(true);
      AudioController.Instance.PlayAudio(AudioController.Instance.S_POISONED_BEER, AudioController.ChannelTypeE.Effects, false, false);
      AudioController.Instance.SetSoundProps(AudioController.Instance.S_POISONED_BEER, this.Clip.transform.position, 100f, 50f, this.Clip);
      this.ShowForcedUObjTypeAnimation(UObjectBase.UObjTypeAnimationE.UObjTimerSign.ToString());
      this.AddTimer(10, new Action(this.WaitBeforeInflictDamage), true);
    }

    private void WaitBeforeInflictDamage()
    {
      this.Used.SetActive(false);
      this.Active.SetActive(true);
      // Paired with the DAMAGE_TIME timer below, which ends this phase through Disarm.
      this.AddTimer(DELAY_BETWEEN_DAMAGE, new Action(this.InflictDamage), false);
      this.AddTimer(DAMAGE_TIME, new Action(this.Disarm), true);
    }

    public void InflictDamage()
    {
      // Applies the effect with 40 and 0 through AddEffectToNpcList, not through the GasExplosion
      // weapon built in Init.
      this.AddEffectToNpcList(Assets.Scripts.Controllers.Npc.StatusEffectData.EffectTidE.Poisoned, 40, 0, Assets.Scripts.Npc.NpcStatusDataController.StatusE.CanBePoisioned);
    }

    private void Disarm()
    {
      // DeleteTimers is the only call that removes the InflictDamage timer, so the poisoning
      // continues until Disarm runs.
      this.DeleteTimers();
      this.Used.SetActive(true);
      this.HighLight.SetActive(false);
      this.Normal.SetActive(false);
      this.Active.SetActive(false);
      this.HideForcedUObjTypeAnimation();
    }

    private void OnDestroy()
    {
      this.Destruct();
    }
  }
}
