/*
 * Turns a GameObject into a hover-highlight button with optional click callbacks and an optional
 * two-state sprite swap. Start caches the "selected" and "normal" children and shows only
 * "normal". Mouse enter and exit then toggle the "selected" child. On a press, the swap delegate
 * set by ChangeOnClick runs before the down callback. On release it runs again before the _on flag
 * flips and the up callback fires.
 */
using System;
using App.View;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Game.AchievementController;
using Assets.Scripts.Controllers.Game.Combo;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Core.SpriteManager;
using Assets.Scripts.Core.TaskManager;
using Assets.Scripts.Npc;
using Assets.Scripts.Weapons;
using Holoville.HOTween;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game
{
    public class Button : MonoBehaviour
    {
        private GameObject _clip;
        private GameObject _selected;
        private GameObject _normal;
        private bool _isSelected;
        private Action _onMouseDown;
        private Action _onMouseUp;
        private Action _change;
        /// <summary>
        /// This is the toggle state read by Change. It is flipped only in OnMouseUp, after Change
        /// has already run for that click.
        /// </summary>
        private bool _on;

        /// <summary>
        /// These are base sprite names in the "scGui" collection. The highlight sprite is the same
        /// name with "Highlight" appended.
        /// </summary>
        private string _from;
        private string _to;

        private void Start()
        {
            _clip = gameObject;
            _selected = _clip.GetChildByName("selected");
            _normal = _clip.GetChildByName("normal");
            _isSelected = false;
            _selected.SetActive(false);
            _normal.SetActive(true);
        }

        /// <summary>
        /// Turns on the sprite swap. Until this is called, _change stays null and clicks leave the
        /// sprites alone.
        /// </summary>
        public void ChangeOnClick(string from, string to)
        {
            _from = from;
            _to = to;
            _change = Change;
        }

        /// <summary>
        /// Because _on flips only after release, both calls in one click pick the same pair. With
        /// _on false, the first click shows the _to sprites on press and on release. The second
        /// click shows _from, and later clicks keep alternating.
        /// </summary>
        private void Change()
        {
            if (_on)
            {
                _selected.GetComponent<tk2dSprite>().SetSprite("scGui", _from + "Highlight");
                _normal.GetComponent<tk2dSprite>().SetSprite("scGui", _from);
            }
            else
            {
                _selected.GetComponent<tk2dSprite>().SetSprite("scGui", _to + "Highlight");
                _normal.GetComponent<tk2dSprite>().SetSprite("scGui", _to);
            }
        }

        /// <summary>
        /// The null check covers calls made before Start has found the child; the flag is stored
        /// either way.
        /// </summary>
        public void Select(bool act = true)
        {
            if (_selected != null)
            {
                _selected.SetActive(act);

            }
            _isSelected = act;
        }

        public bool IsSelected()
        {
            return _isSelected;
        }

        public void ActOnMouseDown(Action act)
        {
            _onMouseDown = act;
        }

        public void ActOnMouseUp(Action act)
        {
            _onMouseUp = act;
        }

        public void OnMouseEnter()
        {
            Select();
        }

        public void OnMouseExit()
        {
            Select(false);
        }

        public void OnMouseDown()
        {
            if (_change != null)
            {
                _change();
            }
            if (_onMouseDown != null)
            {
                _onMouseDown();
            }
        }

        public void OnMouseUp()
        {
            if (_change != null)
            {
                _change();
            }

            _on = !_on;

            if (_onMouseUp != null)
            {
                _onMouseUp();
            }
        }
    }
}
