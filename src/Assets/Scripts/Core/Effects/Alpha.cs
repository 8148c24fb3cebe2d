/*
 * Each fade stores the target alpha, the per-frame step and an optional delay, then registers Step
 * with FrameCreator. Step counts off the delay, moves the alpha by one step a frame and lands
 * exactly on the target on the last frame. It then unregisters itself and calls the callback for
 * the direction the fade was started in. Destruct unregisters Step and drops the callbacks and
 * target.
 */
using System;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.GameObjectManager;
using UnityEngine;

namespace Assets.Scripts.Core.Effects
{
    /// <summary>
    /// Fades the sprites of a GameObject tree (GOManager.SetAlpha) toward a target alpha, one step a
    /// frame on FrameCreator's update list, then calls OnFadeIn or OnFadeOut. A fade may go either way.
    /// </summary>
    public class Alpha
    {
        private GameObject _target;
        /// <summary>
        /// The tracked value starts at fully opaque and is never read back from the sprites, so
        /// fades start from 1 until SetAlpha sets something else.
        /// </summary>
        private double _alpha = 1;
        private double _step;
        private double _to;
        private int _frames;
        private int _delay;
        private bool _isFadeIn;

        public Action OnFadeIn;
        public Action OnFadeOut;

        public Alpha(GameObject target)
        {
            _target = target;
        }

        public void SetAlpha(double alpha = 0)
        {
            _alpha = alpha;
            // Stores the value and applies it to the whole tree at once; the default makes the
            // target fully transparent.
            GOManager.SetAlpha(_target, alpha);
        }

        public void FadeIn(double alpha, int frames, bool fromZero = false)
        {
            if (fromZero)
            {
                // Resets the tracked value before Fade computes its step, so the fade covers the
                // full range up to alpha.
                SetAlpha(0);
            }
            Fade(alpha, frames, 0, true);
        }

        public void FadeOut(double alpha = 0, int frames = 10, int delay = 0)
        {
            Fade(alpha, frames, delay, false);
        }

        public void Destruct()
        {
            FrameCreator.RemoveNormal(Step);
            OnFadeIn = null;
            OnFadeOut = null;
            _target = null;
        }

        private void Fade(double alpha, int frames, int delay, bool isFadeIn)
        {
            _to = alpha;
            // A frame count of zero or less becomes 1, so the fade jumps to the target on its
            // first active frame and the step never divides by zero.
            _frames = Math.Max(frames, 1);
            // The step is taken from the current alpha: going from 1 to 0 over 10 frames gives
            // -0.1 a frame, and a fade toward a higher value gives a positive step.
            _step = (alpha - _alpha) / _frames;
            _delay = delay;
            _isFadeIn = isFadeIn;
            // Step runs once each frame from here until the fade ends.
            FrameCreator.AddNormal(Step);
        }

        private void Step()
        {
            if (_delay > 0)
            {
                _delay--;
                return;
            }
            _frames--;
            // Middle frames add the step, and the last frame sets the exact target so rounding
            // cannot leave it short. With 3 frames the counter goes 2, 1, 0: two steps are added,
            // then the target is set.
            SetAlpha(_frames > 0 ? _alpha + _step : _to);
            if (_frames > 0)
            {
                return;
            }
            // Unregistered before the callback runs, so a new fade started from the callback is
            // not removed by this call.
            FrameCreator.RemoveNormal(Step);
            // The callback follows the direction given to Fade, not whether the alpha actually
            // rose or fell.
            var onComplete = _isFadeIn ? OnFadeIn : OnFadeOut;
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }
}
