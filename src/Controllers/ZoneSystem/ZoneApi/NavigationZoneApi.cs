/*
 * Builds a waypoint graph from child waypoints and precomputes A* routes between linked pairs. It
 * also tracks how far the player is to set State. Initialize links every pair closer than
 * MaxDistanceBetweenWaypoints, computes Center and the tracking radius, and sets the first state.
 * BuildPaths must come after it: its coroutine runs one search at a time on the shared pathfinder,
 * because OnPathFound learns which pair it belongs to from _waypointFrom and _waypointTo. When all
 * searches finish, unreachable links are pruned and Initialized fires, after which OnUpdate
 * re-checks State every 3 seconds.
 */
namespace Controllers.ZoneSystem.ZoneApi
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Pathfinding;
	using UnityEngine;
	using Models;
	using UI.HUD;

	/// <summary>
	/// Should be called NavigationZone, but still no
	/// </summary>
	public class NavigationZoneApi : ZoneApi
	{
		/// <summary>
		/// Squared distance from Center to the player, refreshed every 3 seconds once initialised.
		/// </summary>
		[HideInInspector]
		public float SqrDistanceToPlayer;
		public Vector3 Center;
		public float TrackPlayerSqrDistance;
		public float TrackTime;

		public float MaxDistanceBetweenWaypoints;
		public List<NavigationZoneWaypoint> Waypoints;

		protected AStarAdHocPathfinder Pathfinder;
		
		/// <summary>
		/// Set while a search is running; the coroutine waits on it so the shared from/to fields
		/// are not overwritten mid-search.
		/// </summary>
		private bool _searchPathInProgress;

		private NavigationZoneWaypoint _waypointFrom;
		private NavigationZoneWaypoint _waypointTo;
		/// <summary>
		/// Keyed by the source waypoint, so only the last failed target per source is kept.
		/// </summary>
		Dictionary<NavigationZoneWaypoint, NavigationZoneWaypoint> _clearLinks;
 
		public Action Initialized;
		private bool _initialized;

		private PlayerViewController _player;

		public bool EnableDebug { get; set; }

		public NavZoneApiState State { get; set; }

		public void Initialize(PlayerViewController player)
		{
			_player = player;
			Pathfinder = GetComponent<AStarAdHocPathfinder>();
			Pathfinder.OnPathFound += OnPathFound;
			Waypoints = new List<NavigationZoneWaypoint>(GetComponentsInChildren<NavigationZoneWaypoint>());
			_clearLinks = new Dictionary<NavigationZoneWaypoint, NavigationZoneWaypoint>();
			RefreshConnectedWaypoints();
			CalculateZoneCenter();
			CalcTrackPlayerSqrDistance();
			UpdateSqrDistanceToPlayer();
			CheckState();
		}

		private void CalcTrackPlayerSqrDistance()
		{
			float maxSqrDistanceFromCenterToWaypoint = 0;
			foreach (var waypoint in Waypoints)
			{
				float sqrDistance = (Center - waypoint.transform.position).sqrMagnitude;
				if (maxSqrDistanceFromCenterToWaypoint < sqrDistance)
				{
					maxSqrDistanceFromCenterToWaypoint = sqrDistance;
				}
			}
			// The 100 is added to a squared value. For example, a farthest waypoint 30 units from
			// Center gives 900 + 100 = 1000, a radius of about 31.6 units.
			TrackPlayerSqrDistance = maxSqrDistanceFromCenterToWaypoint + 100;
		}

		private void CalculateZoneCenter()
		{
			Vector3 tempCenter = Vector3.zero;
			
			foreach (var waypoint in Waypoints)
			{
				tempCenter += waypoint.CachedTransform.position;
			}

			Center = tempCenter / Waypoints.Count;

		}

		private void UpdateSqrDistanceToPlayer()
		{
			SqrDistanceToPlayer = (Center - _player.CachedTransform.position).sqrMagnitude;
		}

		protected void CheckState()
		{
			// Beyond 200 units the zone is Disabled; this is checked first, so it wins even if the
			// tracking radius is larger.
			if (SqrDistanceToPlayer > 200 * 200)
			{
				State = NavZoneApiState.Disabled;
			}
			else if (SqrDistanceToPlayer < TrackPlayerSqrDistance)
			{
				State = NavZoneApiState.TrackPlayer;
			}
			else
			{
				State = NavZoneApiState.Enabled;
			}
		}
	
		private void RefreshConnectedWaypoints()
		{
			foreach (var waypoint in Waypoints)
			{
				// Init resets only this waypoint's own lists, so links added earlier to other
				// waypoints are kept.
				waypoint.Init();
				foreach (var waypoint1 in Waypoints)
				{
					if (waypoint1 != waypoint)
					{
						// Distance is symmetric, so each close pair is linked in both directions.
						if (GetDistanceBetweenObjects(waypoint1, waypoint) < MaxDistanceBetweenWaypoints)
						{
							waypoint.ConnectedWaypoints.Add(waypoint1);
						}
					}
				}
			}
		}

		public void BuildPaths()
		{
			StartCoroutine(BuildPathsCoroutine());
		}

		public NavigationZoneWaypoint GetSpawnPosition()
		{
			// The integer Range excludes its maximum, giving an index from 0 to Count - 1.
			int rndWaypoint = UnityEngine.Random.Range(0, Waypoints.Count);
			return Waypoints[rndWaypoint];
		}

		public NavigationZoneWaypoint GetNextWaypoint(NavigationZoneWaypoint prevWaypoint)
		{
			var freeConnectedWaypoints = new List<NavigationZoneWaypoint>();
			if (prevWaypoint.ConnectedWaypoints.Count > 0)
			{
				// Only neighbours with a computed route appear in Paths, so unreachable links are
				// never offered.
				foreach (var waypoint in prevWaypoint.Paths)
				{
					var nextWaypoint = waypoint.Key;
					// A leg is free only if neither direction is busy; a missing reverse route
					// counts as free.
					if (waypoint.Value.IsBusy) continue;
					if (nextWaypoint.Paths.ContainsKey(prevWaypoint))
					{
						if (!nextWaypoint.Paths[prevWaypoint].IsBusy)
						{
							freeConnectedWaypoints.Add(nextWaypoint);
						}
					}
					else
					{
						freeConnectedWaypoints.Add(nextWaypoint);
					}
				}

				if (freeConnectedWaypoints.Count > 0)
				{
					int rndWaypoint = UnityEngine.Random.Range(0, freeConnectedWaypoints.Count);
					NavigationZoneWaypoint nextWaypoint = freeConnectedWaypoints[rndWaypoint];
					// The leg is reserved in both directions until the agent's UpdatePath releases
					// it.
					prevWaypoint.Paths[nextWaypoint].IsBusy = true;
					if (nextWaypoint.Paths.ContainsKey(prevWaypoint))
					{
						nextWaypoint.Paths[prevWaypoint].IsBusy = true;
					}
					return freeConnectedWaypoints[rndWaypoint];
				}
			}

			// Null means the waypoint has no links or every leg is busy.
			return null;
		}

		private IEnumerator BuildPathsCoroutine()
		{
			foreach (var waypoint in Waypoints)
			{
				foreach (var connectedWaypoint in waypoint.ConnectedWaypoints)
				{
					if (!waypoint.Paths.ContainsKey(connectedWaypoint))
					{
						// Each search waits for the previous one, because the single pathfinder
						// answers through OnPathFound.
						yield return new WaitUntil(()=> _searchPathInProgress == false);
						_searchPathInProgress = true;
						_waypointTo = connectedWaypoint;
						_waypointFrom = waypoint;
						FindPath(waypoint.CachedTransform.position, connectedWaypoint.CachedTransform.position);
					}
				}
			}

			// Waits for the final search before pruning, so that links still being searched are
			// not removed.
			yield return new WaitUntil(() => _searchPathInProgress == false);
			foreach (var waypoint in Waypoints)
			{
				waypoint.RefreshLinks();
			}

			_initialized = true;
			if (Initialized != null)
			{
				Initialized();
			}
		}

		private float GetDistanceBetweenObjects(MonoBehaviour obj1, MonoBehaviour obj2)
		{
			return (obj1.gameObject.transform.position - obj2.gameObject.transform.position).magnitude;
		}

		private void FindPath(Vector3 startPoint, Vector3 endPoint)
		{
			Pathfinder.Target = endPoint;
			Pathfinder.Start = startPoint;
			Pathfinder.FindPathToTarget();
		}

		private void OnPathFound(bool found)
		{
			if (found)
			{
				// If this check fails, no route is stored, and RefreshLinks later drops the link.
				if (Pathfinder.FinishedPathfinding && Pathfinder.FirstNode != null)
				{
					Pathfinder.Reset();
					var resultPath = Pathfinder.PostProcessNodeList(Pathfinder.FirstNode);
					var pathNodes = new List<Vector3>();
					foreach (Vector3 node in resultPath)
					{
						pathNodes.Add(node);
					}
					_waypointFrom.Paths[_waypointTo] = new WaypointPath()
					{
						IsBusy = false,
						PathNodes = pathNodes
					};
					
				}
			}
			else
			{
				_clearLinks[_waypointFrom] = _waypointTo;
				Debug.LogWarning("Path to waypoint not found");
			}
			// Cleared in every case, so the build coroutine never stalls on a finished search.
			_searchPathInProgress = false;
		}

		protected override void OnUpdate()
		{
			if (!_initialized) return;
			TrackTime += Time.deltaTime;
			// State is re-evaluated every 3 seconds rather than every frame.
			if (TrackTime >= 3)
			{
				TrackTime = 0;
				UpdateSqrDistanceToPlayer();
				CheckState();
			}
		}

		void DrawDebugLines()
		{
			foreach(var waypoint in Waypoints)
			{
				foreach (var waypath in waypoint.Paths.Values)
				{
					for (int i = 0; i < waypath.PathNodes.Count - 1; i++)
					{
						// Busy legs are drawn red and free legs white.
						Debug.DrawLine(waypath.PathNodes[i], waypath.PathNodes[i + 1], waypath.IsBusy ? Color.red : Color.white);
					}
				}
			}
		}

		public NavigationZoneWaypoint GetNearestWaypoint(Transform controlledTransform)
		{
			NavigationZoneWaypoint wp = null;
			// The starting bound of 10000 is squared, so only waypoints within 100 units can
			// match; otherwise the result is null.
			float nearestSqrDist = 10000f;

			foreach (var waypoint in Waypoints) {
				float sqrDist = (waypoint.CachedTransform.position - controlledTransform.position).sqrMagnitude;
				if (sqrDist < nearestSqrDist) {
					wp = waypoint;
					nearestSqrDist = sqrDist;
				}
			}

			return wp;
		}
	}
}
