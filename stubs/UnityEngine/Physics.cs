// Stand-in for the Unity engine: colliders as world axis-aligned boxes, raycasts, overlap tests and trigger/collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal abstract (Vector3 min, Vector3 max) Box();
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
		/// <summary>
		/// The box ignores rotation and stays aligned with the world axes; Unity turns a
		/// BoxCollider with its transform.
		/// </summary>
		internal override (Vector3 min, Vector3 max) Box()
		{
			Vector3 s = transform.lossyScale, c = transform.position + Vector3.Scale(s, center), h = Vector3.Scale(s, size) / 2;
			return (c - h, c + h);
		}
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f, height = 2;
		/// <summary>
		/// A box of radius and height around the position stands in for Unity's capsule, ignoring
		/// scale.
		/// </summary>
		internal override (Vector3 min, Vector3 max) Box()
		{
			Vector3 c = transform.position, h = new Vector3(radius, height / 2, radius);
			return (c - h, c + h);
		}
		// Moves axis by axis; a step is refused when it would run into a solid collider it was not already touching.
		public void Move(Vector3 motion)
		{
			Collider[] solid = Physics.Live().Where(o => !o.isTrigger && !Physics.Related(this, o)).ToArray();
			for (int axis = 0; axis < 3; axis++)
			{
				Vector3 step = new Vector3(axis == 0 ? motion.x : 0, axis == 1 ? motion.y : 0, axis == 2 ? motion.z : 0);
				var before = Box();
				var after = (before.min + step, before.max + step);
				if (!solid.Any(o => { var b = o.Box(); return Physics.Overlap(after, b) && !Physics.Overlap(before, b); }))
					transform.position += step;
			}
		}
	}

	/// <summary>
	/// An empty marker: nothing falls or moves by physics here; it only groups a hierarchy's
	/// colliders for messages.
	/// </summary>
	public class Rigidbody : Component { }

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point, normal;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() { touching.Clear(); }
		internal static List<Collider> Live()
		{
			return EngineHost.objects.Where(o => o.live).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();
		}
		internal static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b)
		{
			return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;
		}
		static bool Below(Transform t, Transform ancestor) { for (; t != null; t = t.parent_) if (t == ancestor) return true; return false; }
		internal static bool Related(Collider a, Collider b) { return Below(a.transform, b.transform) || Below(b.transform, a.transform); }
		static Rigidbody Body(Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.parent_) { Rigidbody r = t.gameObject.GetComponent<Rigidbody>(); if (r != null) return r; }
			return null;
		}

		// Once per frame: trigger and collision messages for the pairs of colliders that overlap.
		internal static void Events()
		{
			// No OnTriggerExit, OnCollisionStay or OnCollisionExit is ever sent here, which Unity
			// sends while contact goes on or when it ends.
			List<Collider> cs = Live();
			var boxes = cs.Select(c => c.Box()).ToArray();
			Rigidbody[] bodies = cs.Select(Body).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++)
				{
					Collider a = cs[i], b = cs[j];
					if (!Overlap(boxes[i], boxes[j]) || Related(a, b) || (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j]))) continue;
					now.Add((a, b));
					bool first = !touching.Contains((a, b));
					if (a.isTrigger || b.isTrigger)
					{
						string m = first ? "OnTriggerEnter" : "OnTriggerStay";
						Tell(a, m, b);
						Tell(b, m, a);
					}
					else if (first)
					{
						Tell(a, "OnCollisionEnter", new Collision { collider = b });
						Tell(b, "OnCollisionEnter", new Collision { collider = a });
					}
				}
			touching = now;
		}

		static void Tell(Collider c, string message, object arg)
		{
			c.gameObject.SendMessage(message, arg, true);
			Rigidbody r = Body(c);
			if (r != null && r.gameObject != c.gameObject) r.gameObject.SendMessage(message, arg, true);
		}

		// The nearest collider the ray enters within distance, among those whose layer is in the mask (default: all but Ignore Raycast).
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask = ~(1 << 2))
		{
			hitInfo = default(RaycastHit);
			float best = distance;
			foreach (Collider c in Live())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				var b = c.Box();
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				int axis = -1;
				bool miss = false;
				for (int k = 0; k < 3 && !miss; k++)
				{
					float o = Get(ray.origin, k), d = Get(ray.direction, k), lo = Get(b.min, k), hi = Get(b.max, k);
					if (Math.Abs(d) < 1e-9f) { miss = o < lo || o > hi; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					if (Math.Min(t1, t2) > near) { near = Math.Min(t1, t2); axis = k; }
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (miss || axis < 0 || near > far || near < 0 || near > best) continue;
				best = near;
				float[] n = new float[3];
				n[axis] = Get(ray.direction, axis) > 0 ? -1 : 1;
				hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * near, normal = new Vector3(n[0], n[1], n[2]) };
			}
			return hitInfo.collider != null;
		}
		static float Get(Vector3 v, int k) { return k == 0 ? v.x : k == 1 ? v.y : v.z; }

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Live().Where(c =>
			{
				var b = c.Box();
				Vector3 p = new Vector3(Math.Clamp(position.x, b.min.x, b.max.x), Math.Clamp(position.y, b.min.y, b.max.y), Math.Clamp(position.z, b.min.z, b.max.z));
				return Vector3.Distance(p, position) <= radius;
			}).ToArray();
		}
	}
}
