// Stands in for the Unity engine: Component, Behaviour and MonoBehaviour. A MonoBehaviour added to a live
// GameObject gets Unity's messages (found by reflection on its public and private methods): Awake and OnEnable
// when its object becomes active, Start before its first Update, Update/FixedUpdate/LateUpdate from EngineLoop,
// OnDisable, OnDestroy. One made with `new` is a plain object that nothing calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject
		{
			get { return _gameObject; }
			internal set { _gameObject = value; }
		}

		public Transform transform
		{
			get { return _gameObject?.transform; }
		}

		public T GetComponent<T>()
		{
			return _gameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return _gameObject.GetComponent(type);
		}

		public T GetComponentInChildren<T>()
		{
			return _gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return _gameObject.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return _gameObject.GetComponentsInChildren<T>(includeInactive);
		}


		internal virtual void OnBecameActive()
		{
		}

		internal virtual void OnBecameInactive()
		{
		}

		internal virtual void OnDestroyed()
		{
			_destroyed = true;
		}

		internal void DestroyComponent()
		{
			// Destroying a Transform is silently ignored in this stub; Unity refuses it too, but
			// logs an error.
			if (this is Transform)
			{
				return;
			}
			if (_gameObject._notifiedActive)
			{
				OnBecameInactive();
			}
			OnDestroyed();
			_gameObject._components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
				{
					return;
				}
				_enabled = value;
				if (!ReferenceEquals(_gameObject, null) && _gameObject._notifiedActive)
				{
					if (value)
					{
						OnBecameActive();
					}
					else
					{
						OnBecameInactive();
					}
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return _enabled && !ReferenceEquals(_gameObject, null) && _gameObject._notifiedActive; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken;
		internal bool _started;
		internal bool _enableSent;

		internal override void OnBecameActive()
		{
			if (!_awoken)
			{
				_awoken = true;
				EngineLoop.Send(this, "Awake");
				if (!_gameObject._notifiedActive || _destroyed)
				{
					return;
				}
			}
			if (_enabled && !_enableSent)
			{
				_enableSent = true;
				EngineLoop.Send(this, "OnEnable");
			}
		}

		internal override void OnBecameInactive()
		{
			if (_enableSent)
			{
				_enableSent = false;
				EngineLoop.Send(this, "OnDisable");
			}
			if (!_gameObject._notifiedActive)
			{
				Coroutine.StopAll(this);
			}
		}

		internal override void OnDestroyed()
		{
			Coroutine.StopAll(this);
			if (_awoken && !_destroyed)
			{
				EngineLoop.Send(this, "OnDestroy");
			}
			_destroyed = true;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (ReferenceEquals(_gameObject, null) || !_gameObject._notifiedActive)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutine.Start(this, routine);
		}
	}
}
