// Stands in for InControl: InputManager, InputDevice and InputControl. No pad is attached: ActiveDevice is
// InputDevice.Null (Name "None", not attached), whose controls are never pressed.
namespace InControl
{
	public static class InputManager
	{
		public static InputDevice ActiveDevice
		{
			get { return InputDevice.Null; }
		}
	}

	public class InputDevice
	{
		public static readonly InputDevice Null = new InputDevice("None");

		private InputDevice(string name)
		{
			Name = name;
		}

		public string Name { get; }
		public bool IsAttached { get; }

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

		public bool MenuWasPressed
		{
			get { return false; }
		}
	}

	public class InputControl
	{
		/// <summary>
		/// Fixed at 0 in this stub, so IsPressed is always false; InControl reports the live
		/// reading of the control.
		/// </summary>
		public float Value
		{
			get { return 0f; }
		}

		public bool IsPressed
		{
			get { return Value != 0; }
		}

		public bool WasPressed
		{
			get { return false; }
		}
	}
}
