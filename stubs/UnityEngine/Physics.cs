// Stands in for the Unity engine: plain physics with axis-aligned boxes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal virtual (Vector3 min, Vector3 max) Bounds => (transform.position, transform.position);
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
		internal override (Vector3 min, Vector3 max) Bounds
		{
			get
			{
				Vector3 c = transform.position;
				return (c - size / 2, c + size / 2);
			}
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public struct RaycastHit
	{
		public Transform transform;
		public Vector3 point;
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static Collider[] Boxes() => Scene.objects.Where(o => o.activeInHierarchy)
			.SelectMany(o => o.GetComponents<Collider>()).Where(c => c.enabled).ToArray();

		static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
			a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;

		/// <summary>A pair that begins to overlap, one of them a trigger, sends OnTriggerEnter to both objects.</summary>
		internal static void Triggers()
		{
			Collider[] boxes = Boxes();
			var now = new HashSet<(Collider, Collider)>();
			var enter = new List<(Collider, Collider)>();
			for (int i = 0; i < boxes.Length; i++)
				for (int j = i + 1; j < boxes.Length; j++)
				{
					Collider a = boxes[i], b = boxes[j];
					// No Rigidbody is needed for a pair here, while Unity sends trigger messages
					// only when at least one side has a Rigidbody.
					if ((a.isTrigger || b.isTrigger) && a.transform.root != b.transform.root && Overlap(a.Bounds, b.Bounds))
					{
						now.Add((a, b));
						if (!touching.Contains((a, b))) enter.Add((a, b));
					}
				}
			touching = now;
			foreach (var (a, b) in enter)
			{
				Tell(a, b);
				Tell(b, a);
			}
		}

		static void Tell(Collider self, Collider other)
		{
			if (self.destroyed || !self.gameObject.activeInHierarchy) return;
			foreach (MonoBehaviour b in self.GetComponents<MonoBehaviour>()) Scene.Send(b, "OnTriggerEnter", other);
		}

		/// <summary>Hits the nearest box that is no trigger and doesn't hold the ray's start.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = maxDistance;
			bool found = false;
			// Triggers are left out here and in OverlapSphere, while Unity's queries hit triggers
			// by default.
			foreach (Collider c in Boxes().Where(c => !c.isTrigger))
			{
				var (min, max) = c.Bounds;
				if (Overlap((origin, origin), (min, max))) continue;
				float near = 0, far = best;
				float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
				for (int k = 0; k < 3 && near <= far; k++)
				{
					if (Mathf.Abs(dir[k]) < 1e-8f)
					{
						if (o[k] < lo[k] || o[k] > hi[k]) far = -1;
						continue;
					}
					float t1 = (lo[k] - o[k]) / dir[k], t2 = (hi[k] - o[k]) / dir[k];
					near = Mathf.Max(near, Mathf.Min(t1, t2));
					far = Mathf.Min(far, Mathf.Max(t1, t2));
				}
				if (near <= far && near < best)
				{
					best = near;
					found = true;
					hitInfo = new RaycastHit { transform = c.transform, point = origin + d * near };
				}
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) =>
			Boxes().Where(c => !c.isTrigger).Where(c =>
			{
				var (min, max) = c.Bounds;
				Vector3 p = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
				return Vector3.Distance(p, position) <= radius;
			}).ToArray();
	}
}
