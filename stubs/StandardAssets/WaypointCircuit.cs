// Stand-in for the Standard-Assets-style waypoint route (GameAssets.Utility: WaypointCircuit, WaypointProgressTracker): the tracker moves its target from waypoint to waypoint of the circuit, looping.
using UnityEngine;

namespace GameAssets.Utility
{
	public class WaypointCircuit : MonoBehaviour
	{
		public Transform[] Waypoints = new Transform[0];
	}

	public class WaypointProgressTracker : MonoBehaviour
	{
		public WaypointCircuit Circuit;
		public Transform Target;
		public float PointToPointThreshold = 4f;

		private int _progressNum;

		public void SetWaypointCircuit(WaypointCircuit circuit)
		{
			Circuit = circuit;
			_progressNum = 0;
		}

		private void Update()
		{
			if (Circuit == null || Circuit.Waypoints.Length == 0)
			{
				return;
			}
			if (Target == null)
			{
				Target = new GameObject(name + " Waypoint Target").transform;
			}
			if ((Circuit.Waypoints[_progressNum].position - transform.position).magnitude < PointToPointThreshold)
			{
				_progressNum = (_progressNum + 1) % Circuit.Waypoints.Length;
			}
			Target.position = Circuit.Waypoints[_progressNum].position;
		}
	}
}
