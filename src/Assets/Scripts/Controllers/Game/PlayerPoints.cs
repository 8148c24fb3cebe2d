/*
 * Shows a score label that rises from above the player and fades away. A fill call sets the text
 * and pointsType, then ShowPoints runs two chained tweens. When the first lift ends, MoveUpAndHide
 * fires onShow, lifts the label again and fades it out. The end of that fade deactivates the clip
 * and passes this object to onComplete.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core;
using UnityEngine;
using Assets.Scripts.Core.TaskManager;
using Holoville.HOTween.Core;
using Assets.Scripts.Npc;
using Holoville.HOTween;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Effects;
using App.View;

namespace Assets.Scripts.Controllers.Game
{
    public class PlayerPoints : MonoBehaviour
    {

        public enum PointsTypeE
        {
            regular,
            combo
        }

        private GameObject _clip;
        private TKText _message;
        private TKText _comboMessage;
        private TaskExecutor _taskExecutor = new TaskExecutor();
        private List<TimerCustom> _timerList = new List<TimerCustom>();

        private Action onShow;
        private Action<PlayerPoints> onComplete;

        private PointsTypeE pointsType;
        private Transform _charTarget;

        public void Init()
        {
            _clip = gameObject;
            _clip.SetActive(false);
            // A player must exist under one of these two clone names before Init runs, since
            // target's transform is read directly.
            var target = GameObject.Find("Player(Clone)0") ?? GameObject.Find("PlayerPink(Clone)0");
            _charTarget = target.transform;
            _message = new TKText(_clip.GetChildByName("Message"));
            _comboMessage = new TKText(_clip.GetChildByName("ComboMessage"));
            _message.SetActive(false);
            _comboMessage.SetActive(false);
        }

        public void SetRegularPointsToShow(int score, string text)
        {
            // The score comes first: score 50 with text stealth becomes +50 over STEALTH once
            // SetPointsText upper-cases it.
            string pointsText = "+" + score + " \n" + text;
            SetPointsText(pointsText);
            // ShowPoints reads pointsType for both the distances and the durations, so it has to
            // be set before then.
            pointsType = PointsTypeE.regular;
            _message.SetActive(true);       
        }

        public void SetComboPointsToShow(int score, string text)
        {
            // Combo order is reversed, with the text above and the score below.
            string pointsText = text + "\n+" + score;
            SetComboText(pointsText);
            pointsType = PointsTypeE.combo;
            _comboMessage.SetActive(true);      
        }

        public void ShowPoints()
        {
            MoveUpAndShow();
        }

        public void MoveUpAndShow()
        {
            var clipTransform = _clip.transform;

            // The start point is taken from the player at show time, 25 units above, so a label
            // that was queued earlier still appears over the player's current position.
            Vector3 pos = _charTarget.transform.position;
            pos.y += 25f;
            clipTransform.position = pos;

            // This is the first linear leg: regular labels rise 15 units in 0.5 s and combo labels
            // rise 40 units in 1 s. Over both legs that makes 30 or 80 units.
            HOTween.To(clipTransform, getTwinTimerMod(), new TweenParms().Prop("position", new Vector3(clipTransform.position.x, clipTransform.position.y + getYMod(), clipTransform.position.z)).Ease(EaseType.Linear).OnComplete(MoveUpAndHide));
            Show();
        }

        public void MoveUpAndHide()
        {
            // onShow fires halfway through, so the controller can start the next queued label
            // while this one is still rising.
            if (onShow != null)
                onShow();
            var clipTransform = _clip.transform;
            HOTween.To(clipTransform, getTwinTimerMod(), new TweenParms().Prop("position", new Vector3(clipTransform.position.x, clipTransform.position.y + getYMod(), clipTransform.position.z)).Ease(EaseType.Linear));
            // The fade starts together with the second rise, so the label disappears while it
            // moves.
            Hide();
        }

        public void Show()
        {
            var alpha = new Alpha(_clip);
            alpha.SetAlpha();
            _clip.SetActive(true);

            alpha.OnFadeOut = () => { alpha.Destruct(); };
            alpha.FadeOut(1d, getTimerMod());
        }

        public void Hide()
        {
            Alpha alpha = new Alpha(_clip); 
            alpha.SetAlpha(1d);
            // The completion path hides the clip and passes this object to onComplete, which the
            // controller uses to destroy it.
            alpha.OnFadeOut = () =>
            {
                alpha.Destruct();
                if (_clip != null)
                    _clip.SetActive(false);
                if (onComplete != null)
                    onComplete(this);
            };
            alpha.FadeOut(0d, getTimerMod());
        }

        public void Destruct()
        {
            _message = null;
            if (_clip != null)
                _clip.Destroy();
        }

        private void SetPointsText(string text)
        {
            _message.SetText(text.ToUpper());
        }

        private void SetComboText(string text)
        {
            _comboMessage.SetText(text.ToUpper());
        }

        private void AddTimer(int cnt, Action onComplete, bool nullAfterComplete = true)
        {
            TimerCustom timer = new TimerCustom();
            timer.InitTimer(cnt, () =>
            {
                if (onComplete != null)
                    onComplete();
            }, nullAfterComplete);
            _timerList.Add(timer);
        }

        public void FixedUpdate()
        {
            // Every timer is advanced once per physics step, and none is ever removed from the
            // list.
            for (int i = 0; i < _timerList.Count; i++)
                _timerList[i].ProcessTimer();
        }

        public void SetOnShow(Action action)
        {
            onShow = action;
        }

        public void SetOnComplete(Action<PlayerPoints> action)
        {
            onComplete = action;
        }

        private float getYMod()
        {
            switch (pointsType)
            {
                case PointsTypeE.combo:
                    return 40f;
            }

            return 15f;
        }
        
        private int getTimerMod()
        {
            switch (pointsType)
            {
                case PointsTypeE.combo:
                    return 30;
            }

            return 15;
        }


        private float getTwinTimerMod()
        {
            switch (pointsType)
            {
                case PointsTypeE.combo:
                    return 1f;
            }

            return 0.5f;
        }
    }
}
