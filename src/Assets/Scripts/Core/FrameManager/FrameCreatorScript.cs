/*
 * Unity component added by FrameCreator.Init that forwards its frame callbacks to FrameCreator.
 * Its public string lists receive each pass's entries when FrameCreator.DebugList is on.
 */
using Assets.Scripts.Controllers.Game;
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Core.FrameManager
{
    public class FrameCreatorScript : MonoBehaviour
    {
        public List<string> UpdateList = new List<string>();
        public List<string> FixedList = new List<string>();
        public List<string> GuiList = new List<string>();
        public List<string> DelayedList = new List<string>();
        public static bool isDebug = true;
        private void Update()
        {
            FrameCreator.InvokeNormal();
            FrameCreator.InvokeDelayedActs();
            // GUI actions run only while the level is not playable or the game is paused, while
            // normal actions and delayed tasks run every frame.
            if (!GameController.Instance.LevelIsPlayable || GameController.Instance.Paused)
            {
                FrameCreator.InvokeGui();
            }
        }

        private void FixedUpdate()
        {
            FrameCreator.InvokeFixed();
        }

        private void LateUpdate()
        {
            FrameCreator.InvokeLateUpdate();
        }
    }
}
