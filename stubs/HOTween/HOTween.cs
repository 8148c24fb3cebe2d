// Stands in for HOTween (Holoville.HOTween): HOTween.To tweens named fields or properties of a target (float,
// Vector3, Color, Rect values: position, localPosition, localScale, color, ClipRect, volume ...) to an absolute
// or relative end value over `duration` seconds of Time.deltaTime, after an optional delay, with the game's
// eases, calling OnUpdate each step and OnComplete at the end. The start value is read when the delay is over.
// The tweens are advanced each frame by the Update of a "HOTween" GameObject made on first use and kept across
// level loads; a tween whose target is a destroyed Unity Object ends without callbacks. Kill stops tweens.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	/// <summary>
	/// Only six eases exist in this stub; the real HOTween EaseType has many more, such as the
	/// Quad, Circ, Elastic and Bounce in/out families.
	/// </summary>
	public enum EaseType
	{
		Linear,
		EaseInCubic,
		EaseInExpo,
		EaseInOutSine,
		EaseOutBack,
		EaseInOutBounce
	}

	public static class HOTween
	{
		internal static readonly List<Tweener> Tweens = new List<Tweener>();
		private static HOTweenRunner _runner;

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			if (_runner == null)
			{
				var go = new GameObject("HOTween");
				UnityEngine.Object.DontDestroyOnLoad(go);
				_runner = go.AddComponent<HOTweenRunner>();
			}
			var tweener = new Tweener(target, duration, parms);
			Tweens.Add(tweener);
			return tweener;
		}

		public static void Kill()
		{
			foreach (var tweener in Tweens)
			{
				tweener.Killed = true;
			}
			Tweens.Clear();
		}

		public static void Kill(object target)
		{
			foreach (var tweener in Tweens.FindAll(t => t.Target == target))
			{
				tweener.Killed = true;
				Tweens.Remove(tweener);
			}
		}
	}

	internal class HOTweenRunner : MonoBehaviour
	{
		private void Update()
		{
			foreach (var tweener in HOTween.Tweens.ToArray())
			{
				if (!tweener.Killed && !tweener.Step(Time.deltaTime))
				{
					tweener.Killed = true;
					HOTween.Tweens.Remove(tweener);
				}
			}
		}
	}

	public class TweenParms
	{
		internal readonly List<(string name, object value, bool relative)> Props = new List<(string, object, bool)>();
		internal EaseType EaseType;
		internal float DelaySeconds;
		internal TweenDelegate.TweenCallback OnUpdateCallback;
		internal TweenDelegate.TweenCallback OnCompleteCallback;

		public TweenParms Prop(string propName, object endValue)
		{
			return Prop(propName, endValue, false);
		}

		public TweenParms Prop(string propName, object endValue, bool isRelative)
		{
			Props.Add((propName, endValue, isRelative));
			return this;
		}

		public TweenParms Ease(EaseType easeType)
		{
			EaseType = easeType;
			return this;
		}

		public TweenParms Delay(float delay)
		{
			DelaySeconds = delay;
			return this;
		}

		public TweenParms OnUpdate(TweenDelegate.TweenCallback function)
		{
			OnUpdateCallback = function;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback function)
		{
			OnCompleteCallback = function;
			return this;
		}
	}

	public class Tweener
	{
		internal readonly object Target;
		internal bool Killed;
		private readonly float _duration;
		private readonly TweenParms _parms;
		private float _elapsed;
		private MemberInfo[] _members;
		private float[][] _from;
		private float[][] _to;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			Target = target;
			_duration = duration;
			_parms = parms;
			_elapsed = -parms.DelaySeconds;
		}

		// Returns false when the tween is over.
		internal bool Step(float deltaTime)
		{
			if (Target is UnityEngine.Object unityObject && unityObject == null)
			{
				return false;
			}
			_elapsed += deltaTime;
			if (_elapsed < 0)
			{
				return true;
			}
			if (_members == null)
			{
				Begin();
			}
			var t = _duration <= 0 ? 1f : Math.Min(_elapsed / _duration, 1f);
			var eased = Ease(_parms.EaseType, t);
			for (var i = 0; i < _members.Length; i++)
			{
				var value = new float[_from[i].Length];
				for (var c = 0; c < value.Length; c++)
				{
					value[c] = _from[i][c] + (_to[i][c] - _from[i][c]) * eased;
				}
				Set(_members[i], FromComponents(MemberType(_members[i]), value));
			}
			_parms.OnUpdateCallback?.Invoke();
			if (t < 1f)
			{
				return true;
			}
			_parms.OnCompleteCallback?.Invoke();
			return false;
		}

		private void Begin()
		{
			var props = _parms.Props;
			_members = new MemberInfo[props.Count];
			_from = new float[props.Count][];
			_to = new float[props.Count][];
			for (var i = 0; i < props.Count; i++)
			{
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
				_members[i] = (MemberInfo)Target.GetType().GetProperty(props[i].name, flags) ?? Target.GetType().GetField(props[i].name, flags);
				_from[i] = Components(Get(_members[i]));
				_to[i] = Components(props[i].value);
				if (props[i].relative)
				{
					for (var c = 0; c < _to[i].Length; c++)
					{
						_to[i][c] += _from[i][c];
					}
				}
			}
		}

		private object Get(MemberInfo member)
		{
			return member is PropertyInfo p ? p.GetValue(Target) : ((FieldInfo)member).GetValue(Target);
		}

		private void Set(MemberInfo member, object value)
		{
			if (member is PropertyInfo p)
			{
				p.SetValue(Target, value);
			}
			else
			{
				((FieldInfo)member).SetValue(Target, value);
			}
		}

		private static Type MemberType(MemberInfo member)
		{
			return member is PropertyInfo p ? p.PropertyType : ((FieldInfo)member).FieldType;
		}

		/// <summary>
		/// Only Vector3, Color, Rect and plain numbers are handled here. A Vector2 or Quaternion
		/// end value throws in Convert.ToSingle, and an int member gets a float written back, which
		/// reflection rejects. HOTween has plugins for these types.
		/// </summary>
		private static float[] Components(object value)
		{
			switch (value)
			{
				case Vector3 v: return new[] { v.x, v.y, v.z };
				case Color c: return new[] { c.r, c.g, c.b, c.a };
				case Rect r: return new[] { r.x, r.y, r.width, r.height };
				default: return new[] { Convert.ToSingle(value) };
			}
		}

		private static object FromComponents(Type type, float[] c)
		{
			if (type == typeof(Vector3))
			{
				return new Vector3(c[0], c[1], c[2]);
			}
			if (type == typeof(Color))
			{
				return new Color(c[0], c[1], c[2], c[3]);
			}
			if (type == typeof(Rect))
			{
				return new Rect(c[0], c[1], c[2], c[3]);
			}
			return c[0];
		}

		private static float Ease(EaseType ease, float t)
		{
			switch (ease)
			{
				case EaseType.EaseInCubic:
					return t * t * t;
				case EaseType.EaseInExpo:
					return t == 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
				case EaseType.EaseInOutSine:
					return -0.5f * ((float)Math.Cos(Math.PI * t) - 1);
				case EaseType.EaseOutBack:
					const float s = 1.70158f;
					var u = t - 1;
					return u * u * ((s + 1) * u + s) + 1;
				case EaseType.EaseInOutBounce:
					return t < 0.5f ? (1 - BounceOut(1 - 2 * t)) / 2 : (1 + BounceOut(2 * t - 1)) / 2;
				default:
					return t;
			}
		}

		private static float BounceOut(float t)
		{
			if (t < 1 / 2.75f)
			{
				return 7.5625f * t * t;
			}
			if (t < 2 / 2.75f)
			{
				t -= 1.5f / 2.75f;
				return 7.5625f * t * t + 0.75f;
			}
			if (t < 2.5f / 2.75f)
			{
				t -= 2.25f / 2.75f;
				return 7.5625f * t * t + 0.9375f;
			}
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}
}
