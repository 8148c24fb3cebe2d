/*
 * Static input layer that merges an InControl gamepad, Unity keyboard and axes, and TouchKiller
 * touch state into one value per game action. Every property calls CheckGamepad again, which
 * refreshes the active device and switches TouchControlsValue.ControlsValue between "Physical" and
 * "Touch". For movement, a nonzero touch shift overrides stick and keyboard. For button actions
 * the three sources are OR-ed together.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
#region
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Controllers.Touch;
using InControl;

#endregion

namespace Assets.Scripts.Char
{
    public class CharController : MonoBehaviour
    {
        public const string KONAMI_CODE = "ABYXA";
        public const string DOOM_CODE = "IDDQD";
        public static string keyPressSequence = string.Empty;
        static InputDevice _gamepad;
        public static bool IsGamepad = false;
        static int _lastFrameCount;

        /// <summary>
        /// Only caches the active device. Every property refreshes it anyway through CheckGamepad.
        /// </summary>
        public static void Init()
        {
            _gamepad = InputManager.ActiveDevice;
        }

        public static bool CheckGamepad()
        {
            _gamepad = InputManager.ActiveDevice;
            if (_gamepad != null && _gamepad != InputDevice.Null && _gamepad.IsAttached)
            {
                TouchControlsValue.ControlsValue = "Physical";
                return true;
            }

            // Switches back only from "Physical". Any other current value is left unchanged.
            if (TouchControlsValue.ControlsValue == "Physical")
            {
                TouchControlsValue.ControlsValue = "Touch";
            }

            return false;
        }
        public static float Hor
        {
            get
            {
                // The stick wins over the "Horizontal" axis only when nonzero, and a touch shift
                // wins over both. For example, stick 0.5 with shift.x -1 returns -1, and stick 0
                // with shift 0 returns Input.GetAxis.
                bool stickMoved = CheckGamepad() && _gamepad.LeftStickX.Value != 0;
                float hor = stickMoved ? _gamepad.LeftStickX.Value : Input.GetAxis("Horizontal");
                float shiftX = TouchKiller.Shift.x;
                return shiftX != 0 ? shiftX : hor;
            }
        }

        public static float Vert
        {
            get
            {
                bool stickMoved = CheckGamepad() && _gamepad.LeftStickY.Value != 0;
                // Same priority as Hor on the Y axis: touch shift first, then a nonzero stick,
                // then the "Vertical" axis.
                float vert = stickMoved ? _gamepad.LeftStickY.Value : Input.GetAxis("Vertical");
                float shiftY = TouchKiller.Shift.y;
                return shiftY != 0 ? shiftY : vert;
            }
        }
        /// <summary>
        /// Reads both Hor and Vert, so the gamepad is checked twice per call.
        /// </summary>
        public static bool Walk
        {
            get { return Hor != 0 || Vert != 0; }
        }

        public static bool Dance
        {
            get
            {
                // IsPressed is true while the button is held, unlike the WasPressed checks in
                // Attack, PickBody and Use, which fire only on the press frame.
                bool pad = CheckGamepad() && _gamepad.Action1.IsPressed;
                bool kb = Input.GetKey(KeyCode.Q);
                bool touch = TouchKiller.Dance;
                return pad || kb || touch;
            }
        }


        public static bool Attack
        {
            get
            {
                bool pad = CheckGamepad() && _gamepad.Action3.WasPressed;
                // Also true whenever the player's AnimatorComp reports Attack, Attack2, Attack3 or
                // LowKick playing. NpcController.GetPlayer() must return a player for this
                // property to be read.
                bool kb = Input.GetKeyDown(KeyCode.E) || NpcController.GetPlayer().GetNpcCompsData().AnimatorComp.IsPlaying("Attack")
                          || NpcController.GetPlayer().GetNpcCompsData().AnimatorComp.IsPlaying("Attack2")
                          || NpcController.GetPlayer().GetNpcCompsData().AnimatorComp.IsPlaying("Attack3")
                          || NpcController.GetPlayer().GetNpcCompsData().AnimatorComp.IsPlaying("LowKick");
                bool touch = TouchKiller.Attack;
                return pad || kb || touch;
            }
        }

        public static bool Sprint
        {
            get
            {
                bool pad = CheckGamepad() && _gamepad.RightTrigger.IsPressed;
                bool kb = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
                bool touch = TouchKiller.Rapid;
                return pad || kb || touch;
            }
        }

        public static bool PickBody
        {
            get
            {
                bool pad = CheckGamepad() && _gamepad.Action2.WasPressed;
                bool kb = Input.GetKeyDown(KeyCode.R);
                bool touch = TouchKiller.PickUp;
                return pad || kb || touch;
            }
        }
        public static bool Use
        {
            get
            {
                bool pad = CheckGamepad() && _gamepad.Action4.WasPressed;
                bool kb = Input.GetKeyDown(KeyCode.Space);
                bool touch = TouchKiller.Use;
                return pad || kb || touch;
            }
        }

        public static bool UseItem
        {
            get
            {
                bool pad = CheckGamepad() && _gamepad.RightBumper.WasPressed;
                // As with Attack, the player's BatonAttack animation also counts as using the
                // item.
                bool kb = Input.GetKeyDown(KeyCode.F) || NpcController.GetPlayer().GetNpcCompsData().AnimatorComp.IsPlaying("BatonAttack");
                bool touch = TouchKiller.UseItem;
                return pad || kb || touch;
            }
        }

        public static bool SuspDetect
        {
            get
            {
                // In touch mobile mode this action is never reported, and it has no touch source.
                if (TouchController.TouchMobileMode) return false;
                
                // Held checks on the trigger and Ctrl keys, so the value stays true for as long as
                // they are down.
                bool pad = CheckGamepad() && _gamepad.LeftTrigger.IsPressed;
                bool kb = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
                return pad || kb;
            }
        }

    }
}
