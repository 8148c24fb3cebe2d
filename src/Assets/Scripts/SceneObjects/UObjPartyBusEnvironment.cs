/*
 * Sets up a party bus backdrop: Init loads the Objects/Roadline resource into roadline1 and then
 * calls SetLocked(true).
 */
using UnityEngine;
using Assets.Scripts.Core;
using GameObjectManager = Assets.Scripts.Core.GameObjectManager;

namespace Assets.Scripts.SceneObjects
{
  public class UObjPartyBusEnvironment : UObjectBase
  {
    private GameObject roadline1;

    public UObjPartyBusEnvironment()
    {
    }

    public override void Init(GameObject clip)
    {
      base.Init(clip);
      this.roadline1 = GameObjectManager.GOManager.LoadFromResources("Objects/Roadline", null);
      this.SetLocked(true);
    }

    private void OnDestroy()
    {
      this.Destruct();
    }
  }
}
