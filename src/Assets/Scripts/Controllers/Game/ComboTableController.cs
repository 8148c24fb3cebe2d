/*
 * Plays the animated banners shown over play, such as the combo and danger plates. Init finds the
 * scene object "ComboTable" and takes the sprite animator from each named child.
 * ShowComboTableAnimation queues the chosen banner on a private TaskExecutor. Each banner fades
 * out and hides itself once its animation ends.
 */
using Assets.Scripts.Core.Effects;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.TaskManager;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game
{
    public class ComboTableController : MonoBehaviour
    {
        public enum ComboTableE
        {
            No,
            Combo,
            Danger,
            Destructor,
            FireShow,
            SecretAgent
        }

        private GameObject _clip;
        private tk2dSpriteAnimator _comboAnimation;
        private tk2dSpriteAnimator _dangerAnimation;
        private tk2dSpriteAnimator _destructorAnimation;
        private tk2dSpriteAnimator _fireShowAnimation;
        private tk2dSpriteAnimator _secretAgentAnimation;

        /// <summary>
        /// Shared by all requests, so banners asked for in quick succession are queued in order.
        /// </summary>
        private TaskExecutor taskManager = new TaskExecutor();

        /// <summary>
        /// Needs a scene object named "ComboTable" with children Combo, Danger, Destructor,
        /// FireShow and SecretAgent, each carrying a tk2dSpriteAnimator.
        /// </summary>
        public void Init(GameObject parent)
        {
            _clip = GameObject.Find("ComboTable");
            _comboAnimation = _clip.GetChildByName("Combo").GetComponent<tk2dSpriteAnimator>();
            _dangerAnimation = _clip.GetChildByName("Danger").GetComponent<tk2dSpriteAnimator>();
            _destructorAnimation = _clip.GetChildByName("Destructor").GetComponent<tk2dSpriteAnimator>();
            _fireShowAnimation = _clip.GetChildByName("FireShow").GetComponent<tk2dSpriteAnimator>();
            _secretAgentAnimation = _clip.GetChildByName("SecretAgent").GetComponent<tk2dSpriteAnimator>();
        }

        public void Destruct()
        {
            GOManager.Destroy(_clip);
        }

        /// <summary>
        /// Each case queues the start of its banner, then a Pause(10) on the same executor, so a
        /// following request waits behind it. ComboTableE.No has no case and does nothing.
        /// </summary>
        public void ShowComboTableAnimation(ComboTableE type)
        {
            switch (type)
            {
                case ComboTableE.Combo:
                    taskManager.AddInstantTask(new TaskAction(() => ShowComboAnimation(_comboAnimation)), false);
                    taskManager.Pause(10);
                    break;

                case ComboTableE.Danger:
                    taskManager.AddInstantTask(new TaskAction(() => ShowComboAnimation(_dangerAnimation)), false);
                    taskManager.Pause(10);
                    break;

                case ComboTableE.Destructor:
                    taskManager.AddInstantTask(new TaskAction(() => ShowComboAnimation(_destructorAnimation)), false);
                    taskManager.Pause(10);
                    break;

                case ComboTableE.FireShow:
                    taskManager.AddInstantTask(new TaskAction(() => ShowComboAnimation(_fireShowAnimation)), false);
                    taskManager.Pause(10);
                    break;

                case ComboTableE.SecretAgent:
                    taskManager.AddInstantTask(new TaskAction(() => ShowComboAnimation(_secretAgentAnimation)), false);
                    taskManager.Pause(10);
                    break;
            }
        }

        private void ShowComboAnimation(tk2dSpriteAnimator animation)
        {
            // Each showing gets a fresh Alpha, which is destroyed in the fade-out callback.
            Alpha alpha = new Alpha(animation.gameObject);

            animation.gameObject.SetActive(true);
            animation.Play();
            // This handler is assigned rather than added, so each showing replaces this animator's
            // previous completion handler.
            animation.AnimationCompleted = (a, b) =>
            {
                alpha.FadeOut(0, 10, 100);
                alpha.OnFadeOut = () =>
                {
                    animation.gameObject.SetActive(false);
                    alpha.Destruct();
                };
            };
        }
    }
}
