using System;

namespace Assets.Scripts.Core.TaskManager
{
    /// <summary>
    /// A TaskExecutor step that holds the queue until its function returns true; it is asked once a frame.
    /// </summary>
    public class TaskFunction
    {
        private readonly Func<bool> _function;

        public TaskFunction(Func<bool> function)
        {
            _function = function;
        }

        internal bool Run()
        {
            return _function();
        }
    }
}
