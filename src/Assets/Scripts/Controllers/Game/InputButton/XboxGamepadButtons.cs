/*
 * Supplies the Xbox gamepad's sign animations and button names through IInputButtonSign;
 * InputButtonSignController uses it whenever InControl reports an active device.
 */
using static Assets.Scripts.Controllers.Npc.SignBase;

namespace Assets.Scripts.Controllers.Game.InputButton
{
    public class XboxGamepadButtons:IInputButtonSign
    {
        public StateAnimationTypeE GetAttackButtonSign()
        {
            return StateAnimationTypeE.XboxAttackButton;
        }

        public StateAnimationTypeE GetDanceButtonSign()
        {
            return StateAnimationTypeE.XboxDanceButton;
        }

        public StateAnimationTypeE GetUseGoButtonSign()
        {
            return StateAnimationTypeE.XboxUseGoButton;
        }

        /// <summary>
        /// Use-item maps to the RB sign, while the hand-item sign is the one returned for picking
        /// up.
        /// </summary>
        public StateAnimationTypeE GetUseItemButtonSign()
        {
            return StateAnimationTypeE.XboxRBButton;
        }

        public StateAnimationTypeE GetPickButtonSign()
        {
            return StateAnimationTypeE.XboxUseHandItemButton;
        }

        public StateAnimationTypeE GetAimButtonSign()
        {
            return StateAnimationTypeE.XboxAimButton;
        }

        public string GetAdvanceButton()
        {
            return "XboxAdvanceButton";
        }

        public string GetBackButton()
        {
            return "XboxBackButton";
        }

        public string GetAdditionalActionButton()
        {
            return "XboxAdditionalActionButton";
        }

        /// <summary>
        /// Both selector methods return "XboxStick", so vertical and horizontal selection show the
        /// same stick sign.
        /// </summary>
        public string GetVerticalSelectorButton()
        {
            return "XboxStick";
        }

        public string GetHorizontalSelectorButton()
        {
            return "XboxStick";
        }
    }
}
