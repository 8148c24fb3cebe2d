// Stands in for Behavior Designer's task classes (BehaviorDesigner.Runtime.Tasks): Task with OnAwake / OnStart /
// OnUpdate / OnEnd and its owner's gameObject and transform, the Action and Conditional bases the game's tasks
// derive from, the Sequence and Selector composites, the Wait action (waitTime seconds, then Success), the Idle action
// (Running until the tree stops), TaskStatus and the TaskCategory / TaskIcon attributes.
// A task starts (OnStart) when it is reached, is updated each tick until it returns Success or Failure, then ends
// (OnEnd); stopping the tree ends the tasks that are running.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
	public enum TaskStatus
	{
		Failure,
		Success,
		Running
	}

	public abstract class Task
	{
		protected GameObject gameObject;
		protected Transform transform;
		private bool _awoken;
		internal bool _running;

		public virtual void OnAwake()
		{
		}

		public virtual void OnStart()
		{
		}

		public virtual TaskStatus OnUpdate()
		{
			return TaskStatus.Success;
		}

		public virtual void OnEnd()
		{
		}

		internal virtual void Awake(GameObject owner)
		{
			gameObject = owner;
			transform = owner.transform;
			if (!_awoken)
			{
				_awoken = true;
				OnAwake();
			}
		}

		internal TaskStatus Run()
		{
			if (!_running)
			{
				_running = true;
				OnStart();
			}
			var status = OnUpdate();
			if (status != TaskStatus.Running && _running)
			{
				_running = false;
				OnEnd();
			}
			return status;
		}

		internal virtual void Stop()
		{
			if (_running)
			{
				_running = false;
				OnEnd();
			}
		}
	}

	public abstract class Action : Task
	{
	}

	public abstract class Conditional : Task
	{
	}

	// Runs its children in order until one returns the status it stops on; that status is its own, otherwise
	// it returns the other one once every child has finished. It goes no further when a child stopped the tree.
	public abstract class Composite : Task
	{
		internal readonly List<Task> Children = new List<Task>();
		private readonly TaskStatus _stopOn;
		private int _index;

		protected Composite(TaskStatus stopOn)
		{
			_stopOn = stopOn;
		}

		public override void OnStart()
		{
			_index = 0;
		}

		public override TaskStatus OnUpdate()
		{
			for (; _index < Children.Count; _index++)
			{
				var status = Children[_index].Run();
				if (status == TaskStatus.Running || status == _stopOn || !_running)
				{
					return status;
				}
			}
			return _stopOn == TaskStatus.Failure ? TaskStatus.Success : TaskStatus.Failure;
		}

		internal override void Awake(GameObject owner)
		{
			base.Awake(owner);
			foreach (var child in Children)
			{
				child.Awake(owner);
			}
		}

		internal override void Stop()
		{
			foreach (var child in Children)
			{
				child.Stop();
			}
			base.Stop();
		}
	}

	public class Sequence : Composite
	{
		public Sequence() : base(TaskStatus.Failure)
		{
		}
	}

	public class Selector : Composite
	{
		public Selector() : base(TaskStatus.Success)
		{
		}
	}

	public class Wait : Action
	{
		public float waitTime = 1;
		private float _startTime;

		public override void OnStart()
		{
			_startTime = Time.time;
		}

		public override TaskStatus OnUpdate()
		{
			return Time.time - _startTime >= waitTime ? TaskStatus.Success : TaskStatus.Running;
		}
	}

	public class Idle : Action
	{
		public override TaskStatus OnUpdate()
		{
			return TaskStatus.Running;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class TaskCategoryAttribute : Attribute
	{
		public TaskCategoryAttribute(string category)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class TaskIconAttribute : Attribute
	{
		public TaskIconAttribute(string iconPath)
		{
		}
	}
}
