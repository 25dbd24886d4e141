// Stand-in for the A* ad-hoc pathfinder (Pathfinding: AStarAdHocPathfinder, PathNode): finds a straight path from Start to
// Target on the next frame, as the real search ends frames after it is asked for.
using System;
using System.Collections;
using UnityEngine;

namespace Pathfinding
{
	public class PathNode
	{
		public Vector3 Position;
		public PathNode Next;
	}

	public class AStarAdHocPathfinder : MonoBehaviour
	{
		public Action<bool> OnPathFound;
		public Vector3 Start;
		public Vector3 Target;
		public PathNode FirstNode;
		public bool FinishedPathfinding;

		private bool _searching;

		public void FindPathToTarget()
		{
			_searching = true;
		}

		private void Update()
		{
			if (!_searching)
			{
				return;
			}

			_searching = false;
			FirstNode = new PathNode { Position = Start, Next = new PathNode { Position = Target } };
			FinishedPathfinding = true;
			if (OnPathFound != null)
			{
				OnPathFound(true);
			}
		}

		public void Reset()
		{
			FinishedPathfinding = false;
		}

		public ArrayList PostProcessNodeList(PathNode firstNode)
		{
			var nodes = new ArrayList();
			for (var node = firstNode; node != null; node = node.Next)
			{
				nodes.Add(node.Position);
			}
			return nodes;
		}
	}
}
