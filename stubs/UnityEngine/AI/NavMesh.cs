// Stand-in for Unity's NavMeshAgent, NavMesh and NavMeshHit (UnityEngine.AI): the navmesh is the plane at height 0 (within
// the last baked box, once one is baked), all of it the "Walkable" area; an agent walks straight to its destination at its
// speed, baseOffset above it.
using System;

namespace UnityEngine.AI
{
	public class NavMeshAgent : MonoBehaviour
	{
		private Vector3 _destination;

		private bool _hasDestination;

		public float speed { get; set; } = 3.5f;

		public bool isStopped { get; set; }

		public float baseOffset { get; set; }

		public bool isOnNavMesh
		{
			get { return true; }
		}

		public Vector3 destination
		{
			get { return _hasDestination ? _destination : transform.position; }
			set { SetDestination(value); }
		}

		public bool SetDestination(Vector3 target)
		{
			_destination = target;
			_hasDestination = true;
			return true;
		}

		// Traces the path up to maxDistance; it stops at once (true) when the mask leaves out the "Walkable" area.
		public bool SamplePathPosition(int areaMask, float maxDistance, out NavMeshHit hit)
		{
			var path = destination - transform.position;
			path.y = 0f;
			bool walkable = (areaMask & 1) != 0;
			hit = new NavMeshHit { position = transform.position + path.normalized * (walkable ? MathF.Min(maxDistance, path.magnitude) : 0f) };
			return !walkable;
		}

		private void Update()
		{
			if (isStopped || !_hasDestination)
			{
				return;
			}

			var position = transform.position;
			var target = new Vector3(_destination.x, baseOffset, _destination.z);
			transform.position = Vector3.MoveTowards(position, target, speed * Time.deltaTime);
			var heading = new Vector3(target.x - position.x, 0f, target.z - position.z);
			if (heading.sqrMagnitude > 0.0001f)
			{
				transform.rotation = Quaternion.LookRotation(heading);
			}
		}
	}

	public static class NavMesh
	{
		private static readonly string[] _areas = { "Walkable", "Not Walkable", "Jump", "Foundation" };

		public static int GetAreaFromName(string areaName)
		{
			return Array.IndexOf(_areas, areaName);
		}

		internal static Bounds? BakedBounds;

		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0f, sourcePosition.z) };
			return BakedBounds == null || BakedBounds.Value.Contains(new Vector3(sourcePosition.x, BakedBounds.Value.center.y, sourcePosition.z));
		}
	}

	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
	}
}
