// Stands in for InControl: InputManager, InputDevice and InputControl. No pad is attached: ActiveDevice is
// InputDevice.Null (Name "None", not attached) until the host or a test calls InputManager.AttachDevice; the
// last attached device is the active one. Host/test API: AttachDevice, and on a control Press()
// (pressed on the next frame only) or SetValue(v) (held at v from the next frame on; 0 releases). A control's
// state for a frame is fixed at its first read in that frame, or by the Update of an "InControl" GameObject
// (made on the first attach, kept across level loads) that steps every control of the attached devices each
// frame; WasPressed is true on the frame a control goes from released to pressed.
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
	public static class InputManager
	{
		private static readonly List<InputDevice> Devices = new List<InputDevice>();
		private static InputManagerUpdater _updater;

		public static InputDevice ActiveDevice
		{
			get { return Devices.Count > 0 ? Devices[Devices.Count - 1] : InputDevice.Null; }
		}

		public static void AttachDevice(InputDevice device)
		{
			if (_updater == null)
			{
				var go = new GameObject("InControl");
				Object.DontDestroyOnLoad(go);
				_updater = go.AddComponent<InputManagerUpdater>();
			}
			Devices.Remove(device);
			Devices.Add(device);
			device.IsAttached = true;
		}

		internal static void Step()
		{
			foreach (var device in Devices)
			{
				device.Step();
			}
		}
	}

	internal class InputManagerUpdater : MonoBehaviour
	{
		private void Update()
		{
			InputManager.Step();
		}
	}

	public class InputDevice
	{
		public static readonly InputDevice Null = new InputDevice("None");

		public InputDevice(string name)
		{
			Name = name;
		}

		public string Name { get; }
		public bool IsAttached { get; internal set; }

		public InputControl Action1 { get; } = new InputControl();
		public InputControl Action2 { get; } = new InputControl();
		public InputControl Action3 { get; } = new InputControl();
		public InputControl Action4 { get; } = new InputControl();
		public InputControl LeftBumper { get; } = new InputControl();
		public InputControl RightBumper { get; } = new InputControl();
		public InputControl LeftTrigger { get; } = new InputControl();
		public InputControl RightTrigger { get; } = new InputControl();
		public InputControl LeftStickX { get; } = new InputControl();
		public InputControl LeftStickY { get; } = new InputControl();
		public InputControl Command { get; } = new InputControl();

		public bool MenuWasPressed
		{
			get { return Command.WasPressed; }
		}

		internal void Step()
		{
			foreach (var control in new[] { Action1, Action2, Action3, Action4, LeftBumper, RightBumper, LeftTrigger, RightTrigger, LeftStickX, LeftStickY, Command })
			{
				control.Step();
			}
		}
	}

	public class InputControl
	{
		private float _value;
		private bool _wasPressed;
		private float? _next;
		private bool _release;
		private int _frame = -1;

		public float Value
		{
			get
			{
				Step();
				return _value;
			}
		}

		public bool IsPressed
		{
			get { return Value != 0; }
		}

		public bool WasPressed
		{
			get
			{
				Step();
				return _wasPressed;
			}
		}

		public void Press()
		{
			_next = 1f;
			_release = true;
		}

		public void SetValue(float value)
		{
			_next = value;
			_release = false;
		}

		internal void Step()
		{
			if (_frame == Time.frameCount)
			{
				return;
			}
			_frame = Time.frameCount;
			var was = _value != 0;
			if (_next.HasValue)
			{
				_value = _next.Value;
				_next = _release ? 0f : (float?)null;
				_release = false;
			}
			_wasPressed = !was && _value != 0;
		}
	}
}
