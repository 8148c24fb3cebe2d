// Stands in for the Unity engine: Input, fed by the host. PressKey(k) holds k down for the next frame
// (GetKeyDown and GetKey true then, GetKeyUp the frame after); SetKey holds or releases a key from the next
// frame on; SetTouches gives the touches of the next frame, and a finger that is down (Began or Moved) stays
// down at its place in the frames after (as Moved with no delta: the game tells only Began and Ended apart)
// until the next SetTouches; a touch also acts as mouse button 0 at its position, as Unity's
// simulateMouseWithTouches does. Axes "Horizontal"/"Vertical" read the arrow keys and WASD
// (no smoothing).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Home = 278,
		End = 279,
		RightShift = 303,
		LeftShift = 304,
		RightControl = 305,
		LeftControl = 306,
		Menu = 319,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> _up = new HashSet<KeyCode>();
		private static readonly List<(KeyCode key, bool down)> _pending = new List<(KeyCode, bool)>();
		private static readonly List<KeyCode> _releaseNext = new List<KeyCode>();
		private static Touch[] _touches = new Touch[0];
		private static Touch[] _pendingTouches;

		public static Vector3 mousePosition { get; private set; }

		public static void PressKey(KeyCode key)
		{
			_pending.Add((key, true));
			_pending.Add((key, false));
		}

		public static void SetKey(KeyCode key, bool down)
		{
			_pending.Add((key, down));
		}

		public static void SetTouches(params Touch[] touches)
		{
			_pendingTouches = touches;
		}

		internal static void BeginFrame()
		{
			foreach (var key in _releaseNext)
			{
				Release(key);
			}
			_releaseNext.Clear();
			var pending = _pending.ToList();
			_pending.Clear();
			for (var i = 0; i < pending.Count; i++)
			{
				var (key, down) = pending[i];
				if (!down)
				{
					Release(key);
				}
				else if (_held.Add(key))
				{
					_down.Add(key);
					if (i + 1 < pending.Count && pending[i + 1] == (key, false))
					{
						_releaseNext.Add(key);
						i++;
					}
				}
			}
			_touches = _pendingTouches ?? _touches.Where(t => t.phase == TouchPhase.Began || t.phase == TouchPhase.Moved)
				.Select(t => new Touch { position = t.position, phase = TouchPhase.Moved }).ToArray();
			_pendingTouches = null;
			if (_touches.Length > 0)
			{
				var touch = _touches[0];
				mousePosition = touch.position;
				if (touch.phase == TouchPhase.Began && _held.Add(KeyCode.Mouse0))
				{
					_down.Add(KeyCode.Mouse0);
				}
				else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
					Release(KeyCode.Mouse0);
				}
			}
		}

		private static void Release(KeyCode key)
		{
			if (_held.Remove(key))
			{
				_up.Add(key);
			}
		}

		internal static void EndFrame()
		{
			_down.Clear();
			_up.Clear();
		}

		internal static void Reset()
		{
			_held.Clear();
			_down.Clear();
			_up.Clear();
			_pending.Clear();
			_releaseNext.Clear();
			_touches = new Touch[0];
			_pendingTouches = null;
			mousePosition = Vector3.zero;
		}

		public static bool anyKeyDown
		{
			get { return _down.Count > 0; }
		}

		public static bool GetKey(KeyCode key) { return _held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return _up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		public static float GetAxis(string axisName)
		{
			switch (axisName)
			{
				case "Horizontal":
					return Axis(KeyCode.RightArrow, KeyCode.D) - Axis(KeyCode.LeftArrow, KeyCode.A);
				case "Vertical":
					return Axis(KeyCode.UpArrow, KeyCode.W) - Axis(KeyCode.DownArrow, KeyCode.S);
			}
			throw new ArgumentException("Input Axis " + axisName + " is not setup.");
		}

		private static float Axis(KeyCode a, KeyCode b)
		{
			return GetKey(a) || GetKey(b) ? 1f : 0f;
		}

		public static int touchCount
		{
			get { return _touches.Length; }
		}

		public static Touch[] touches
		{
			get { return _touches.ToArray(); }
		}

		public static Touch GetTouch(int index)
		{
			return _touches[index];
		}
	}
}
