/*
 * Lets the player break down a motorcycle. Use switches it to the Used look and plays the
 * motorcycle sound at the clip. It then hands the NPCs whose names contain Biker to the
 * BikersRunToBikeRanch behaviour.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Npc;
using static Assets.Scripts.Npc.BehaviourController;
using UnityEngine;

namespace Assets.Scripts.SceneObjects
{
  public class UObjMotorcycleAi : UObjectBase
  {
    public UObjMotorcycleAi()
    {
    }

    public override void Init(GameObject clip)
    {
      base.Init(clip);
      this.SetUObjTypeAnimation(UObjectBase.UObjTypeAnimationE.UObjTargetSign.ToString());
      this.StatusBarText = Lang.Transl("break down");
    }

    public override void Use()
    {
      base.Use();
      this.HighLight.SetActive(false);
      this.Normal.SetActive(false);
      this.Used.SetActive(true);
      AudioController.Instance.PlayAudio(AudioController.Instance.S_MOTORCYCLE, AudioController.ChannelTypeE.Effects, false, false);
      AudioController.Instance.SetSoundProps(AudioController.Instance.S_MOTORCYCLE, this.Clip.transform.position, 100f, 50f, this.Clip);
      List<NpcBase> npcListByNamePart = NpcController.GetNpcListByNamePart("Biker");
      // With no matching NPC the sound and the Used look still apply; only the behaviour launch is
      // skipped.
      if (npcListByNamePart.Count <= 0)
        return;
      this.LaunchNewBeheviourToNpcList(TreeBehE.BikersRunToBikeRanch, 0, npcListByNamePart, 0);
    }

    private void OnDestroy()
    {
      this.Destruct();
    }
  }
}
