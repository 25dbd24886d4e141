/*
 * Moves a predator's CharacterController in one of two ways. In patrol mode it follows prebuilt
 * waypoint-to-waypoint paths reserved from the zone. In Waypoint or GoBack mode it follows A* node
 * lists that the attached pathfinder returns through OnPathFound. Initialize places the transform
 * on a random spawn waypoint. After that, UpdatePath chooses the next leg or starts a search, and
 * MoveOnPath is called each frame to advance along it. Turning is shared state: setting
 * FromRotation and ToRotation and resetting RotationTime to 0 starts a lerp that Update advances
 * at 3 per second.
 */
namespace Controllers.ZoneSystem
{
	using System.Collections;
	using System.Collections.Generic;
	using Controllers.Characters;
	using Controllers.Characters.Behaviours;
	using Controllers.ZoneSystem.ZoneApi;
	using UnityEngine;

	public class NavigationAgent : MonoBehaviour
	{
		/// <summary>
		/// Speed in units per second for both movement modes; it is always multiplied by
		/// Time.deltaTime before moving.
		/// </summary>
		public float MoveSpeed = 10.0f;
		/// <summary>
		/// Copy of the current leg's nodes; element 0 is the next target and is removed once
		/// reached. It is null when no leg is available.
		/// </summary>
		public List <Vector3> CurrentPath;

		private NavigationZoneApi _zone;
		private Vector3 _direction;

		private Transform _controlledTransform;

		private NavigationZoneWaypoint _startWaypoint;
		private NavigationZoneWaypoint _endWaypoint;

		private CharacterController _characterController;

		bool _debugMode = false;

		private Pathfinding.AStarAdHocPathfinder _pathFinder;

		/// <summary>
		/// Lerp parameter for the current turn; any value of 1 or more means no turn is running,
		/// which is why Initialize sets it to 2.
		/// </summary>
		public float RotationTime {
			get;
			set;
		}

		public Quaternion ToRotation {
			get;
			set;
		}

		public Quaternion FromRotation {
			get;
			set;
		}

		/// <summary>
		/// Gates A* movement in MoveOnPath; it becomes true only when a path is found or a chase
		/// starts.
		/// </summary>
		public bool NeedMove {
			get;
			set;
		}

		/// <summary>
		/// While set, reaching the target re-aims straight at the player instead of consuming A*
		/// nodes.
		/// </summary>
		public bool Chase {
			get;
			set;
		}

		private Models.PlayerViewController _player;
		private PredatorBehaviour _behaviour;
		private PredatorAnimal _lifeForm;

		public void Initialize(NavigationZoneApi navZone, Transform transform, CharacterController charController)
		{
			_controlledTransform = transform;
			_zone = navZone;
			_characterController = charController;

			_startWaypoint = _zone.GetSpawnPosition();
			_controlledTransform.position = _startWaypoint.CachedTransform.position;
			RotationTime = 2;
		
		}

		/// <summary>
		/// Needs an AStarAdHocPathfinder on the predator's object and a Behaviour that is a
		/// PredatorBehaviour; search results arrive later through OnPathFound.
		/// </summary>
		public void Initialize(PredatorAnimal predator)
		{
			_lifeForm = predator;
			_pathFinder = (Pathfinding.AStarAdHocPathfinder) predator.gameObject.GetComponent(typeof(Pathfinding.AStarAdHocPathfinder));
			_player = predator.Player;
			_controlledTransform = transform; 
			_zone = predator.Habitat.ZoneApi;
			_characterController = predator.CharController;

			_startWaypoint = _zone.GetSpawnPosition();
			_controlledTransform.position = _startWaypoint.CachedTransform.position;
			RotationTime = 2;
			_behaviour = (PredatorBehaviour)predator.Behaviour;
			_pathFinder.OnPathFound += OnPathFound;
		}
	
		public void UpdatePath(PathTarget target)
		{
			if (target == PathTarget.Waypoint || target == PathTarget.GoBack)
			{
				FindWayToTarget(target);
				return ;
			}
	
			if (_endWaypoint != null)
			{
				// Paths are stored per direction and a direction with no route can be absent, so
				// the reverse leg is checked before it is released.
				if (_endWaypoint.Paths.ContainsKey(_startWaypoint))
				{
					_endWaypoint.Paths[_startWaypoint].IsBusy = false; 
				}

				_startWaypoint.Paths[_endWaypoint].IsBusy = false;
				_startWaypoint = _endWaypoint;
			}
			// GetNextWaypoint marks the chosen leg busy in both directions; the release above
			// undoes this once the leg is finished.
			_endWaypoint = _zone.GetNextWaypoint(_startWaypoint);
			if (_endWaypoint == null)
			{
				CurrentPath = null;
				return;
			}

			// A copy is taken so that RemoveAt in MoveOnPath does not eat into the node list
			// shared on the waypoint.
			CurrentPath = new List<Vector3>(_startWaypoint.Paths[_endWaypoint].PathNodes);
			UpdateDirection();
			
		}

		public void MoveOnPath(PathTarget target)
		{
			if (target == PathTarget.Waypoint || target == PathTarget.GoBack)
			{
				if (NeedMove)
				{
					///draw astar waypoint debug 
					if (_debugMode && AstarPathNodes != null && AstarPathNodes.Count > 1)
					{
						for (int i = 0; i < AstarPathNodes.Count - 1; i++)
						{
							var from = (Vector3)AstarPathNodes[i];
							var to = (Vector3)AstarPathNodes[i + 1];
							from.y++;
							to.y++;
							Debug.DrawLine(from, to, Color.red);
						}
					}
					if (!IsAtNextAStarPathNode())
					{
						float deltaTime = Time.deltaTime;

						// Update also advances this lerp, so while this branch runs a turn ends in
						// about a sixth of a second.
						if (RotationTime < 1)
						{
							_controlledTransform.localRotation = Quaternion.Lerp(FromRotation, ToRotation, RotationTime);
							RotationTime += deltaTime * 3;
						}

						Vector3 moveDirection = (TargetWaypointPos - _controlledTransform.position).normalized;
						Vector3 deltaPos = moveDirection * MoveSpeed;

						if (_characterController.isGrounded) {
							deltaPos.y = 0;
						} else {
							// This is subtracted before the deltaTime scaling, so falling runs at
							// a constant 9.8 units per second rather than accelerating.
							deltaPos.y -= 9.8f;
						}

						_characterController.Move(deltaPos * deltaTime);
					}
					else //this is when pathfinding reached the waypoint
					{
						if (Chase) 
						{
							// If the player is still within 5 units, this aims straight at them
							// again; otherwise it starts a pathfinder search and ends the chase.
							FindWayToTarget (PathTarget.Player);
						} else {
							if (AstarPathNodes.Count > 0)
							{
								AstarPathNodes.RemoveAt(0);
							}
							if (AstarPathNodes.Count == 0)
							{
								NeedMove = false;

								if (target == PathTarget.GoBack)
								{
									_behaviour.GoTo<PredatorBehaviour.PredatorIdleState>();
								} else {
									// Any target other than Waypoint or GoBack takes the patrol
									// branch, so this resumes waypoint travel from _startWaypoint.
									UpdatePath(PathTarget.Player);
								}
							
							}
							else
							{
								UpdateTargetAstarNode();
							}
						}
					}
				}
			}
			else
			{
				// CurrentPath must be non-null here; once it empties it is set to null, and
				// UpdatePath must run again before the next call.
				if (CurrentPath.Count > 0)
				{
					if (IsReachedNextPathPoint())
					{
						CurrentPath.RemoveAt(0);
						UpdateDirection();
					}
				
					MoveCharacter(Time.deltaTime);
				}
				else
				{
					CurrentPath = null;
				}
			}
		
		}

		
		bool IsReachedNextPathPoint()
		{
			var sqrDistance = (CurrentPath[0] - _controlledTransform.position).sqrMagnitude;

			// A squared distance of 4 means the agent is within 2 units of the node.
			if (sqrDistance < 4.0f)
			{
				
				return true;
			}

			return false;

		}
	
		void UpdateDirection()
		{
			// With an empty path, _direction keeps its previous value and the turn aims the same
			// way as before.
			if (CurrentPath != null && CurrentPath.Count > 0)
			{
				_direction = (CurrentPath[0] - _controlledTransform.position).normalized;
			}
			FromRotation = transform.localRotation;
			ToRotation = Quaternion.LookRotation(_direction);
			RotationTime = 0;

		}
	
		void MoveCharacter(float deltaTime)
		{

			if (_characterController != null)
			{
				_characterController.Move(_direction * MoveSpeed * deltaTime);
			}

		}
	
		void Update()
		{
		if (RotationTime < 1)
		{
			_controlledTransform.localRotation = Quaternion.Lerp(FromRotation, ToRotation, RotationTime);
			RotationTime += Time.deltaTime * 3;
		}


		}

		public Vector3 MoveDirection { get; set; }

		public ArrayList AstarPathNodes { get; set; }

		public Vector3 TargetWaypointPos { get; set; }

		public Vector3 TargetPathEndWaypointPos { get; set; }

		protected void FindWayToTarget(PathTarget target)
		{
			if (target == PathTarget.GoBack) {
				_startWaypoint = _zone.GetNearestWaypoint (_controlledTransform);
				//set end position as zone waypoint
				_endWaypoint = null;
				TargetPathEndWaypointPos = _startWaypoint.CachedTransform.position;
				Chase = false;
				NeedMove = false;
				_pathFinder.Target = TargetPathEndWaypointPos;
				_pathFinder.Start = _controlledTransform.position;
				_pathFinder.FindPathToTarget ();
			} 
			else if (_lifeForm.SqrDistanceToPlayer <= 25) //chase player if distance is too small
			{
				Chase = true;
				TargetPathEndWaypointPos = _player.CachedTransform.position;
				TargetWaypointPos = TargetPathEndWaypointPos;
				NeedMove = true;
				MoveDirection = (TargetWaypointPos - _controlledTransform.position).normalized;
				FromRotation = transform.localRotation;
				ToRotation = Quaternion.LookRotation(MoveDirection);
				RotationTime = 0;
			} 
			else 
			{
				Chase = false;
				if (_player.Interface.MainHud.HudMode == UI.HUD.MainHudMode.Car) 
				{
					// The target is the player's grandparent transform. If its name lacks
					// "pickup", TargetPathEndWaypointPos keeps its previous value.
					Transform t = _player.gameObject.transform.parent.parent;
					if (t.name.ToLower().Contains("pickup")) 
					{
						//if driving the car, target its position
						Vector3 tPos = t.transform.position;
						tPos.y = Terrain.activeTerrain.SampleHeight (tPos);
						TargetPathEndWaypointPos = tPos;
					}
				} 
				else 
				{
					TargetPathEndWaypointPos = _player.CachedTransform.position;
				}

				_pathFinder.Target = TargetPathEndWaypointPos;
				_pathFinder.Start = _controlledTransform.position;
				_pathFinder.FindPathToTarget ();
			}
				
		}

		public void UpdateTargetAstarNode()
		{
			TargetWaypointPos =(Vector3)AstarPathNodes [0];
			MoveDirection = (TargetWaypointPos - _controlledTransform.position).normalized;
			FromRotation = transform.localRotation;
			ToRotation = Quaternion.LookRotation(MoveDirection);
			RotationTime = 0;
		}

		bool IsAtNextAStarPathNode()
		{
			var sqrDistance = (_controlledTransform.position - TargetWaypointPos).sqrMagnitude;
			// A squared distance of 10 means within about 3.16 units, looser than the 2 units used
			// for patrol nodes.
			return  sqrDistance < 10.0f;
		}

		void OnPathFound(bool found)
		{
			if (found) {
				_pathFinder.Reset ();
				// Nodes arrive as an ArrayList of boxed Vector3 values; element 0 becomes the
				// immediate target.
				AstarPathNodes = _pathFinder.PostProcessNodeList (_pathFinder.FirstNode);
				UpdateTargetAstarNode ();
				NeedMove = true;
			} 
			else 
			{
				// When no path exists, the predator is switched to its go-back state, which then
				// calls FindWayToTarget with GoBack.
				_behaviour.GoTo<PredatorBehaviour.PredatorGoBackState>();
			}
		}

	}

}
