using App.Core.ButtonsManager;
using App.View.Interface;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.View.Menu;
using InControl;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game
{
	/// <summary>
	/// Keyboard and pad input for the menus. Each frame it drives the current MenuContext (next or
	/// previous button, confirm, back, forward) and, while an option row is chosen, its
	/// SubmenuContext (value left/right). Keys: arrows or WASD move, Return confirms or presses the
	/// forward button, Escape presses the back button, Space the second forward button. Pad: left
	/// stick, Action1 (advance), Action2 (back), Action3 (additional action).
	/// </summary>
	public class MenuInputManager
	{
		private static readonly MenuInputManager _instance = new MenuInputManager();

		private const float StickThreshold = 0.5f;

		private MenuContext _menuContext;
		private SubmenuContext _submenuContext;
		private int _stickX;
		private int _stickY;
		private int _contextFrame = -1;

		public static MenuInputManager Instance
		{
			get { return _instance; }
		}

		public void Init()
		{
			_menuContext = null;
			_submenuContext = null;
			FrameCreator.AddNormal(UpdateInput);
		}

		public void SetMenuContext(MenuContext menuContext)
		{
			_menuContext = menuContext;
			_contextFrame = Time.frameCount;
		}

		public MenuContext GetMenuContext()
		{
			return _menuContext;
		}

		public void SetSubmenuContext(SubmenuContext submenuContext)
		{
			_submenuContext = submenuContext;
		}

		private void UpdateInput()
		{
			InputDevice device = InputManager.ActiveDevice;
			int stickX = StickDirection(device.LeftStickX.Value);
			int stickY = StickDirection(device.LeftStickY.Value);
			bool padLeft = stickX < 0 && _stickX >= 0;
			bool padRight = stickX > 0 && _stickX <= 0;
			bool padUp = stickY > 0 && _stickY <= 0;
			bool padDown = stickY < 0 && _stickY >= 0;
			_stickX = stickX;
			_stickY = stickY;

			// A menu that got the input this frame does not also take the key that opened it.
			MenuContext menu = _menuContext;
			if (menu == null || !menu.IsShow() || _contextFrame == Time.frameCount) return;

			bool left = Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A) || padLeft;
			bool right = Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D) || padRight;
			bool up = Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W) || padUp;
			bool down = Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S) || padDown;
			bool advance = Input.GetKeyDown(KeyCode.Return) || device.Action1.WasPressed;
			bool back = Input.GetKeyDown(KeyCode.Escape) || device.Action2.WasPressed;
			bool additional = Input.GetKeyDown(KeyCode.Space) || device.Action3.WasPressed;

			if (menu.IsHorisontalMenu())
			{
				if (left) menu.SelectPrevButton();
				if (right) menu.SelectNextButton();
			}
			else
			{
				if (up) menu.SelectPrevButton();
				if (down) menu.SelectNextButton();
				if (_submenuContext != null)
				{
					if (left) _submenuContext.PreviousValueControll();
					if (right) _submenuContext.NextValueControll();
				}
			}

			if (back)
			{
				if (_submenuContext != null) _submenuContext.ExitSubmenu();
				Press(menu.GetBackButton());
			}
			else if (advance)
			{
				// A menu with a forward button (popups, splash) takes it on advance; others confirm
				// the highlighted button.
				Press(menu.GetForwardButton() ?? menu.GetSelectedButton());
			}
			else if (additional)
			{
				Press(menu.GetForwardButton2());
			}
		}

		private static void Press(GestureButton button)
		{
			if (button != null) button.Click();
		}

		private static int StickDirection(float value)
		{
			if (value > StickThreshold) return 1;
			if (value < -StickThreshold) return -1;
			return 0;
		}
	}
}
