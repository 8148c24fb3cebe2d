// Stands in for the Unity engine: colliders and the Physics queries over them. Bodies are not simulated:
// CharacterController.Move moves its transform by the motion. OverlapSphere finds the enabled colliders of the
// active objects in the scene whose layer is in the mask and whose shape (box or the controller's
// upright capsule, in world space) touches the sphere; Linecast finds the nearest such collider that the segment
// enters from outside (by its world bounds).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;

		public abstract Bounds bounds { get; }

		internal abstract bool Touches(Vector3 point, float radius);

		// The fraction of the segment from a to b at which it enters the collider, or -1 when it misses or starts
		// inside (a cast does not detect a collider that contains its origin, as in Unity).
		internal virtual float Enter(Vector3 a, Vector3 b)
		{
			var box = bounds;
			if (box.ClosestPoint(a) == a)
			{
				return -1f;
			}
			float near = 0f, far = 1f;
			for (var axis = 0; axis < 3; axis++)
			{
				float start = Axis(a, axis), delta = Axis(b, axis) - start, min = Axis(box.min, axis), max = Axis(box.max, axis);
				if (Math.Abs(delta) < 1e-9f)
				{
					if (start < min || start > max)
					{
						return -1f;
					}
					continue;
				}
				float t1 = (min - start) / delta, t2 = (max - start) / delta;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far)
				{
					return -1f;
				}
			}
			return near;
		}

		private static float Axis(Vector3 v, int axis)
		{
			return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				var bounds = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (var i = 0; i < 8; i++)
				{
					var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
					bounds.Encapsulate(transform.TransformPoint(center + Vector3.Scale(corner, size)));
				}
				return bounds;
			}
		}

		internal override bool Touches(Vector3 point, float radius)
		{
			var b = bounds;
			return (b.ClosestPoint(point) - point).sqrMagnitude <= radius * radius;
		}
	}

	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;

		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			return CollisionFlags.None;
		}

		private void Segment(out Vector3 a, out Vector3 b, out float worldRadius)
		{
			var s = transform.lossyScale;
			worldRadius = radius * Mathf.Max(Math.Abs(s.x), Math.Abs(s.z));
			var half = Mathf.Max(0f, height * Math.Abs(s.y) / 2f - worldRadius);
			var c = transform.TransformPoint(center);
			a = c - Vector3.up * half;
			b = c + Vector3.up * half;
		}

		public override Bounds bounds
		{
			get
			{
				Segment(out var a, out var b, out var r);
				var bounds = new Bounds(a, Vector3.one * (2f * r));
				bounds.Encapsulate(new Bounds(b, Vector3.one * (2f * r)));
				return bounds;
			}
		}

		internal override bool Touches(Vector3 point, float radius)
		{
			Segment(out var a, out var b, out var r);
			var ab = b - a;
			var t = ab.sqrMagnitude == 0f ? 0f : Mathf.Clamp01(Vector3.Dot(point - a, ab) / ab.sqrMagnitude);
			return Vector3.Distance(a + ab * t, point) <= radius + r;
		}
	}

	[Flags]
	public enum CollisionFlags
	{
		None = 0
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }

		public Transform transform
		{
			get { return collider?.transform; }
		}
	}

	public class Collision
	{
	}

	public static class Physics
	{
		private static readonly HashSet<(int, int)> _ignored = new HashSet<(int, int)>();

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return Colliders(layerMask).Where(c => c.Touches(position, radius)).ToArray();
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			hitInfo = new RaycastHit();
			var best = float.MaxValue;
			foreach (var collider in Colliders(layerMask))
			{
				var t = collider.Enter(start, end);
				if (t >= 0f && t < best)
				{
					best = t;
					var point = Vector3.Lerp(start, end, t);
					hitInfo = new RaycastHit { collider = collider, point = point, distance = Vector3.Distance(start, point) };
				}
			}
			return hitInfo.collider != null;
		}

		private static IEnumerable<Collider> Colliders(int layerMask)
		{
			return GameObject.AllLiveObjects()
				.Where(go => go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
				.SelectMany(go => go._components.OfType<Collider>())
				.Where(c => c.enabled);
		}

		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			IgnoreLayerCollision(layer1, layer2, true);
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			var pair = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
			if (ignore)
			{
				_ignored.Add(pair);
			}
			else
			{
				_ignored.Remove(pair);
			}
		}

		internal static void Reset()
		{
			_ignored.Clear();
		}
	}
}
