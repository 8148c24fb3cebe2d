/*
 * Keeps one of two IInputButtonSign providers, keyboard or Xbox gamepad, as the current one and
 * forwards every sign and button-name call to it. Init creates both, starts on keyboard and checks
 * the active InControl device once. Outside mobile touch mode it also registers a frame callback
 * that repeats the check whenever the DelayActionController allows. A switch happens only when the
 * detected type differs from the current one, and each switch asks the GUI to refresh its input
 * sign animations; Init must run before any getter, since currentInput is unset until then.
 */
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.InputButton;
using static Assets.Scripts.Controllers.Npc.SignBase;
using Assets.Scripts.Core.FrameManager;
using App.View;
using Assets.Scripts.Controllers.Touch;
using InControl;
using UnityEngine;

namespace Assets.Scripts.Controllers.InputButton
{
    public class InputButtonSignController:MonoBehaviour,IInputButtonSign
    {
        /// <summary>
        /// Shared object returned by Instance; its Init sets up both providers.
        /// </summary>
        private static readonly InputButtonSignController _instance = new InputButtonSignController();

        private InputTypeTypeE currentInputType;
        private IInputButtonSign currentInput;

        private IInputButtonSign keyboardInput;
        private IInputButtonSign xboxGamepadInput;

        /// <summary>
        /// Throttles the per-frame device check made in CheckCurrentInputSystem.
        /// </summary>
        private readonly DelayActionController delayAction=new DelayActionController(15);

        public void Init()
        {
            keyboardInput = new KeyboardButtons();
            xboxGamepadInput=new XboxGamepadButtons();
            currentInput = keyboardInput;
            currentInputType=InputTypeTypeE.Keyboard;
            CheckInputSystem();
            if (!TouchController.TouchMobileMode)
            {
                FrameCreator.AddNormal(CheckCurrentInputSystem);
            }
        }

        /// <summary>
        /// Does nothing when the type is unchanged, so the GUI refresh runs only on a real switch.
        /// </summary>
        public void SetInputSystem(InputTypeTypeE inputType)
        {
            if (!currentInputType.Equals(inputType))
            {
                SetNewInputType(inputType);
            }
        }

        public static InputButtonSignController Instance
        {
            get { return _instance; }
        }

        public enum InputTypeTypeE
        {
            Keyboard,
            XboxGamepad
        }

        public StateAnimationTypeE GetAttackButtonSign()
        {
            return currentInput.GetAttackButtonSign();
        }

        public StateAnimationTypeE GetPickButtonSign()
        {
            return currentInput.GetPickButtonSign();
        }

        public StateAnimationTypeE GetUseGoButtonSign()
        {
            return currentInput.GetUseGoButtonSign();
        }

        public StateAnimationTypeE GetUseItemButtonSign()
        {
            return currentInput.GetUseItemButtonSign();
        }

        public StateAnimationTypeE GetDanceButtonSign()
        {
            return currentInput.GetDanceButtonSign();
        }

        public StateAnimationTypeE GetAimButtonSign()
        {
            return currentInput.GetAimButtonSign();
        }

        public string GetAdvanceButton()
        {
            return currentInput.GetAdvanceButton();
        }

        public string GetBackButton()
        {
            return currentInput.GetBackButton();
        }

        public string GetAdditionalActionButton()
        {
            return currentInput.GetAdditionalActionButton();
        }

        private void SetNewInputType(InputTypeTypeE inputType)
        {
            // Any unlisted type falls back to the keyboard provider but still records the given
            // type.
            switch (inputType)
            {
                case InputTypeTypeE.Keyboard:
                    currentInput = keyboardInput;
                    currentInputType = inputType;
                    Gui.UpdateCurrentInputSignAnimation();
                    break;
                case InputTypeTypeE.XboxGamepad:
                    currentInput = xboxGamepadInput;
                    currentInputType = inputType;
                    Gui.UpdateCurrentInputSignAnimation();
                    break;
                default:
                    currentInput = keyboardInput;
                    currentInputType = inputType;
                    Gui.UpdateCurrentInputSignAnimation();
                    break;
            }
        }

        private void CheckCurrentInputSystem()
        {
            if (!delayAction.ActionAvailable())
            {
                return;
            }
            CheckInputSystem();
        }

        private void CheckInputSystem()
        {
            // Any active InControl device other than InputDevice.Null counts as a gamepad;
            // otherwise keyboard signs are used.
            if (InputManager.ActiveDevice != null && InputManager.ActiveDevice != InputDevice.Null)
            {
                SetInputSystem(InputTypeTypeE.XboxGamepad);
            }
            else
            {
                SetInputSystem(InputTypeTypeE.Keyboard);
            }
        }

        public string GetVerticalSelectorButton()
        {
            return currentInput.GetVerticalSelectorButton();
        }

        public string GetHorizontalSelectorButton()
        {
            return currentInput.GetHorizontalSelectorButton();
        }
    }
}
