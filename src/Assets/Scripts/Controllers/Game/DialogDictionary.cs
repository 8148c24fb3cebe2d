/*
 * Holds one shared table from dialog keys to the English line shown for each. It is filled once,
 * when the type is first used.
 */
namespace Assets.Scripts.Controllers.Game
{
    using System.Collections.Generic;

    public class DialogDictionary
    {
        /// <summary>
        /// Keys are compared exactly, so spacing and case must match.
        /// </summary>
        public Dictionary<string, string> dialogDictionary = new Dictionary<string, string>();

        public DialogDictionary()
        {
            dialogDictionary.Add("Hi", "Hi");
            dialogDictionary.Add("HowAreYou", "How are you?");
            dialogDictionary.Add("WhatsNew", "What is new?");
            dialogDictionary.Add("IMissYou", "I miss you!");
            dialogDictionary.Add("WaitForMe", "Wait for me!");
            dialogDictionary.Add("Why", "Why...");
            dialogDictionary.Add("OhNo ", "Oh no...");
            dialogDictionary.Add("IGotYou", "I got you!");
            dialogDictionary.Add("YouAreFast", "You Are Fast");
            dialogDictionary.Add("IAmSickOfYou", "I'm sick of you!");
            dialogDictionary.Add("IAmLeaving", "I'm leaving!");
            dialogDictionary.Add("IAmSoTired", "I'm so tired!");
        }

        /// <summary>
        /// Created by the static initializer, so the table already exists when Instance is first
        /// read.
        /// </summary>
        private static DialogDictionary _instance = new DialogDictionary();
        public static DialogDictionary Instance
        {
            get
            {
                return _instance;
            }
        }
    }
}
