// A stand-in for the Unity engine, not Unity: rigid bodies, colliders and a plain physics step.
// No gravity and no collision response: bodies move by their velocity, and triggers report touches.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Acceleration }

	public class Rigidbody : Component
	{
		// Kept as set: no gravity is simulated
		public bool useGravity = true;
		public float drag;
		public Vector3 velocity;

		public void AddForce(Vector3 force, ForceMode mode) { velocity += force * Time.deltaTime; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		// The box turned and moved with the object, as an axis-aligned box
		protected Bounds WorldBounds(Bounds local)
		{
			Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
			Vector3 e = local.size * 0.5f;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
				Vector3 p = transform.position + transform.rotation * corner;
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
			return new Bounds((min + max) * 0.5f, max - min);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		public override Bounds bounds { get { return WorldBounds(new Bounds(center, size)); } }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		public override Bounds bounds { get { return WorldBounds(sharedMesh.bounds); } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> Colliders() { return Engine.live.SelectMany(go => go.components).OfType<Collider>().Where(c => c.enabled).ToList(); }

		// The nearest collider that the ray enters within maxDistance, but one that holds its origin
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit { distance = maxDistance };
			foreach (Collider c in Colliders())
			{
				Bounds b = c.bounds;
				if (!b.Contains(ray.origin) && b.IntersectRay(ray, out float distance) && distance <= hitInfo.distance)
				{
					hitInfo = new RaycastHit { collider = c, distance = distance };
				}
			}
			return hitInfo.collider != null;
		}

		internal static void Step(float deltaTime)
		{
			foreach (Rigidbody body in Engine.live.SelectMany(go => go.components).OfType<Rigidbody>().ToList())
			{
				body.velocity = body.velocity * (1 / (1 + body.drag * deltaTime));
				body.transform.position += body.velocity * deltaTime;
			}

			// OnTriggerEnter on both, when a body's collider begins to overlap a trigger
			List<Collider> colliders = Colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			foreach (Collider a in colliders.Where(c => c.rigidbody != null))
			{
				foreach (Collider b in colliders.Where(c => c.isTrigger && c.gameObject != a.gameObject))
				{
					if (a.bounds.Intersects(b.bounds) && now.Add((a, b)) && !touching.Contains((a, b)))
					{
						Send(a.gameObject, b);
						Send(b.gameObject, a);
					}
				}
			}
			touching = now;
		}

		static void Send(GameObject go, Collider other)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
			{
				Engine.Call(b, "OnTriggerEnter", other);
			}
		}
	}
}
