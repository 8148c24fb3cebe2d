using System;
using System.Collections.Generic;
using Assets.Scripts.Core.FrameManager;

namespace Assets.Scripts.Core.TaskManager
{
    /// <summary>
    /// Runs its steps in order, one step a frame on FrameCreator's update list. A step added with
    /// runNow while nothing is queued runs at once; Pause(n) holds the queue for n frames.
    /// </summary>
    public class TaskExecutor
    {
        private readonly List<Func<bool>> _tasks = new List<Func<bool>>();

        public void AddInstantTask(TaskAction task, bool runNow = true)
        {
            Add(task.Run, runNow);
        }

        public void AddTask(TaskFunction task, bool runNow = true)
        {
            Add(task.Run, runNow);
        }

        public void Pause(int frames)
        {
            var left = frames;
            Add(() => --left <= 0, false);
        }

        public void Clean()
        {
            _tasks.Clear();
        }

        public void Destruct()
        {
            Clean();
            FrameCreator.RemoveNormal(Process);
        }

        private void Add(Func<bool> task, bool runNow)
        {
            if (runNow && _tasks.Count == 0 && task())
            {
                return;
            }
            _tasks.Add(task);
            if (_tasks.Count == 1)
            {
                FrameCreator.AddNormal(Process);
            }
        }

        private void Process()
        {
            if (_tasks.Count > 0)
            {
                var task = _tasks[0];
                _tasks.RemoveAt(0);
                if (!task())
                {
                    _tasks.Insert(0, task);
                }
            }
            if (_tasks.Count == 0)
            {
                FrameCreator.RemoveNormal(Process);
            }
        }
    }
}
