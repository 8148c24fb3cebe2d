// Stands in for the Unity engine: GameObject, a named node of the scene graph holding a Transform and components.
// A GameObject made with `new` is live in the scene; one loaded by Resources is a template that the frame loop
// never calls (its components' Awake does not run) until Object.Instantiate makes a live copy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Keeps every live object in one static list, which the frame loop and Find read through
	/// copies. Attaching to the scene marks the whole subtree live. Each change of activity or
	/// destruction is settled by comparing the computed active state with _notifiedActive, so
	/// components hear of a change only once. Destruction detaches the object from its parent and
	/// tells active components they became inactive, then destroyed. It then recurses into the
	/// children and drops each object from the live list.
	/// </summary>
	public sealed class GameObject : Object
	{
		private static readonly List<GameObject> _live = new List<GameObject>();

		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool _dontDestroyOnLoad;
		internal bool _isLive;
		internal bool _notifiedActive;
		private readonly Transform _transform;

		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool live)
		{
			this.name = name;
			_transform = new Transform();
			_transform.gameObject = this;
			_components.Add(_transform);
			if (live)
			{
				AttachToScene();
			}
		}

		public Transform transform
		{
			get { return _transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return _activeSelf; }
		}

		public bool activeInHierarchy
		{
			get { return _activeSelf && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy); }
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			_activeSelf = value;
			RefreshActive();
		}

		internal static List<GameObject> AllLiveObjects()
		{
			return _live.ToList();
		}

		internal void AttachToScene()
		{
			MarkLive(this);
			RefreshActive();
		}

		private static void MarkLive(GameObject go)
		{
			if (!go._isLive)
			{
				go._isLive = true;
				_live.Add(go);
			}
			foreach (var child in go._transform._children)
			{
				MarkLive(child.gameObject);
			}
		}

		// Tells the components of this subtree about a change of their active state in the scene:
		// Awake and OnEnable when a live object becomes active, OnDisable when it stops being active.
		internal void RefreshActive()
		{
			bool now = _isLive && !_destroyed && activeInHierarchy;
			if (now != _notifiedActive)
			{
				_notifiedActive = now;
				foreach (var component in _components.ToArray())
				{
					if (now)
					{
						component.OnBecameActive();
					}
					else
					{
						component.OnBecameInactive();
					}
				}
			}
			foreach (var child in _transform._children.ToArray())
			{
				child.gameObject.RefreshActive();
			}
		}

		internal void DestroyHierarchy()
		{
			var parent = _transform._parent;
			if (parent != null)
			{
				parent._children.Remove(_transform);
				_transform._parent = null;
			}
			DestroyTree();
		}

		private void DestroyTree()
		{
			if (_destroyed)
			{
				return;
			}
			if (_notifiedActive)
			{
				_notifiedActive = false;
				foreach (var component in _components.ToArray())
				{
					component.OnBecameInactive();
				}
			}
			foreach (var component in _components.ToArray())
			{
				component.OnDestroyed();
			}
			foreach (var child in _transform._children.ToArray())
			{
				child.gameObject.DestroyTree();
			}
			_destroyed = true;
			_live.Remove(this);
		}

		internal static void ClearAll()
		{
			foreach (var go in _live.ToList())
			{
				if (go._transform._parent == null)
				{
					DestroyNow(go);
				}
			}
			_live.Clear();
		}

		internal static Component Construct(Type type)
		{
			return (Component)New(type);
		}

		internal static Object New(Type type)
		{
			return (Object)Activator.CreateInstance(type, true);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(required.m_Type0) == null)
				{
					AddComponent(required.m_Type0);
				}
			}
			var component = Construct(componentType);
			component.gameObject = this;
			_components.Add(component);
			if (_notifiedActive)
			{
				component.OnBecameActive();
			}
			return component;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return _components.FirstOrDefault(type.IsInstanceOfType);
		}

		public T[] GetComponents<T>()
		{
			return _components.OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy)
			{
				return;
			}
			found.AddRange(go._components.OfType<T>());
			foreach (var child in go._transform._children)
			{
				Collect(child.gameObject, includeInactive, found);
			}
		}

		public T GetComponentInParent<T>()
		{
			for (var t = _transform; t != null; t = t._parent)
			{
				if (t.gameObject.activeInHierarchy)
				{
					var found = t.gameObject._components.OfType<T>().FirstOrDefault();
					if (found != null)
					{
						return found;
					}
				}
			}
			return default(T);
		}

		// A name finds the first active object of that name; a path "A/B/C" starts at an active object named A
		// (a leading "/" means a root object) and walks down its children.
		public static GameObject Find(string name)
		{
			bool rootOnly = name.StartsWith("/");
			var parts = name.Trim('/').Split('/');
			foreach (var go in _live.ToList())
			{
				if (go._destroyed || go.name != parts[0] || (rootOnly && go._transform._parent != null) || !go.activeInHierarchy)
				{
					continue;
				}
				var t = go._transform;
				for (var i = 1; i < parts.Length && t != null; i++)
				{
					t = t._children.FirstOrDefault(c => c.gameObject.name == parts[i]);
				}
				if (t != null && t.gameObject.activeInHierarchy)
				{
					return t.gameObject;
				}
			}
			return null;
		}
	}
}
