// Stand-in for Unity's Physics, RaycastHit, Collision and ContactPoint (UnityEngine): raycasts against collider
// bounds, and each frame OnTriggerEnter/Exit for overlapping pairs with a trigger and OnCollisionEnter for solid pairs
// with a Rigidbody; a free Rigidbody falls onto the floor below it (nothing more of rigid-body simulation).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		private const int IgnoreRaycastLayer = 2;

		private struct Touch
		{
			public Collider A;
			public Collider B;
			public bool Trigger;
		}

		private static Dictionary<long, Touch> _touching = new Dictionary<long, Touch>();

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, float.PositiveInfinity);
		}

		// The nearest enabled collider whose bounds the ray enters within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float nearest = maxDistance;
			bool found = false;
			foreach (var collider in LiveColliders())
			{
				var bounds = collider.bounds;
				float distance;
				if (collider.gameObject.layer == IgnoreRaycastLayer || bounds.Contains(ray.origin) || !bounds.IntersectRay(ray, out distance) || distance > nearest)
				{
					continue;
				}

				nearest = distance;
				hitInfo = new RaycastHit { collider = collider, point = ray.GetPoint(distance) };
				found = true;
			}

			return found;
		}

		internal static List<Collider> LiveColliders()
		{
			var colliders = new List<Collider>();
			foreach (var go in Engine.Objects)
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}

				foreach (var component in go.ComponentsSnapshot())
				{
					var collider = component as Collider;
					if (collider != null && collider.enabled)
					{
						colliders.Add(collider);
					}
				}
			}

			return colliders;
		}

		// The highest floor under a box: the ground, or the top of a solid collider that is no higher than the given height.
		internal static float FloorUnder(Bounds box, Transform self, float highest)
		{
			float floor = Terrain.activeTerrain.SampleHeight(box.center);
			foreach (var other in LiveColliders())
			{
				var b = other.bounds;
				if (!other.isTrigger && !other.transform.IsChildOf(self) && b.max.y > floor && b.max.y <= highest
					&& b.min.x < box.max.x && b.max.x > box.min.x && b.min.z < box.max.z && b.max.z > box.min.z)
				{
					floor = b.max.y;
				}
			}

			return floor;
		}

		public static void Simulate(float step)
		{
			foreach (var body in Object.FindObjectsOfType<Rigidbody>())
			{
				body.Fall(step);
			}

			var colliders = LiveColliders();
			var bounds = colliders.ConvertAll(c => c.bounds);
			var bodies = colliders.ConvertAll(c => c.GetComponentInParent<Rigidbody>() != null);
			var live = new HashSet<int>();
			var now = new Dictionary<long, Touch>();
			for (int i = 0; i < colliders.Count; i++)
			{
				live.Add(colliders[i].GetInstanceID());
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					bool trigger = a.isTrigger || b.isTrigger;
					if ((!trigger && !bodies[i] && !bodies[j]) || a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform) || !bounds[i].Intersects(bounds[j]))
					{
						continue;
					}

					now[Key(a, b)] = new Touch { A = a, B = b, Trigger = trigger };
				}
			}

			var before = _touching;
			_touching = now;
			foreach (var pair in before)
			{
				var touch = pair.Value;
				if (touch.Trigger && !now.ContainsKey(pair.Key) && live.Contains(touch.A.GetInstanceID()) && live.Contains(touch.B.GetInstanceID()))
				{
					Send(touch.A, "OnTriggerExit", touch.B);
					Send(touch.B, "OnTriggerExit", touch.A);
				}
			}

			foreach (var pair in now)
			{
				var touch = pair.Value;
				if (before.ContainsKey(pair.Key))
				{
					continue;
				}

				if (touch.Trigger)
				{
					Send(touch.A, "OnTriggerEnter", touch.B);
					Send(touch.B, "OnTriggerEnter", touch.A);
				}
				else
				{
					Send(touch.A, "OnCollisionEnter", new Collision(touch.A, touch.B));
					Send(touch.B, "OnCollisionEnter", new Collision(touch.B, touch.A));
				}
			}
		}

		private static long Key(Collider a, Collider b)
		{
			long x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? (x << 32) | y : (y << 32) | x;
		}

		private static void Send(Collider receiver, string message, object argument)
		{
			receiver.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }

		public Vector3 point { get; set; }

		public Transform transform
		{
			get { return collider == null ? null : collider.transform; }
		}
	}

	public class Collision
	{
		internal Collision(Collider self, Collider other)
		{
			var normal = (self.bounds.center - other.bounds.center).normalized;
			contacts = new[] { new ContactPoint { normal = normal } };
		}

		public ContactPoint[] contacts { get; private set; }
	}

	public struct ContactPoint
	{
		public Vector3 normal { get; set; }
	}
}
