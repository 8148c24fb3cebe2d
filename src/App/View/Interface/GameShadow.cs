/*
 * Drives a full-screen fade overlay with an optional title and a light object, queuing each step
 * on one TaskExecutor so that fades and pauses run in order. ShowAndHide fades the background in
 * and fires the pending onHide handlers once the screen is covered. It can then wait on an isLoad
 * function before fading out, hiding and firing the pending onComplete handlers. ShowServerShadow
 * and HideServerShadow instead hold a partial fade with the light on until it is removed. Handlers
 * are kept as multicast delegates and cleared after they run.
 */
using System;
using Assets.Scripts.Core.Effects;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.TaskManager;
using UnityEngine;

namespace App.View.Interface
{
    public class GameShadow : VisualComponent
    {
        private Action _onHide;
        private Action _onComplete;
        private Alpha _alpha;
        private Alpha _alphaTitle;
        private TKSprite _sprite;
        private GameObject _bg;
        private GameObject _light;
        private GameObject _title;
        private bool _showTitle;
        private TaskExecutor _taskExecutor = new TaskExecutor();

        public GameShadow() : base(string.Empty)
        {
            
        }
        
        public override void PreInit()
        {
            SetBundlPrefab("gui", "Shadow");
        }

        protected override void InitChilds()
        {
            _bg = GOManager.GetChildByName(_clip, "Bg");
            _light = GOManager.GetChildByName(_clip, "Light");
            _title = GOManager.GetChildByName(_clip, "Title");
            _alpha = new Alpha(_bg);
            _alphaTitle = new Alpha(_title);
            // The title starts inactive and fully transparent; only the sequences that set it
            // active fade it in.
            _alphaTitle.SetAlpha(0);
            _sprite = new TKSprite(_bg);
            GOManager.SetActive(_title, false);
        }

        protected override void DestructChilds()
        {
            _alpha.Destruct();
            _alpha = null;
            _alphaTitle.Destruct();
            _alphaTitle = null;
            _taskExecutor.Destruct();
            _taskExecutor = null;
            _sprite.Destruct();
            _sprite  = null;
            _light = null;
            _title = null;
            _bg = null;
        }

        protected override void OnShow()
        {
            // Each show resets the background to transparent, so every fade-in starts from zero.
            _alpha.SetAlpha(0);
        }

        protected override void OnHide()
        {
        }

        /// <summary>
        /// Handlers pile up with +=; CheckComplete runs all of them at the end of a ShowAndHide
        /// sequence and then drops them.
        /// </summary>
        public void AddOnComplete(Action onComplete)
        {
            _onComplete += onComplete;
        }
        
        public void AddOnHide(Action onHide)
        {
            _onHide += onHide;
        }

        private void CheckComplete()
        {
            if (_onComplete != null)
                _onComplete();
            _onComplete = null;
        }

        public void ShowAndHide(Action onHide = null, Action onComplete = null, bool showTitle = false, Func<bool> isLoad = null)
        {
            // A call made while the overlay is already shown is ignored, callbacks included.
            if (IsShow())
                return;
            
            if (onComplete != null)
                _onComplete += onComplete;
            GOManager.SetActive(_light, false);
            // Adding a null onHide leaves the delegate as it was.
            _onHide += onHide;
            if (showTitle)
            {
                _title.SetActive(true);
                _taskExecutor.AddInstantTask(new TaskAction(Show));
                // Step order: show, fade the background to 1, pause, fade the title in, pause, run
                // onHide, optionally check isLoad, fade again, pause, fade out the title and
                // background, pause, hide, run onComplete.
                _taskExecutor.AddInstantTask(new TaskAction(StartShow, 1));
                _taskExecutor.Pause(10);
                _taskExecutor.AddInstantTask(new TaskAction(() => _alphaTitle.FadeIn(1, 15)));
                _taskExecutor.Pause(15);
                _taskExecutor.AddInstantTask(new TaskAction(Invoke));
                if(isLoad != null)
                   _taskExecutor.AddTask(new TaskFunction(isLoad));
                _taskExecutor.AddInstantTask(new TaskAction(StartShow, 1));
                _taskExecutor.Pause(10);
                _taskExecutor.AddInstantTask(new TaskAction(() => _alphaTitle.FadeOut(0, 15)));
                _taskExecutor.AddInstantTask(new TaskAction(StartHide, 0));
                _taskExecutor.Pause(15);
                _taskExecutor.AddInstantTask(new TaskAction(Hide));
                _taskExecutor.AddInstantTask(new TaskAction(CheckComplete));
            }
            else
            {
                _taskExecutor.AddInstantTask(new TaskAction(Show));
                _taskExecutor.AddInstantTask(new TaskAction(StartShow, 1));
                _taskExecutor.Pause(10);
                _taskExecutor.AddInstantTask(new TaskAction(Invoke));
                _taskExecutor.AddInstantTask(new TaskAction(StartHide, 0));
                _taskExecutor.Pause(15);
                _taskExecutor.AddInstantTask(new TaskAction(Hide));
                _taskExecutor.AddInstantTask(new TaskAction(CheckComplete));
            }
        }

        /// <summary>
        /// Runs the pending onHide handlers once, after the fade-in, then clears them so a later
        /// sequence starts with none.
        /// </summary>
        private void Invoke()
        {
            if (_onHide != null)
            {
                _onHide();
                _onHide = null;
            }
        }
        
        private void StartShow(double alpha)
        {
            // Skips the fade when the component is not initialised, because _alpha only exists
            // between InitChilds and DestructChilds.
            if(!_isInit)
                return;
            _alpha.FadeIn(alpha, 10);
        }
        
        private void StartHide(double alpha)
        {            
            if(!_isInit)
                return;
            _alpha.FadeOut(alpha, 15);
        }

        public void ShowServerShadow()
        {
            if(IsShow())
                return;
            
            _title.SetActive(true);
            _taskExecutor.AddInstantTask(new TaskAction(Show));
            _taskExecutor.AddInstantTask(new TaskAction(() => GOManager.SetActive(_light, true)));
            // The background stops at 0.7 alpha here rather than 1, leaving the scene partly
            // visible under the title and light.
            _taskExecutor.AddInstantTask(new TaskAction(() => _alpha.FadeIn(0.7, 15)));
            _taskExecutor.AddInstantTask(new TaskAction(() => _alphaTitle.FadeIn(1, 15)));
        }
        
        public void HideServerShadow()
        {
            if(!IsShow())
                return;
            // Waits 30 first, then starts both fades and turns off the light, waits 15 more, and
            // hides last.
            _taskExecutor.Pause(30);
            _taskExecutor.AddInstantTask(new TaskAction(() =>  _alpha.FadeOut(0, 15)));
            _taskExecutor.AddInstantTask(new TaskAction(() =>  _alphaTitle.FadeIn(0, 15)));
            _taskExecutor.AddInstantTask(new TaskAction(() =>  GOManager.SetActive(_light, false)));
            _taskExecutor.Pause(15);
            _taskExecutor.AddInstantTask(new TaskAction(Hide));
        }
    }
}
