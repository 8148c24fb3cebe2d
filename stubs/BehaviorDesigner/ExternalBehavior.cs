// Stands in for Behavior Designer's ExternalBehavior: a tree asset, loaded through Resources, that a BehaviorTree
// component runs. Object.Instantiate copies it (the copies share the parsed definition; every BehaviorTree builds
// its own task objects from it).
//
// Tree asset format: a plain text file src/Assets/Resources/BehaviorScripts/<Name>.tree (Resources.Load(
// "BehaviorScripts/<Name>") reads it through the reader registered below), one entry a line, two spaces of indent
// a level:
//   # a comment (blank lines are skipped too)
//   $Target                                  a variable of the tree (GetAllVariables / SetVariableValue); only at the top
//   Sequence                                 the root task; several top-level tasks are run as one Sequence
//     ChaseTargetUObj StopOnDistance=3       a task by class name, with public fields set as Field=Value (no spaces)
//     Selector                               composites: Sequence, Selector
//       SomeConditional
// A task class is found by its simple name among the loaded assemblies' Task classes (the game's tasks live in the
// game assembly). A task's public SharedVariable field named like a variable of the tree gets that variable.
// A tree that Resources does not hold is a blank placeholder named after the file: it runs no task.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
	public class ExternalBehavior : ScriptableObject
	{
		internal TaskNode Root;
		internal readonly List<string> Variables = new List<string>();

		internal class TaskNode
		{
			public Type Type;
			public readonly Dictionary<string, string> Fields = new Dictionary<string, string>();
			public readonly List<TaskNode> Children = new List<TaskNode>();
		}

#pragma warning disable CA2255
		[ModuleInitializer]
#pragma warning restore CA2255
		internal static void Register()
		{
			Resources.AddReader("BehaviorScripts", ".tree", Read);
		}

		// text null: the blank placeholder for a tree that is not there.
		public static ExternalBehavior Read(string name, string text)
		{
			var behavior = new ExternalBehavior { name = name };
			if (text == null)
			{
				return behavior;
			}
			var roots = new List<TaskNode>();
			var parents = new Stack<TaskNode>();
			foreach (var line in text.Split('\n'))
			{
				var entry = line.Trim();
				if (entry.Length == 0 || entry.StartsWith("#"))
				{
					continue;
				}
				if (entry.StartsWith("$"))
				{
					behavior.Variables.Add(entry.Substring(1).Trim());
					continue;
				}
				var parts = entry.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				var node = new TaskNode { Type = FindTaskType(parts[0]) };
				foreach (var field in parts.Skip(1))
				{
					var pair = field.Split(new[] { '=' }, 2);
					node.Fields[pair[0]] = pair[1];
				}
				var depth = (line.Length - line.TrimStart().Length) / 2;
				while (parents.Count > depth)
				{
					parents.Pop();
				}
				if (parents.Count == 0)
				{
					roots.Add(node);
				}
				else
				{
					parents.Peek().Children.Add(node);
				}
				parents.Push(node);
			}
			if (roots.Count == 1)
			{
				behavior.Root = roots[0];
			}
			else if (roots.Count > 1)
			{
				behavior.Root = new TaskNode { Type = typeof(Sequence) };
				behavior.Root.Children.AddRange(roots);
			}
			return behavior;
		}

		private static readonly Dictionary<string, Type> _taskTypes = new Dictionary<string, Type>();

		private static Type FindTaskType(string name)
		{
			if (!_taskTypes.TryGetValue(name, out var type))
			{
				type = AppDomain.CurrentDomain.GetAssemblies()
					.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
					.FirstOrDefault(t => t.Name == name && typeof(Task).IsAssignableFrom(t) && !t.IsAbstract)
					?? throw new TypeLoadException("Behavior tree task class not found: " + name);
				_taskTypes[name] = type;
			}
			return type;
		}
	}
}
