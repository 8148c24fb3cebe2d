using System;

namespace Assets.Scripts.Core.FrameManager
{
    /// <summary>
    /// An entry of FrameCreator's per-frame lists: the action runs each time CurrDelayCnt reaches Delay.
    /// </summary>
    public class ActionMethod
    {
        public ActionMethod(Action act, float delay, bool doDebug)
        {
            Act = act;
            Delay = delay;
            DoDebug = doDebug;
        }

        public Action Act { get; private set; }

        public float Delay { get; private set; }

        public float CurrDelayCnt { get; set; }

        public bool DoDebug { get; private set; }
    }
}
