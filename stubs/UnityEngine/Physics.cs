// Stand-in for the game engine's physics: box colliders as world-aligned boxes, rigidbodies that move by their
// velocity, OnTriggerEnter when two colliders begin to overlap, and raycasts.
// It is not the engine: a plain replacement with only the members the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public bool isTrigger;
		public bool enabled = true;

		// World-aligned bounds of the box's eight corners.
		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for (int i = 0; i < 8; i++)
			{
				var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
				var p = transform.TransformPoint(center + Vector3.Scale(corner, size));
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
		}

		internal bool Active { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
	}

	public class CharacterController : Collider
	{
		/// <summary>
		/// Moves by the whole motion with no collision and returns nothing, unlike Unity, where
		/// Move stops at colliders and returns collision flags.
		/// </summary>
		public void Move(Vector3 motion) { transform.position += motion; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
	}

	/// <summary>
	/// Empty, unlike Unity's Collision with its contacts and other collider.
	/// </summary>
	public class Collision { }

	public static class Physics
	{
		internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static Collider[] Colliders()
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToArray();
		}

		internal static void Step(float dt)
		{
			foreach (var body in Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToArray())
			{
				// No gravity, mass or drag: bodies move only by their velocity, unlike Unity,
				// where rigidbodies fall under gravity by default.
				body.transform.position += body.velocity * dt;
				float turn = body.angularVelocity.magnitude * dt * 180 / Mathf.PI;
				if (turn > 0) body.transform.rotation = Quaternion.AngleAxis(turn, body.angularVelocity) * body.transform.rotation;
			}
			var colliders = Colliders();
			var min = new Vector3[colliders.Length];
			var max = new Vector3[colliders.Length];
			for (int i = 0; i < colliders.Length; i++) colliders[i].Bounds(out min[i], out max[i]);
			var now = new List<(Collider, Collider)>();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++)
					if (min[i].x <= max[j].x && max[i].x >= min[j].x && min[i].y <= max[j].y && max[i].y >= min[j].y
						&& min[i].z <= max[j].z && max[i].z >= min[j].z && !Related(colliders[i].transform, colliders[j].transform))
						now.Add((colliders[i], colliders[j]));
			var began = now.Where(p => !touching.Contains(p)).ToList();
			touching.Clear();
			touching.UnionWith(now);
			foreach (var (a, b) in began)
			{
				// Overlap alone sends OnTriggerEnter, whatever isTrigger says and with no
				// rigidbody needed, unlike Unity, which needs a trigger and a rigidbody in the
				// pair.
				if (a.Active && b.Active) a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
				if (a.Active && b.Active) b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
			}
		}

		// Colliders on one object, or on an object and its own descendants, do not touch each other.
		static bool Related(Transform a, Transform b)
		{
			for (var t = a; t != null; t = t.parent) if (t == b) return true;
			for (var t = b; t != null; t = t.parent) if (t == a) return true;
			return false;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return Raycast(origin, direction, out _, maxDistance); }

		// The nearest collider along the ray; colliders that hold the origin are passed over.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = maxDistance;
			bool found = false;
			foreach (var c in Colliders())
			{
				c.Bounds(out var min, out var max);
				float near = 0, far = float.PositiveInfinity;
				bool inside = true, miss = false;
				for (int axis = 0; axis < 3 && !miss; axis++)
				{
					float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
					float v = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
					float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
					float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
					if (o < lo || o > hi) inside = false;
					if (Math.Abs(v) < 1e-9f) { miss = o < lo || o > hi; continue; }
					float t1 = (lo - o) / v, t2 = (hi - o) / v;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
					miss = near > far;
				}
				if (miss || inside || near > best) continue;
				best = near;
				found = true;
				hitInfo = new RaycastHit { collider = c, point = origin + d * near, distance = near };
			}
			return found;
		}
	}
}
