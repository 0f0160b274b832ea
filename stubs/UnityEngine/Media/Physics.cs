// Stand-in for UnityEngine's physics: box colliders as world-axis boxes, rigidbodies that drift with their velocity, trigger messages and raycasts.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// The box keeps to the world axes and ignores rotation, while Unity's box turns with the
		/// object.
		/// </summary>
		internal void box(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.position + Vector3.Scale(center, s);
			Vector3 half = Vector3.Scale(size, s) / 2f;
			half = new Vector3(Mathf.Abs(half.x), Mathf.Abs(half.y), Mathf.Abs(half.z));
			min = c - half;
			max = c + half;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 offset;
		public Vector2 size = Vector2.one;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public bool isKinematic;

		/// <summary>
		/// Velocity changes at once, not at the next physics step as in Unity.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += change(force, mode);
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => angularVelocity += change(torque, mode);

		Vector3 change(Vector3 f, ForceMode mode)
		{
			if (isKinematic) return Vector3.zero;
			switch (mode)
			{
				case ForceMode.Force: return f / mass * Time.fixedDeltaTime;
				case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
				case ForceMode.Impulse: return f / mass;
				default: return f;
			}
		}
	}

	public class Rigidbody2D : Component
	{
	}

	public struct Ray
	{
		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }
		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
		public Vector3 GetPoint(float distance) => origin + direction * distance;
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform => collider != null ? collider.transform : null;
	}

	public static class Physics
	{
		struct Body
		{
			public Component collider;
			public bool trigger;
			public Component body;
			public Vector3 min, max;
		}

		static readonly HashSet<(Component, Component)> touching3D = new HashSet<(Component, Component)>();
		static readonly HashSet<(Component, Component)> touching2D = new HashSet<(Component, Component)>();

		// Casts against every enabled box collider on an active object; a ray starting inside a box does not hit it.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
		{
			hitInfo = default;
			float best = maxDistance;
			bool hit = false;
			foreach (BoxCollider c in EngineHost.All<BoxCollider>())
			{
				if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
				c.box(out Vector3 min, out Vector3 max);
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float o = ray.origin[i], d = ray.direction[i];
					if (Mathf.Abs(d) < 1e-9f) { miss = o < min[i] || o > max[i]; continue; }
					float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
					near = Mathf.Max(near, Mathf.Min(t1, t2));
					far = Mathf.Min(far, Mathf.Max(t1, t2));
				}
				if (miss || near > far || near < 0f || near > best) continue;
				best = near;
				hit = true;
				hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(near), distance = near };
			}
			return hit;
		}

		internal static void step()
		{
			float dt = Time.fixedDeltaTime;
			// Bodies drift with no gravity or collision response, and Rigidbody2D never moves.
			// Unity rigidbodies fall by default and are pushed apart by non-trigger colliders.
			foreach (Rigidbody rb in EngineHost.All<Rigidbody>().ToArray())
			{
				if (rb.isKinematic || !rb.gameObject.activeInHierarchy) continue;
				rb.transform.position += rb.velocity * dt;
				float spin = rb.angularVelocity.magnitude;
				if (spin > 0f) rb.transform.rotation = Quaternion.AngleAxis(spin * dt * Mathf.Rad2Deg, rb.angularVelocity) * rb.transform.rotation;
			}

			var bodies = new List<Body>();
			foreach (BoxCollider c in EngineHost.All<BoxCollider>().ToArray())
			{
				if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
				var b = new Body { collider = c, trigger = c.isTrigger, body = c.GetComponentInParent<Rigidbody>() };
				c.box(out b.min, out b.max);
				bodies.Add(b);
			}
			triggers(bodies, touching3D, "");

			bodies.Clear();
			foreach (BoxCollider2D c in EngineHost.All<BoxCollider2D>().ToArray())
			{
				if (!c.isActiveAndEnabled) continue;
				Vector3 s = c.transform.lossyScale;
				Vector2 centre = (Vector2)c.transform.position + new Vector2(c.offset.x * s.x, c.offset.y * s.y);
				Vector2 half = new Vector2(Mathf.Abs(c.size.x * s.x), Mathf.Abs(c.size.y * s.y)) / 2f;
				bodies.Add(new Body
				{
					collider = c, trigger = c.isTrigger, body = c.GetComponentInParent<Rigidbody2D>(),
					min = new Vector3(centre.x - half.x, centre.y - half.y, float.NegativeInfinity),
					max = new Vector3(centre.x + half.x, centre.y + half.y, float.PositiveInfinity)
				});
			}
			triggers(bodies, touching2D, "2D");
		}

		// A pair counts when one of the two is a trigger and one has a rigidbody; pairs whose object went away are forgotten without Exit.
		static void triggers(List<Body> bodies, HashSet<(Component, Component)> touching, string suffix)
		{
			var now = new HashSet<(Component, Component)>();
			for (int i = 0; i < bodies.Count; i++)
				for (int j = i + 1; j < bodies.Count; j++)
				{
					Body a = bodies[i], b = bodies[j];
					if (!a.trigger && !b.trigger) continue;
					if (a.body == null && b.body == null) continue;
					if (a.collider.gameObject == b.collider.gameObject || (a.body != null && a.body == b.body)) continue;
					if (a.min.x >= b.max.x || b.min.x >= a.max.x || a.min.y >= b.max.y || b.min.y >= a.max.y || a.min.z >= b.max.z || b.min.z >= a.max.z) continue;
					var key = a.collider.GetInstanceID() < b.collider.GetInstanceID() ? (a.collider, b.collider) : (b.collider, a.collider);
					now.Add(key);
					send((touching.Contains(key) ? "OnTriggerStay" : "OnTriggerEnter") + suffix, a.collider, b.collider);
				}
			var present = new HashSet<Component>(bodies.Select(b => b.collider));
			foreach (var key in touching)
				if (!now.Contains(key) && present.Contains(key.Item1) && present.Contains(key.Item2) && key.Item1 && key.Item2)
					send("OnTriggerExit" + suffix, key.Item1, key.Item2);
			touching.Clear();
			touching.UnionWith(now);
		}

		static void send(string message, Component a, Component b)
		{
			if (a && a.gameObject.activeInHierarchy) a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
			if (b && b.gameObject.activeInHierarchy) b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
		}

		internal static void reset()
		{
			touching3D.Clear();
			touching2D.Clear();
		}
	}
}
