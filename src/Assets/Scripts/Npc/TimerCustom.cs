using System;

namespace Assets.Scripts.Npc
{
    /// <summary>
    /// Tick timer: each ProcessTimer is one tick; on the cnt-th tick onComplete runs. With
    /// nullAfterComplete it runs once, otherwise again every cnt ticks.
    /// </summary>
    public class TimerCustom
    {
        private int _cnt;
        private int _ticks;
        private Action _onComplete;
        private bool _nullAfterComplete;

        public void InitTimer(int cnt, Action onComplete, bool nullAfterComplete)
        {
            _cnt = cnt;
            _ticks = 0;
            _onComplete = onComplete;
            _nullAfterComplete = nullAfterComplete;
        }

        public void ProcessTimer()
        {
            if (_onComplete == null || ++_ticks < _cnt)
            {
                return;
            }
            _ticks = 0;
            var onComplete = _onComplete;
            if (_nullAfterComplete)
            {
                _onComplete = null;
            }
            onComplete();
        }
    }
}
