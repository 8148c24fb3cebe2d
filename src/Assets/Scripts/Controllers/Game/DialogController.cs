/*
 * Shows a speech bubble on this object. Text is word-wrapped at 45 characters per line and
 * revealed two characters per task on a TaskExecutor. The sliced background is resized to fit
 * after each step. The timed variant also schedules Hide, whose fade-out clears the text,
 * deactivates the object and allows the next timed message. Timers are kept in _timerList and
 * ticked from FixedUpdate.
 */
namespace Assets.Scripts.Controllers.Game
{
    using System;
    using System.Collections.Generic;
    using Assets.Scripts.Core.Effects;
    using Assets.Scripts.Core.GameObjectManager;
    using Assets.Scripts.Core.TaskManager;
    using App.View;
    using Npc;
    using UnityEngine;
    using Assets.Scripts.Controllers;
    using Assets.Scripts.Npc;

    public class DialogController : MonoBehaviour
    {
        private GameObject _clip;
        private tk2dSlicedSprite _bgSliced;
        private tk2dSpriteAnimator _bgSlicedAnim;
        private Renderer _bgRenderer;

        private TKText _message;

        /// <summary>
        /// Set when a message is shown and cleared only at the end of Hide's fade; while it is set,
        /// timed messages are dropped.
        /// </summary>
        private bool _isDialogVisible;
        private Alpha _alpha;
        private TaskExecutor _taskExecutor = new TaskExecutor();
        private List<TimerCustom> _timerList = new List<TimerCustom>();
        private int _myLimit = 45;
        public Action Oncomplete;

        public void Init()
        {
            _clip = gameObject;
            _clip.SetActive(false);
            _bgSliced = _clip.GetChildByName("Bg").GetComponent<tk2dSlicedSprite>();
            _bgSliced.gameObject.active = true;
            _bgSlicedAnim = _clip.GetChildByName("Bg").GetComponent<tk2dSpriteAnimator>();
            _message = new TKText(_clip.GetChildByName("Message"));
            _message.SetText(string.Empty);
        }

        /// <summary>
        /// Display time grows with length: delay plus 4 per character. So a 20-character line with
        /// the default 150 gets 230 timer ticks.
        /// </summary>
        public void ShowDialogTextAndRemoveOnTimer(string tweenString, int delay = 150)
        {
            if (_isDialogVisible)
            {
                return;
            }
            Console.WriteLine(tweenString);
            ShowDialogText(tweenString);
            AddTimer(delay + tweenString.Length * 4, Hide);
        }

        public void ShowDialogText(string tweenString)
        {
            _clip.SetActive(true);
            _isDialogVisible = true;
            if (_bgSlicedAnim.GetClipByName("Bg") != null)
            {
                _bgSlicedAnim.Play("Bg");
            }

            // The wrap is greedy: a word starts a new line when adding it to the current line,
            // which already ends in a space, would pass _myLimit.
            string[] str = tweenString.Trim().Split(' ');
            var sb = new System.Text.StringBuilder();
            string line = string.Empty;
            foreach (var s in str)
            {
                if ((line + s).Length > _myLimit)
                {
                    sb.AppendLine(line);
                    line = string.Empty;
                }

                line += string.Format("{0} ", s);
            }

            if (line.Length > 0)
                sb.AppendLine(line);
            tweenString = sb.ToString().TrimEnd();

            // Clears any reveal still in progress so that two messages do not interleave.
            _taskExecutor.Clean();
            _message.SetText(string.Empty);
            _message.SetMaxChars(tweenString.Length + 1);
            // Queues prefixes of length 2, 4, 6 and so on, and the last task sets the full string,
            // which also covers an odd length. Example: 5 characters give prefixes of 2 and 4,
            // then all 5.
            for (int i = 1; i <= tweenString.Length/2; i++)
            {
                _taskExecutor.AddInstantTask(new TaskAction(SetDialogText, tweenString.Substring(0, i*2)),false);
            }

            _taskExecutor.AddInstantTask(new TaskAction(SetDialogText, tweenString),false);
        }

        public void Hide()
        {
            _alpha = new Alpha(_clip);
            _alpha.SetAlpha(1);
            _alpha.OnFadeOut = () =>
            {
                _alpha.Destruct();
                SetDialogText(string.Empty);
                _clip.SetActive(false);
                _isDialogVisible = false;
            };
            _alpha.FadeOut();
        }

        public void Destruct()
        {
            _message = null;
            _bgSliced = null;
            _timerList.Clear();
            _taskExecutor.Clean();
            if (_alpha != null)
            {
                _alpha.Destruct();
            }
            GOManager.Destroy(_clip);
        }

        /// <summary>
        /// _bgRenderer actually caches the renderer of the text mesh. The background is sized to
        /// the text bounds plus 10 in width and 4 in height.
        /// </summary>
        private void SetDialogText(string text)
        {
            if (_bgRenderer == null)
            {
                _bgRenderer = _message.GetTextMesh().GetComponent<Renderer>();
            }
            _message.SetText(text.ToUpper());
            _bgSliced.gameObject.SetActive(true);
            _bgSliced.dimensions = new Vector2(_bgRenderer.bounds.size.x + 10, _bgRenderer.bounds.size.y + 4);
        }

        private void AddTimer(int cnt, Action onComplete, bool nullAfterComplete = true)
        {
            TimerCustom timer = new TimerCustom();
            timer.InitTimer(cnt, () => { if (onComplete != null) { onComplete(); } }, nullAfterComplete);
            _timerList.Add(timer);
        }

        /// <summary>
        /// Ticks every timer. Finished timers stay in the list until DeleteTimers or Destruct
        /// clears it.
        /// </summary>
        public void FixedUpdate()
        {
            for (int i = 0; i < _timerList.Count; i++)
            {
                _timerList[i].ProcessTimer();
            }
        }

        public void DeleteTimers()
        {
            _timerList.Clear();
        }

    }
}
