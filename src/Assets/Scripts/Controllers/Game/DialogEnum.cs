/*
 * Groups dialog line choices by situation in the enums Common, AdmirerReach, AdmirerBefore and
 * AdmirerAfter. Each enum starts with No and Random, and the other members name lines.
 */
namespace Assets.Scripts.Controllers.Game
{
    using System;

    [Serializable]
    public class DialogEnum
    {
        public enum Common
        {
            No,
            Random,
            Hi,
            HowAreYou,
            WhatsNew
        }

        public enum AdmirerReach
        {
            No,
            Random,
            IGotYou,
            YouAreFast,
            Why,
            OhNo
        }

        public enum AdmirerBefore
        {
            No,
            Random,
            IMissYou,
            WaitForMe,
            Why,
            OhNo
        }

        public enum AdmirerAfter
        {
            No,
            Random,
            Enough,
            IAmSickOfYou,
            IAmLeaving,
            IAmSoTired
        }

        /// <summary>
        /// This is a shared instance with no data of its own; the nested enums are reached through
        /// the type.
        /// </summary>
        private static  DialogEnum _instance = new DialogEnum();
        public static DialogEnum Instance
        {
            get
            {
                return _instance;
            }
        }

    }
}
