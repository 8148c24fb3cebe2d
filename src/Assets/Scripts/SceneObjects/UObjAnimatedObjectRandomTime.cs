/*
 * Replays the "Normal" child animation after random delays. Init reads the delay range from an
 * UObjAdditionalParams component on the clip and starts a timer. Each PlayAnim call then re-arms
 * the next timer, so playback continues until the object is destroyed.
 */
using Assets.Scripts.Core;
using UnityEngine;
using GameObjectManager = Assets.Scripts.Core.GameObjectManager;

namespace Assets.Scripts.SceneObjects
{
    public class UObjAnimatedObjectRandomTime : UObjectBase
    {
        private int _rand;
        private tk2dSpriteAnimator _anim;
        private UObjAdditionalParams additionalParams;
        
        public override void Init(GameObject clip)
        {
            base.Init(clip);

            Deactivate();
            _anim = GameObjectManager.GOManager.GetChildByName(gameObject, "Normal").GetComponent<tk2dSpriteAnimator>();
            additionalParams = Clip.GetComponent<UObjAdditionalParams>();

            // Without UObjAdditionalParams no timer is added and the animation is never started
            // here.
            if (additionalParams != null)
            {
                GenerateRandomRange();
                AddTimer(_rand, PlayAnim);
            }
            SetLocked(true);
        }

        private void GenerateRandomRange()
        {
            // The float Random.Range overload is used, with both ends inclusive, and the result is
            // rounded. For example, a range of (100, 300) that yields 187.4 gives a delay of 187.
            _rand = Mathf.RoundToInt(Random.Range(additionalParams.AnimTimePlayRandomRange.x,
                                        additionalParams.AnimTimePlayRandomRange.y));
        }

        private void PlayAnim()
        {
            // An animation still running is not restarted; the next timer is scheduled either way.
            if (!_anim.Playing)
            {
                _anim.Play();
            }
            GenerateRandomRange();
            AddTimer(_rand, PlayAnim);
        }

        private void OnDestroy()
        {
            Destruct();
        }
    }
}
