// Stand-in for the Unity engine (UnityEngine): 2D physics data without simulation. Colliders take
// their bounds from their radius, size or sprite, so OverlapPoint and RaycastAll answer from real
// geometry. Written for this project.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum CollisionDetectionMode2D { Discrete, Continuous }
	public enum RigidbodyInterpolation2D { None, Interpolate, Extrapolate }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float gravityScale { get; set; } = 1f;
		public CollisionDetectionMode2D collisionDetectionMode { get; set; }
		public RigidbodyInterpolation2D interpolation { get; set; }
		/// <summary>
		/// Adds torque times the fixed step straight to angularVelocity; Unity also scales the
		/// change by the body's rotational inertia.
		/// </summary>
		public void AddTorque(float torque) { angularVelocity += torque * Time.fixedDeltaTime; }
	}

	public struct JointMotor2D
	{
		public float motorSpeed { get; set; }
	}

	public class WheelJoint2D : Behaviour
	{
		public JointMotor2D motor { get; set; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		protected virtual Vector2 LocalSize => Vector2.one;
		protected virtual Vector2 LocalCenter => offset;
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector2 size = LocalSize;
				return new Bounds(transform.TransformPoint(LocalCenter), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
			}
		}
		public virtual bool OverlapPoint(Vector2 point)
		{
			Bounds b = bounds;
			return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		protected override Vector2 LocalSize => size;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		protected override Vector2 LocalSize => new Vector2(radius * 2, radius * 2);
		public override bool OverlapPoint(Vector2 point)
		{
			Bounds b = bounds;
			float r = Math.Max(b.extents.x, b.extents.y);
			return Vector2.Distance(point, b.center) <= r;
		}
	}

	/// <summary>Its outline is the sprite's rectangle on the same object (one unit without one).</summary>
	public class PolygonCollider2D : Collider2D
	{
		Sprite Sprite => GetComponent<SpriteRenderer>()?.sprite;
		protected override Vector2 LocalSize => Sprite != null ? (Vector2)Sprite.bounds.size : Vector2.one;
		protected override Vector2 LocalCenter => (Sprite != null ? (Vector2)Sprite.bounds.center : Vector2.zero) + offset;
	}

	public struct ContactPoint2D
	{
		public Vector2 point { get; set; }
	}

	public class Collision2D
	{
		public GameObject gameObject { get; set; }
		public Transform transform => gameObject?.transform;
		public ContactPoint2D[] contacts { get; set; } = new ContactPoint2D[0];
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public float distance { get; set; }
	}

	public static class Physics2D
	{
		static IEnumerable<Collider2D> Colliders() => Engine.FindComponents(typeof(Collider2D), false).Cast<Collider2D>().Where(c => c.enabled);

		/// <summary>Every enabled collider whose bounds the segment crosses, nearest first; a collider
		/// that holds the origin is hit at distance 0.</summary>
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity)
		{
			Vector2 d = direction.normalized;
			var hits = new List<RaycastHit2D>();
			foreach (var c in Colliders())
			{
				Bounds b = c.bounds;
				float tMin = 0, tMax = distance;
				// Each collider is tested by its axis-aligned bounds, so a circle or a rotated box
				// is hit by its bounding rectangle; Unity tests the collider's real shape.
				if (!Slab(origin.x, d.x, b.min.x, b.max.x, ref tMin, ref tMax) || !Slab(origin.y, d.y, b.min.y, b.max.y, ref tMin, ref tMax)) continue;
				hits.Add(new RaycastHit2D { collider = c, distance = tMin });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
		{
			if (Math.Abs(d) < 1e-8f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
			tMin = Math.Max(tMin, t1);
			tMax = Math.Min(tMax, t2);
			return tMin <= tMax;
		}
	}
}
