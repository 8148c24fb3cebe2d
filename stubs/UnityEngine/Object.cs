// Stands in for the Unity engine: UnityEngine.Object, the base of every engine object. Unity's "fake null"
// (a destroyed Object compares equal to null), Instantiate (a deep copy of a GameObject hierarchy with the
// references inside it remapped to the copies), Destroy at the end of the frame, DontDestroyOnLoad, FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		private static int _nextId;
		private int _id = ++_nextId;
		private string _name = "";
		internal bool _destroyed;

		public string name
		{
			get { return this is Component c && !ReferenceEquals(c.gameObject, null) ? c.gameObject.name : _name; }
			set
			{
				if (this is Component c && !ReferenceEquals(c.gameObject, null))
				{
					c.gameObject.name = value;
				}
				else
				{
					_name = value;
				}
			}
		}

		public int GetInstanceID()
		{
			return _id;
		}

		private static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o._destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn)
			{
				return an && bn;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && IsNull(this);
		}

		public override int GetHashCode()
		{
			return _id;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static Object Instantiate(Object original)
		{
			return Clone(original, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = Clone(original, root =>
			{
				root.transform.position = position;
				root.transform.rotation = rotation;
			});
			return copy;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Clone(original, null);
		}

		private static Object Clone(Object original, Action<GameObject> place)
		{
			if (IsNull(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
			if (ReferenceEquals(sourceRoot, null))
			{
				// Only the object itself is copied, so lists and other reference-typed fields stay
				// shared with the original. Unity clones such an object through serialization,
				// which gives the copy its own serialized lists and nested class instances.
				var plain = (Object)original.MemberwiseClone();
				plain._id = ++_nextId;
				plain._name = original._name + "(Clone)";
				return plain;
			}
			var map = new Dictionary<Object, Object>();
			GameObject copyRoot = CopyHierarchy(sourceRoot, null, map);
			foreach (var pair in map.ToList())
			{
				if (pair.Key is Component source && !(source is Transform))
				{
					CopyFields(source, (Component)pair.Value, map);
				}
			}
			copyRoot.name = sourceRoot.name + "(Clone)";
			place?.Invoke(copyRoot);
			copyRoot.AttachToScene();
			return map[original];
		}

		private static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, false);
			copy._activeSelf = source._activeSelf;
			copy.layer = source.layer;
			copy.tag = source.tag;
			var st = source.transform;
			var ct = copy.transform;
			ct._localPosition = st._localPosition;
			ct._localRotation = st._localRotation;
			ct._localScale = st._localScale;
			if (parent != null)
			{
				ct._parent = parent;
				parent._children.Add(ct);
			}
			map[source] = copy;
			map[st] = ct;
			foreach (var component in source._components)
			{
				if (component is Transform)
				{
					continue;
				}
				var made = GameObject.Construct(component.GetType());
				made.gameObject = copy;
				if (component is Behaviour behaviour)
				{
					((Behaviour)made)._enabled = behaviour._enabled;
				}
				copy._components.Add(made);
				map[component] = made;
			}
			foreach (var child in st._children)
			{
				CopyHierarchy(child.gameObject, ct, map);
			}
			return copy;
		}

		private static readonly Dictionary<Type, FieldInfo[]> _copyFields = new Dictionary<Type, FieldInfo[]>();

		// Every instance field below Component and MonoBehaviour's own bookkeeping is copied, as Unity's
		// serializer copies a component's fields.
		private static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
		{
			var type = source.GetType();
			if (!_copyFields.TryGetValue(type, out var fields))
			{
				var list = new List<FieldInfo>();
				for (var t = type; t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
				{
					// Every declared field is collected, private and [NonSerialized] ones
					// included, so the copy also takes runtime-only state. Unity's Instantiate
					// copies only serialized fields and leaves the others at their initial values.
					list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
				}
				fields = list.ToArray();
				_copyFields[type] = fields;
			}
			foreach (var field in fields)
			{
				field.SetValue(copy, Remap(field.GetValue(source), map));
			}
		}

		private static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
			{
				return map.TryGetValue(o, out var mapped) ? mapped : o;
			}
			if (value is Array array)
			{
				var copy = (Array)array.Clone();
				for (var i = 0; i < copy.Length; i++)
				{
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				}
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list)
				{
					copy.Add(Remap(item, map));
				}
				return copy;
			}
			return value;
		}

		public static void Destroy(Object obj)
		{
			if (!IsNull(obj))
			{
				EngineLoop.QueueDestroy(obj);
			}
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj))
			{
				DestroyNow(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (IsNull(obj))
			{
				return;
			}
			if (obj is GameObject go)
			{
				go.DestroyHierarchy();
			}
			else if (obj is Component component)
			{
				component.DestroyComponent();
			}
			else
			{
				obj._destroyed = true;
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (!IsNull(go))
			{
				go.transform.root.gameObject._dontDestroyOnLoad = true;
			}
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (var go in GameObject.AllLiveObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach (var component in go._components)
				{
					if (type.IsInstanceOfType(component))
					{
						found.Add(component);
					}
				}
			}
			return found.ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		}
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			return (ScriptableObject)GameObject.New(type);
		}
	}
}
