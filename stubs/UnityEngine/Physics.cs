// Stand-in for Unity's physics (UnityEngine): box colliders, rigidbodies that move by their
// velocity, enter messages when two boxes start to overlap, and ray casts against the boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force }
	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	/// <summary>A box of <see cref="size"/> centred on its transform.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 size = Vector3.one;
		internal bool live => enabled && !gameObject.destroyed && gameObject.activeInHierarchy;
		/// <summary>
		/// The box stays axis-aligned, ignoring rotation and scale, unlike Unity's BoxCollider.
		/// </summary>
		internal Vector3 min => transform.position - size / 2;
		internal Vector3 max => transform.position + size / 2;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public RigidbodyConstraints constraints;
		/// <summary>
		/// Mass counts as one, unlike Unity, where ForceMode.Force divides by the mass.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) => velocity += force * Engine.FrameTime;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		static IEnumerable<Collider> Colliders() => Engine.objects.ToList().Select(o => o.collider).Where(c => c != null && c.live);

		internal static void Step()
		{
			foreach (var body in Engine.objects.ToList().Select(o => o.rigidbody).Where(r => r != null && r.gameObject.activeInHierarchy))
				body.transform.position += body.velocity * Time.deltaTime;
			var all = Colliders().ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
					if (Overlap(all[i], all[j])) now.Add((all[i], all[j]));
			foreach (var (a, b) in now.Where(p => !contacts.Contains(p)).ToList())
			{
				if (!a.live || !b.live) continue;
				if (a.isTrigger || b.isTrigger)
				{
					a.gameObject.SendMessage("OnTriggerEnter", b);
					b.gameObject.SendMessage("OnTriggerEnter", a);
				}
				else
				{
					a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b });
					b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a });
				}
			}
			contacts.Clear();
			contacts.UnionWith(now);
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
		}

		/// <summary>The nearest box that the ray meets within <paramref name="maxDistance"/>.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			hit = default;
			float best = maxDistance;
			var d = direction / direction.magnitude;
			foreach (var c in Colliders())
			{
				// A box holding the origin is hit at distance zero, unlike Unity, which skips
				// colliders the ray starts inside.
				float near = 0, far = maxDistance;
				float[] o = { origin.x, origin.y, origin.z }, v = { d.x, d.y, d.z };
				float[] lo = { c.min.x, c.min.y, c.min.z }, hi = { c.max.x, c.max.y, c.max.z };
				for (int k = 0; k < 3 && near <= far; k++)
				{
					if (Math.Abs(v[k]) < 1e-6f) { if (o[k] < lo[k] || o[k] > hi[k]) near = far + 1; continue; }
					float t1 = (lo[k] - o[k]) / v[k], t2 = (hi[k] - o[k]) / v[k];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && near <= best)
				{
					best = near;
					hit = new RaycastHit { collider = c, point = origin + d * near };
				}
			}
			return hit.collider != null;
		}
	}
}
