/*
 * Poisons NPCs shortly after Init without player input: a timer set in Init calls Use. Use applies
 * a Poisoned effect, with the arguments 20 and 1, to the NPCs whose status allows poisoning. A
 * Knife weapon and a kill score are set up in Init.
 */
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.SceneObjects;

namespace Assets.Scripts.SceneObjects
{
  public class UObjPoisonInjectionAi : UObjectBase
  {
    public UObjPoisonInjectionAi()
    {
    }

    public override void Init(UnityEngine.GameObject clip)
    {
      base.Init(clip);
      this.Weapon = new Assets.Scripts.Weapons.Weapon(Assets.Scripts.Weapons.Weapon.WeaponTypeE.Knife, new UnityEngine.Vector2());
      this.SetScoreOnKill(23, Lang.Transl("poisoned"));
      this.StatusBarText = Lang.Transl("use");
      // Scheduling Use here is what triggers the injection; nothing else in this class calls it.
      this.AddTimer(10, new System.Action(this.Use), true);
    }

    public override void Use()
    {
      base.Use();
      this.AddEffectToNpcList(Assets.Scripts.Controllers.Npc.StatusEffectData.EffectTidE.Poisoned, 20, 1, Assets.Scripts.Npc.NpcStatusDataController.StatusE.CanBePoisioned);
    }

    public void InflictDamage()
    {
    }

    private void OnDestroy()
    {
      this.Destruct();
    }
  }
}
