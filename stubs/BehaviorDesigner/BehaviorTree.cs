// Stands in for Behavior Designer's BehaviorTree component and SharedVariable. Assigning ExternalBehavior stops
// the running tree, builds the new one (its tasks and variables) and starts it when StartWhenEnabled is set and
// the component is active; the assigned asset stays in place when the tree stops. The tree ticks in Update with
// the engine's frame loop and runs again from the root once the root finishes, until DisableBehavior.
// DisableBehavior() stops (running tasks get OnEnd, the next EnableBehavior starts from the root);
// DisableBehavior(true) pauses and EnableBehavior then resumes where it was.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
	public class SharedVariable
	{
		public string Name { get; set; }
		public object Value { get; set; }
	}

	public class BehaviorTree : MonoBehaviour
	{
		public bool StartWhenEnabled = true;
		public bool ResetValuesOnRestart;

		private ExternalBehavior _externalBehavior;
		private Task _root;
		private List<SharedVariable> _variables = new List<SharedVariable>();
		private bool _running;
		private bool _paused;
		private bool _fromRoot;
		private bool _hasRun;

		public ExternalBehavior ExternalBehavior
		{
			get { return _externalBehavior; }
			set
			{
				DisableBehavior();
				_externalBehavior = value;
				_variables = value == null ? new List<SharedVariable>() : value.Variables.Select(n => new SharedVariable { Name = n }).ToList();
				_root = value == null || value.Root == null ? null : Build(value.Root);
				_hasRun = false;
				if (StartWhenEnabled && isActiveAndEnabled)
				{
					EnableBehavior();
				}
			}
		}

		public void Start()
		{
			if (StartWhenEnabled)
			{
				EnableBehavior();
			}
		}

		public void EnableBehavior()
		{
			if (!_running)
			{
				_running = true;
				_fromRoot = true;
			}
			_paused = false;
		}

		public void DisableBehavior(bool pause = false)
		{
			if (!_running)
			{
				return;
			}
			if (pause)
			{
				_paused = true;
				return;
			}
			_running = false;
			_paused = false;
			if (_root != null)
			{
				_root.Stop();
			}
		}

		public List<SharedVariable> GetAllVariables()
		{
			return _variables;
		}

		public void SetVariableValue(string name, object value)
		{
			var variable = _variables.FirstOrDefault(v => v.Name == name);
			if (variable != null)
			{
				variable.Value = value;
			}
		}

		private void Update()
		{
			if (!_running || _paused || _root == null)
			{
				return;
			}
			var root = _root;
			if (_fromRoot)
			{
				_fromRoot = false;
				if (!_hasRun)
				{
					_hasRun = true;
					root.Awake(gameObject);
				}
				else if (ResetValuesOnRestart)
				{
					_variables.ForEach(v => v.Value = null);
				}
			}
			var status = root.Run();
			if (status != TaskStatus.Running && root == _root)
			{
				_fromRoot = true;
			}
		}

		private Task Build(ExternalBehavior.TaskNode node)
		{
			var task = (Task)Activator.CreateInstance(node.Type);
			foreach (var pair in node.Fields)
			{
				var field = node.Type.GetField(pair.Key);
				field.SetValue(task, field.FieldType.IsEnum
					? Enum.Parse(field.FieldType, pair.Value)
					: Convert.ChangeType(pair.Value, field.FieldType, CultureInfo.InvariantCulture));
			}
			foreach (var field in node.Type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.FieldType == typeof(SharedVariable)))
			{
				var variable = _variables.FirstOrDefault(v => v.Name == field.Name);
				if (variable != null)
				{
					field.SetValue(task, variable);
				}
			}
			if (task is Composite composite)
			{
				composite.Children.AddRange(node.Children.Select(Build));
			}
			return task;
		}
	}
}
