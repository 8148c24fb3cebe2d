using System;

namespace Assets.Scripts.Core.FrameManager
{
    /// <summary>
    /// A delayed task of FrameCreator: Delay is the frame number on which it runs.
    /// </summary>
    public class DelayedMethod
    {
        public DelayedMethod(int delay, string info, Action act)
        {
            Delay = delay;
            Info = info;
            Act = act;
        }

        public int Delay { get; private set; }

        public string Info { get; private set; }

        public Action Act { get; private set; }
    }
}
