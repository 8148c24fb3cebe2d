/*
 * Supplies keyboard sign animations and button names through IInputButtonSign;
 * InputButtonSignController uses it when no gamepad device is active.
 */
using static Assets.Scripts.Controllers.Npc.SignBase;
using Assets.Scripts.Controllers.Touch;

namespace Assets.Scripts.Controllers.Game.InputButton
{
    public class KeyboardButtons:IInputButtonSign
    {
        public StateAnimationTypeE GetAttackButtonSign()
        {
            return StateAnimationTypeE.KeyboardAttackButton;
        }

        public StateAnimationTypeE GetPickButtonSign()
        {
            // The pick sign is the only one that depends on TouchController.TouchMobileMode: in
            // mobile touch mode the mobile pick sign is returned instead of the keyboard one.
            return !TouchController.TouchMobileMode ? StateAnimationTypeE.KeyboardPickBodyButton : StateAnimationTypeE.MobilePickBodyButton;
        }

        public StateAnimationTypeE GetDanceButtonSign()
        {
            return StateAnimationTypeE.KeyboardDanceButton;
        }

        public StateAnimationTypeE GetUseGoButtonSign()
        {
            return StateAnimationTypeE.KeyboardUseGoButton;
        }

        public StateAnimationTypeE GetUseItemButtonSign()
        {
            return StateAnimationTypeE.KeyboardUseHandItemButton;
        }

        public StateAnimationTypeE GetAimButtonSign()
        {
            return StateAnimationTypeE.KeyboardAimButton;
        }

        /// <summary>
        /// Menu buttons are returned as name strings rather than enum values, each the keyboard
        /// counterpart of a name in XboxGamepadButtons.
        /// </summary>
        public string GetAdvanceButton()
        {
            return "KeyboardAdvanceButton";
        }

        public string GetBackButton()
        {
            return "KeyboardBackButton";
        }

        public string GetAdditionalActionButton()
        {
            return "KeyboardAdditionalActionButton";
        }

        /// <summary>
        /// Vertical and horizontal selection use separate arrow-key names, unlike the gamepad,
        /// which returns one stick name for both.
        /// </summary>
        public string GetVerticalSelectorButton()
        {
            return "KeyboardVerticalArrows";
        }

        public string GetHorizontalSelectorButton()
        {
            return "KeyboardHorizontalArrows";
        }
    }
}
