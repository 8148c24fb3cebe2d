// Stands in for the Unity engine's player loop (host and test API, not a Unity type). One frame: Input takes the
// keys and touches the host set, Time advances 1/60 s (scaled by Time.timeScale), pending Start calls run,
// FixedUpdate runs once per accumulated 0.02 s, then Update, coroutines, LateUpdate,
// the Destroy calls of the frame and a level load requested with Application.LoadLevel. Exceptions thrown by
// game code are logged, kept in Exceptions, and the frame goes on, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public const float FrameTime = 1f / 60f;

		public static readonly List<Exception> Exceptions = new List<Exception>();

		private static float _fixedAccumulator;
		private static readonly List<Object> _toDestroy = new List<Object>();
		private static string _pendingLevel;
		private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

		public static void RunFrames(int n)
		{
			for (var i = 0; i < n; i++)
			{
				RunFrame();
			}
		}

		private static void RunFrame()
		{
			Input.BeginFrame();
			Time.BeginFrame(FrameTime);
			RunStarts();
			_fixedAccumulator += Time.deltaTime;
			while (_fixedAccumulator >= Time.fixedDeltaTime)
			{
				_fixedAccumulator -= Time.fixedDeltaTime;
				Time.BeginFixedStep();
				Broadcast("FixedUpdate");
				Time.EndFixedStep();
			}
			Broadcast("Update");
			Coroutine.Resume();
			Broadcast("LateUpdate");
			foreach (var obj in _toDestroy.ToList())
			{
				Object.DestroyNow(obj);
			}
			_toDestroy.Clear();
			if (_pendingLevel != null)
			{
				LoadPendingLevel();
			}
			Input.EndFrame();
		}

		private static void LoadPendingLevel()
		{
			var level = _pendingLevel;
			_pendingLevel = null;
			foreach (var go in GameObject.AllLiveObjects())
			{
				if (go.transform._parent == null && !go._dontDestroyOnLoad)
				{
					Object.DestroyNow(go);
				}
			}
			Application.loadedLevelName = level;
			Application.SceneLoader?.Invoke(level);
		}

		internal static void QueueLevel(string name)
		{
			_pendingLevel = name;
		}

		internal static void QueueDestroy(Object obj)
		{
			_toDestroy.Add(obj);
		}

		private static List<MonoBehaviour> Behaviours()
		{
			return GameObject.AllLiveObjects().SelectMany(go => go._components.OfType<MonoBehaviour>()).ToList();
		}

		private static void RunStarts()
		{
			List<MonoBehaviour> pending;
			while ((pending = Behaviours().Where(b => !b._started && b.isActiveAndEnabled).ToList()).Count > 0)
			{
				foreach (var b in pending)
				{
					if (!b._started && b.isActiveAndEnabled && !b._destroyed)
					{
						b._started = true;
						Send(b, "Start");
					}
				}
			}
		}

		private static void Broadcast(string message, params object[] args)
		{
			foreach (var b in Behaviours())
			{
				if (b._started && b.isActiveAndEnabled && !b._destroyed)
				{
					Send(b, message, args);
				}
			}
		}

		// The host's window gained or lost focus.
		public static void SetFocus(bool focus)
		{
			Broadcast("OnApplicationFocus", focus);
		}

		// The host closes the program: OnApplicationQuit, then PlayerPrefs are written, as Unity does on exit.
		public static void Shutdown()
		{
			Broadcast("OnApplicationQuit");
			PlayerPrefs.Save();
		}

		// Destroys every object and clears the engine's static state (for tests).
		public static void Reset()
		{
			GameObject.ClearAll();
			Coroutine.Clear();
			_toDestroy.Clear();
			_pendingLevel = null;
			_fixedAccumulator = 0;
			Exceptions.Clear();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reset();
			Resources.Reset();
			Application.Reset();
			Screen.Reset();
			Physics.Reset();
		}

		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			if (!_methods.TryGetValue((type, name), out var method))
			{
				for (var t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
				}
				_methods[(type, name)] = method;
			}
			return method;
		}

		internal static void Send(MonoBehaviour target, string message, params object[] args)
		{
			var method = FindMethod(target.GetType(), message, args.Length);
			if (method == null)
			{
				return;
			}
			try
			{
				method.Invoke(target, args.Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
		}

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}
	}
}
