/*
 * Blood decal that fades in and locks itself. After 2500 timer units it fades out and asks
 * UObjectsController to destroy it. AddSuspiciousUseBlood raises the suspicion of NPCs near the
 * player once per blood instance.
 */
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core.Effects;
using Assets.Scripts.Controllers.UObjects;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Npc;
using UnityEngine;

namespace Assets.Scripts.SceneObjects
{
    public class UObjBloodAi : UObjectBase
    {
        private int _disepearTimer = 2500;
        private int _suspValueAdd = 10;
        private int _id;

        public override void Init(GameObject clip)
        {
            base.Init(clip);
            RefreshRateSearch = 20;
            SetLocked(true);
            AddTimer(_disepearTimer, Disepear);
            SearchMask = 1 << 9 | 1 << 10;
            // The instance id of Clip identifies this puddle, the kind of id AddSuspiciousUseBlood
            // records per NPC.
            _id = Clip.GetInstanceID();
            Alpha alpha = new Alpha(Clip);
            // Alpha is zeroed first so the fade-in starts from fully transparent.
            alpha.SetAlpha(0);
            alpha.FadeIn(1, 20);
        }

        public static void AddSuspiciousUseBlood(int bloodId, int value)
        {
            foreach (NpcBase npc in NpcController.GetSuspListNearPlayer())
            {
                // An NPC that already recorded this bloodId is skipped, so repeated calls for the
                // same blood raise each NPC's suspicion only once.
                if (npc.StatusData.SpotedBloodInstancesList.Contains(bloodId)) continue;
                NpcController.ChangeSuspicionVal(npc, value);
                npc.StatusData.SpotedBloodInstancesList.Add(bloodId);
            }
        }

        private void Disepear()
        {
            Alpha alpha = new Alpha(Clip);
            // Destruction waits for the fade-out to finish, so the decal never vanishes abruptly.
            alpha.OnFadeOut = () => UObjectsController.DestructUObject(this);
            alpha.FadeOut(0, 30);
        }
        #region ABSTRACT_METHODS

        public override void Use()
        {
            base.Use();
        }
        #endregion

        #region SPECIAL_METHODS
        public void LaunchSearchVictimProcess()
        {
            DeleteTimers();           
        }
        #endregion

        //----------Очистка и сборка мусора--------------
        
        private void OnDestroy()
        {
            Destruct();
        }
    }
}
