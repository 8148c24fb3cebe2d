/*
 * Bull that idles, then on use screams, charges off along its local x axis and kills killable NPCs
 * in its path. Init finds the Normal, Active and Used animators and starts the idle animation
 * after a random delay. Use plays the Active clip. When that clip ends, the Used (running) object
 * is shown and the step sound and RoadKill timer start. DriveIn then tweens the bull away while
 * AnimRunFrameRate speeds up the run clip.
 */
using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Npc;
using Holoville.HOTween;
using UnityEngine;
using Holoville.HOTween.Core;
using GameObjectManager = Assets.Scripts.Core.GameObjectManager;

namespace Assets.Scripts.SceneObjects
{
    public class UObjBullAi : UObjectBase
    {
        private tk2dSpriteAnimator _activeAnim;
        private tk2dSpriteAnimator _usedAnim;

        #region ABSTRACT_METHODS

        public override void Init(GameObject clip)
        {
            base.Init(clip);
            SearchMask = 1 << 9 | 1 << 10;
            animationNormal = GameObjectManager.GOManager.GetChildByName(gameObject, "Normal").GetComponent<tk2dSpriteAnimator>();
            _activeAnim = GameObjectManager.GOManager.GetChildByName(gameObject, "Active").GetComponent<tk2dSpriteAnimator>();
            _usedAnim = GameObjectManager.GOManager.GetChildByName(gameObject, "Used").GetComponent<tk2dSpriteAnimator>();
            StatusBarText = Core.Localization.Lang.Transl("make bull angry");
            SetUObjTypeAnimation(UObjTypeAnimationE.UObjTargetSign.ToString());
            stopNormalAnim = true;
            // UnityEngine.Random.Range with ints excludes the upper bound, so the delay is 100 to
            // 299 timer units.
            AddTimer(UnityEngine.Random.Range(100, 300), PlayNormalAnim);
        }

        public override void Use()
        {
            base.Use();
            HighLight.SetActive(false);
            Normal.SetActive(false);
            Active.SetActive(true); 
            AudioController.Instance.PlayAudio(AudioController.Instance.S_BULL_SCREAM, AudioController.ChannelTypeE.Effects);
            AudioController.Instance.SetSoundProps(AudioController.Instance.S_BULL_SCREAM, Clip.transform.position, 100, 50, Clip);
            // The charge only starts once the Active (scream) clip completes.
            _activeAnim.AnimationCompleted = delegate(tk2dSpriteAnimator a, tk2dSpriteAnimationClip b)
            {
                Active.SetActive(false);
                Used.SetActive(true);
                HitAndRunTimer();
                DriveIn();
                AddTimer(15, AnimRunFrameRate);
            };

        }

        private void RoadKill()
        {
            Vector3 pos = GetRaycastPosition();
            // The layer mask 1 << 9 (512) limits the sphere of radius 10 around the raycast
            // position to layer 9 colliders.
            Collider[] cols = Physics.OverlapSphere(pos, 10, 1 << 9);
            for (int j = 0; j < cols.Length; j++)
            {
                // Skips the bull's own object.
                if (transform.gameObject.GetInstanceID() != cols[j].gameObject.GetInstanceID())
                {
                    NpcBase victim = NpcController.GetNpcFromObject(cols[j].gameObject);
                    // Dead or non-killable NPCs are skipped, so a victim under the bull on several
                    // ticks is killed only once.
                    if (victim != null && !victim.StatusData.IsDead && victim.StatusData.IsKillable)
                    {
                        // These flags are set before KillNpc, so the death is recorded as an
                        // accident already reported and covered.
                        victim.StatusData.KilledWithAccident = true;
                        victim.StatusData.IsReportedToCops = true;
                        victim.StatusData.IsCovered = true;
                        AudioController.Instance.PlayAudio(victim.GetVictimScream(), AudioController.ChannelTypeE.Effects);
                        AudioController.Instance.SetSoundProps(victim.GetVictimScream(), victim.GetNpcCompsData().Clip.transform.position, 100, 50, null);
                        NpcController.KillNpc(victim);
                        victim.ShowHorizontalRoadBloodTraceAndHideBody();
                    }
                }
            }
        }

        private void HitAndRunTimer()
        {
            AudioController.Instance.PlayAudio(AudioController.Instance.S_BULL_STEP, AudioController.ChannelTypeE.Effects);
            AudioController.Instance.SetSoundProps(AudioController.Instance.S_BULL_STEP, Clip.transform.position, 100, 50, Clip);
            AddTimer(2, RoadKill);
        }

        #endregion

        private void PlayNormalAnim()
        {
            animationNormal.Play();
        }

        private void AnimRunFrameRate()
        {
            // Runs every 15 timer units, raising the run clip by one frame per second each time
            // until DeleteTimers stops it.
            _usedAnim.ClipFps++;
        }

        public void DriveIn()
        {
            int koeff = 1;
            // Flipped spawns charge toward negative x.
            if (GetSpawnerData().IsFlipped) koeff = -1;
            // Relative tween that moves localPosition by 1000 units along x over 5 seconds with
            // cubic ease-in. On completion, DeleteTimers stops both RoadKill and the frame-rate
            // timer.
            HOTween.To(transform, 5, new TweenParms().Prop("localPosition", new Vector3(1000 * koeff, 0, 0), true).Ease(EaseType.EaseInCubic).OnComplete(DeleteTimers));
        }

        //----------Очистка и сборка мусора--------------
        
        private void OnDestroy()
        {
            Destruct();
        }
    }
}
