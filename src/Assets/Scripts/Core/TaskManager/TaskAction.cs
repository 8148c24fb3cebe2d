/*
 * Wraps a callback, or a one-argument callback bound to a fixed string or double, as a single step
 * that Run executes.
 */
using System;

namespace Assets.Scripts.Core.TaskManager
{
    /// <summary>
    /// A TaskExecutor step that runs once.
    /// </summary>
    public class TaskAction
    {
        private readonly Action _action;

        public TaskAction(Action action)
        {
            _action = action;
        }

        public TaskAction(Action<string> action, string value) : this(() => action(value))
        {
        }

        public TaskAction(Action<double> action, double value) : this(() => action(value))
        {
        }

        internal bool Run()
        {
            // Always returns true after calling the action once.
            _action();
            return true;
        }
    }
}
