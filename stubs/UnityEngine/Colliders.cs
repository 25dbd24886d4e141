// Stand-in for Unity's Collider, BoxCollider, SphereCollider, CharacterController and Rigidbody (UnityEngine):
// colliders give world bounds (boxes or spheres); CharacterController.Move moves and stands on the ground (height 0)
// or on the top of a solid collider below; a free Rigidbody falls there too, and AddForce gives it a plain push.
using System;

namespace UnityEngine
{
	public abstract class Collider : Behaviour
	{
		public bool isTrigger { get; set; }

		public abstract Bounds bounds { get; }

		// The world box around a local box, through the transform's position, rotation and scale.
		internal Bounds BoxBounds(Vector3 center, Vector3 size)
		{
			var result = new Bounds(transform.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
			{
				var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
				result.Encapsulate(transform.TransformPoint(center + Vector3.Scale(corner, size)));
			}

			return result;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }

		public Vector3 size { get; set; } = Vector3.one;

		public override Bounds bounds
		{
			get { return BoxBounds(center, size); }
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }

		public float radius { get; set; } = 0.5f;

		public override Bounds bounds
		{
			get
			{
				var scale = transform.lossyScale;
				float r = radius * MathF.Max(MathF.Max(MathF.Abs(scale.x), MathF.Abs(scale.y)), MathF.Abs(scale.z));
				return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r));
			}
		}
	}

	public class CharacterController : Collider
	{
		private const float StepOffset = 0.3f;

		public Vector3 center { get; set; }

		public float height { get; set; } = 2f;

		public float radius { get; set; } = 0.5f;

		public bool isGrounded { get; private set; }

		public Vector3 velocity { get; private set; }

		// An upright capsule's box.
		public override Bounds bounds
		{
			get
			{
				var scale = transform.lossyScale;
				float width = 2f * radius * MathF.Max(MathF.Abs(scale.x), MathF.Abs(scale.z));
				return new Bounds(transform.TransformPoint(center), new Vector3(width, MathF.Max(height * MathF.Abs(scale.y), width), width));
			}
		}

		// Moves; downward motion stops on the highest floor under the feet: the ground or a solid collider's top.
		public void Move(Vector3 motion)
		{
			var start = transform.position;
			var target = start + motion;
			isGrounded = false;
			if (motion.y <= 0f)
			{
				var box = bounds;
				float feet = box.min.y;
				float floor = Physics.FloorUnder(new Bounds(box.center + motion, box.size), transform, feet + StepOffset);
				if (feet + motion.y <= floor)
				{
					target.y = start.y + floor - feet;
					isGrounded = true;
				}
			}

			transform.position = target;
			velocity = (target - start) / Time.deltaTime;
		}
	}

	public class Rigidbody : Component
	{
		private float _fallSpeed;

		public bool isKinematic { get; set; }

		// A free body falls until it rests on the ground or a solid collider's top below it.
		internal void Fall(float step)
		{
			var body = GetComponent<Collider>();
			var box = body != null ? body.bounds : new Bounds(transform.position, Vector3.zero);
			float drop = box.min.y - Physics.FloorUnder(box, transform, box.min.y + 0.01f);
			if (isKinematic || drop <= 0f)
			{
				_fallSpeed = 0f;
				return;
			}

			_fallSpeed -= Physics.gravity.y * step;
			transform.position -= new Vector3(0f, MathF.Min(drop, _fallSpeed * step), 0f);
		}

		// A plain push: a free body moves by one step of the velocity change (unit mass).
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (!isKinematic)
			{
				transform.position += force * Time.deltaTime;
			}
		}
	}

	public enum ForceMode
	{
		Impulse = 1
	}
}
