/*
 * Window the player can squeeze through. Use sends the player to whichever of the child points
 * Point1 and Point2 is farther away, which is the opposite side from where they stand. It then
 * plays a fabric rustle at the window. When the squeeze finishes, OnComplete blocks further use
 * for RELOAD_TIME timer units.
 */
using GameObjectManager = Assets.Scripts.Core.GameObjectManager;
namespace Assets.Scripts.SceneObjects
{
    using Scripts.Controllers.Audio;
    using Scripts.Controllers.Npc;
    using Scripts.Core;
    using Scripts.Core.Localization;
    using UnityEngine;

    public class UObjActiveWindowAi : UObjectBase
    {

        #region Consts

        private const int RELOAD_TIME = 50;

        #endregion


        private GameObject Point1;
        private GameObject Point2;

        public override void Init(GameObject clip)
        {
            base.Init(clip);

            Normal.SetActive(true);
            // Both animators are looked up on this GameObject rather than on Clip.
            animationHighLight = GameObjectManager.GOManager.GetChildByName(gameObject, "HighLight").GetComponent<tk2dSpriteAnimator>();
            animationNormal = GameObjectManager.GOManager.GetChildByName(gameObject, "Normal").GetComponent<tk2dSpriteAnimator>();
            syncAnimHighLight = false;
            HighLight.SetActive(false);
            // CanUse starts true, so the window is usable until the first squeeze completes.
            SetInfinityAmmount();
            CanUse = true;
            StatusBarText = Lang.Transl("squeeze");
            SetUObjTypeAnimation(UObjTypeAnimationE.UObjDoorSign.ToString());
            Point1 = GameObjectManager.GOManager.GetChildByName(Clip, "Point1");
            Point2 = GameObjectManager.GOManager.GetChildByName(Clip, "Point2");
        }

        public override void Use()
        {
            if (!CanUse)
                return;

            base.Use();

            Reset();

            Normal.SetActive(true);
            HighLight.SetActive(false);

            // Vector2.Distance drops the z coordinate, so only the on-screen plane distance
            // counts.
            float point1dis = Vector2.Distance(NpcController.GetPlayer().GetNpcCompsData().Clip.transform.position, Point1.transform.position);
            float point2dis = Vector2.Distance(NpcController.GetPlayer().GetNpcCompsData().Clip.transform.position, Point2.transform.position);

            // The farther point is chosen. For example, at 10 units from Point1 and 40 from Point2
            // the test is false, so the player squeezes to Point2.
            if (point1dis > point2dis)
            {
                NpcController.GetPlayer().BaseAiComp.SqueezeToPoint(Point1.transform.position, OnComplete);
            }
            else
            {
                NpcController.GetPlayer().BaseAiComp.SqueezeToPoint(Point2.transform.position, OnComplete);
                                         
            }

            AudioController.Instance.PlayAudio(AudioController.Instance.S_RUSTLE_FABRIC, AudioController.ChannelTypeE.Effects);
            AudioController.Instance.SetSoundProps(AudioController.Instance.S_RUSTLE_FABRIC, Clip.transform.position, 100, 50, Clip);

            SpawnMarioEvent();

        }

        /// <summary>
        /// Passed to SqueezeToPoint as the completion callback. CanUse stays true while the squeeze
        /// is running and is cleared only here, then restored by a one-shot timer.
        /// </summary>
        public void OnComplete()
        {
            CanUse = false;
            AddTimer(RELOAD_TIME, () => { CanUse = true; }, true);      
        }

        private void OnDestroy()
        {
            Destruct();
        }
    }
}
