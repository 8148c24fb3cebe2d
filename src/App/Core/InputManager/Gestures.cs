using System.Collections.Generic;
using App.Core.ButtonsManager;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Core.FrameManager;
using UnityEngine;

namespace App.Core.InputManager
{
	/// <summary>
	/// Pointer gestures for the GestureButtons: each frame the mouse or first touch is tested
	/// against the buttons, each seen through its own camera (see GestureButton.HitTest). A button
	/// under a moving pointer gets the highlight (MouseOver) and loses it when the pointer leaves
	/// (unless the current menu keeps it, see MenuContext.touchDeselect); a press released on the
	/// same button is a tap (Click).
	/// </summary>
	public static class Gestures
	{
		private static readonly List<GestureButton> _buttons = new List<GestureButton>();
		private static GestureButton _hovered;
		private static GestureButton _pressed;
		private static Vector3 _lastPointer;

		/// <summary>
		/// Called once per loaded menu scene: buttons of the previous scene are forgotten.
		/// </summary>
		public static void Init()
		{
			_buttons.Clear();
			_hovered = null;
			_pressed = null;
			_lastPointer = Input.mousePosition;
			FrameCreator.AddNormal(UpdateGestures);
		}

		public static void AddButton(GestureButton button)
		{
			_buttons.Add(button);
		}

		public static void RemoveButton(GestureButton button)
		{
			_buttons.Remove(button);
			if (_hovered == button) _hovered = null;
			if (_pressed == button) _pressed = null;
		}

		private static void UpdateGestures()
		{
			bool down = Input.GetMouseButtonDown(0);
			bool up = Input.GetMouseButtonUp(0);
			Vector3 pointer = Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
			bool moved = pointer != _lastPointer;
			_lastPointer = pointer;
			if (!moved && !down && !up && !Input.GetMouseButton(0)) return;

			GestureButton over = null;
			foreach (GestureButton button in _buttons)
			{
				if (button.Visible && button.Active && button.HitTest(pointer))
				{
					over = button;
					break;
				}
			}

			if (over != _hovered)
			{
				if (_hovered != null && _hovered.Selected && TouchDeselect()) _hovered.MouseOut();
				_hovered = over;
				if (_hovered != null && !_hovered.Selected) _hovered.MouseOver();
			}

			if (down) _pressed = over;
			if (up)
			{
				GestureButton tapped = _pressed;
				_pressed = null;
				if (tapped != null && tapped == over)
				{
					// A tap highlights what it clicks: a menu reads its choice from the highlight.
					if (!tapped.Selected) tapped.MouseOver();
					tapped.Click();
				}
			}
		}

		private static bool TouchDeselect()
		{
			return MenuInputManager.Instance.GetMenuContext() == null || MenuInputManager.Instance.GetMenuContext().touchDeselect;
		}
	}
}
