/*
 * Flies a helicopter toward a target transform and fires rocket strikes near the player once they
 * have been in sight long enough. StartFlying picks the waypoint circuit that has the waypoint
 * closest to the player and hands it to the WaypointProgressTracker. It then places the craft at
 * that circuit's waypoint farthest from the player and activates it. Each frame, Update builds up
 * an aggro timer from FieldOfView detections and a raycast, and then an attack timer. FixedUpdate
 * turns the target position into roll, pitch and yaw inputs for HelicopterController. StopFlying
 * only sets a flag, and the object deactivates itself later in Update.
 */
namespace Controllers.Characters.Behaviours
{
    using System.Collections;
    using System.Collections.Generic;
    using GameAssets.Utility;
    using Tools;
    using UnityEngine;

    [RequireComponent(typeof (HelicopterController))]
    [RequireComponent(typeof(FieldOfView))]
    public class HelicopterAi : MonoBehaviour
    {
        [SerializeField] public Models.PlayerViewController Player;

        /// <summary>
        /// Seconds of raycast sight of the object named "Player" needed before ReadyToAttack is
        /// set; curTimer counts toward it.
        /// </summary>
        public float agrTime = 3f;
        [SerializeField] public bool TargetDetected;
        [SerializeField] public bool ReadyToAttack;
        /// <summary>
        /// Percentage threshold: once per AttackTime interval, a roll in 0..100 at or below this
        /// value may launch a rocket strike.
        /// </summary>
        [Range(0f, 100f)] public float SuccesAttackChance;
        /// <summary>
        /// Seconds between attack attempts while ReadyToAttack stays true.
        /// </summary>
        [Range(0f, 60f)] public float AttackTime;

        /// <summary>
        /// Candidate routes. ChooseNearestPath reads element 0 before looping, so the list must not
        /// be empty when StartFlying is called.
        /// </summary>
        public List<WaypointCircuit> PathsCircuits;
        public GameObject ExplosionPrefab;

        [SerializeField]
        private Transform m_Target;


        [SerializeField] private float m_RollSensitivity = .2f;
        [SerializeField] private float m_PitchSensitivity = .5f;
        [SerializeField] private float m_LateralWanderDistance = 5f;
        [SerializeField] private float m_LateralWanderSpeed = 0.11f;
        [SerializeField] private float m_MaxClimbAngle = 45f;
        [SerializeField] private float m_MaxRollAngle = 45f;
        [SerializeField] private float m_SpeedEffect = 0.01f;
        /// <summary>
        /// Altitude that must be exceeded before FixedUpdate applies any roll or yaw; see
        /// m_TakenOff.
        /// </summary>
        [SerializeField] private float m_TakeoffHeight = 20f;  

        private HelicopterController m_AeroplaneController;
        private FieldOfView m_FieldOfView;
        /// <summary>
        /// Per-instance row in the Perlin noise field, so that several helicopters do not wander in
        /// step.
        /// </summary>
        private float m_RandomPerlin;
        private bool m_TakenOff;
        private float attackTimer, curTimer;
        private const float EXPLOSION_MAX_DAMAGE = 3f;
        private const float EXPLOSION_SPHERE_RAD = 10f;
        /// <summary>
        /// Squared-distance falloff range for rocket damage; Update also compares the plain
        /// distance to the player against it after StopFlying.
        /// </summary>
        private const float MAX_EXPLOSION_SQR_DISTANCE = 400f;

        private WaypointProgressTracker _progressTracker; 
        /// <summary>
        /// Set by StopFlying and cleared when Update deactivates the object.
        /// </summary>
        private bool _droneEventStopping;
        /// <summary>
        /// Direction of the last ray cast by DetectTarget; AttackTarget reuses it for its own
        /// confirming raycast.
        /// </summary>
        private Vector3 _dirToTarget;
        private Coroutine _attackCoroutine;

        // Use this for initialization
        private void Awake()
        {
            // Set up the references.
            m_AeroplaneController = GetComponent<HelicopterController>();
            m_FieldOfView = GetComponent<FieldOfView>();

            // Not covered by RequireComponent, so the object must carry a WaypointProgressTracker
            // for ChooseNearestPath to work.
            _progressTracker = GetComponent<WaypointProgressTracker>();

            // Give the Perlin offsets random values.
            m_RandomPerlin = Random.Range(0f, 100f);
        }

        // Update is called once per frame
        private void Update()
        {
            // After StopFlying, the helicopter keeps flying until it is at least this far from the
            // player, and only then hides itself.
            if (_droneEventStopping && Vector3.Distance(transform.position, Player.CachedTransform.position) >= MAX_EXPLOSION_SQR_DISTANCE)
            {
                gameObject.SetActive(false);
                _droneEventStopping = false;
            }

            // Detection runs before the attack step, so AttackTarget sees this frame's
            // ReadyToAttack value.
            DetectTarget();
            AttackTarget();            
        }

        private void FixedUpdate()
        {
            if (m_Target != null)
            {
                // Vary the lateral position of the target by some Perlin noise value. This means the helicopter
                // will wander off to the left and right a bit while it's flying. Yaw is included in this move command.             

                Vector3 offsetTargetPos = m_Target.position + transform.right * (Mathf.PerlinNoise(Time.time * m_LateralWanderSpeed, m_RandomPerlin)*2 - 1)
                                          *m_LateralWanderDistance;                

                // Transform this position into local space so we can work out the pitch/yaw/roll required.
                Vector3 localTarget = transform.InverseTransformPoint(offsetTargetPos);

                // Work out the yaw using the local position of the target
                float targetAngleYaw = Mathf.Atan2(localTarget.x, localTarget.z);

                // Work out the target pitch.
                float targetAnglePitch = -Mathf.Atan2(localTarget.y, localTarget.z);

                // Clamp the target pitch to the maximum climb angle.
                targetAnglePitch = Mathf.Clamp(targetAnglePitch, -m_MaxClimbAngle* Mathf.Deg2Rad, m_MaxClimbAngle* Mathf.Deg2Rad);

                // Now work out what the current pitch of the helicopter is, and therefore the final amount that we need to move.
                float deltaAnglePitch = targetAnglePitch - m_AeroplaneController.PitchAngle;

                // Proportional control: the remaining pitch error, in radians, is scaled by the
                // sensitivity to give the pitch input.
                float forwardMovePitch = deltaAnglePitch * m_PitchSensitivity;

                // Clamp the target roll angle to the maximum roll angle range.
                var targetAngleRoll = Mathf.Clamp(targetAngleYaw, -m_MaxRollAngle * Mathf.Deg2Rad,
                    m_MaxRollAngle* Mathf.Deg2Rad);

                // Until the take-off height is reached, no roll or yaw input is given.
                float rollInput = 0f;
                float rollCtrlInput = 0f;
                // Before takeoff, both roll inputs stay 0 so the craft only climbs and pitches
                // until Altitude passes m_TakeoffHeight.
                if (!m_TakenOff)
                {
                    if (m_AeroplaneController.Altitude > m_TakeoffHeight)
                    {
                        // Reached the take-off height, so from now on the helicopter may roll and yaw.
                        m_TakenOff = true;
                    }                    
                }
                else
                {
                    // Calculate the amount the helicopter needs to roll in order to yaw left/right
                    rollInput = targetAngleYaw;

                    // Now work out the roll control required to get into the desired roll angle.
                    rollCtrlInput = -(m_AeroplaneController.RollAngle - targetAngleRoll) * m_RollSensitivity;
                }

                // Compensate for the fact that we have some forward speed built up.
                float ctrlMul = 1 + (m_AeroplaneController.ForwardSpeed * m_SpeedEffect);

                // Inputs grow with speed; for example, a ForwardSpeed of 50 with m_SpeedEffect
                // 0.01 gives ctrlMul 1.5.
                rollCtrlInput *= ctrlMul;
                forwardMovePitch *= ctrlMul;
                rollInput *= ctrlMul;

                // And finally we can move the helicopter. Note that we don't move the helicopter vertically directly, rather
                // we specify a proportion throttle.
                m_AeroplaneController.Move(rollCtrlInput,
                    forwardMovePitch,
                    rollInput,
                    0.5f,
                    TargetDetected);
            }
            else
            {
                // No target set, so put it into "stationary" mode.
                m_AeroplaneController.Move(0,0,0,0,false);
            }
        }

        public void Reset()
        {
            // Clears the takeoff flag, so the next flight again climbs past m_TakeoffHeight before
            // turning.
            m_TakenOff = false;
        }

        public void SetTarget(Transform target)
        {
            m_Target = target;
        }

        public void StartFlying()
        {
            // The path must be chosen first, because SetDronePosition spawns on that path's
            // waypoints and ChooseNearestPath also assigns the tracker's circuit.
            var path = ChooseNearestPath();
            SetDronePosition(path);
            gameObject.SetActive(true);
        }

        private void SetDronePosition(WaypointCircuit path)
        {
            var dirVec = Vector3.zero;
            var maxDistance = 0f;
            // Keeps the waypoint with the greatest distance to the player, so the helicopter
            // appears as far away as the route allows.
            foreach (var waypoint in path.Waypoints)
            {
                var distance = Vector3.Distance(Player.CachedTransform.position, waypoint.position);
                if (distance > maxDistance)
                {
                    maxDistance = distance;
                    dirVec = waypoint.position;
                }
            }

            // If even the farthest waypoint is under 500 units away, the spawn point is raised 300
            // units so the craft starts high above the player.
            if (maxDistance < 500) dirVec.y += 300;

            transform.position = dirVec;
        }

        private WaypointCircuit ChooseNearestPath()
        {
            var resultPath = PathsCircuits[0];
            // Start value for the minimum search; any waypoint nearer than 100000 units replaces
            // PathsCircuits[0].
            var minDistance = 100000f;
            for (var i = 0; i < PathsCircuits.Count; i++)
            {
                var path = PathsCircuits[i];
                for (int j = 0; j < path.Waypoints.Length; j++)
                {
                    Transform wp = path.Waypoints[j];
                    var distance = Vector3.Distance(Player.CachedTransform.position, wp.transform.position);
                    if (distance < minDistance)
                    {
                        resultPath = path;
                        minDistance = distance;
                    }
                }
            }

            // Side effect: the progress tracker is switched to the chosen circuit before the path
            // is returned.
            _progressTracker.SetWaypointCircuit(resultPath);

            return resultPath;
        }

        public void StopFlying()
        {
            _droneEventStopping = true;
        }

        private void DetectTarget()
        {           
            // Any FieldOfView detection marks TargetDetected, even when no ray reaches the player.
            if (m_FieldOfView.DetectedTargetsList.Count > 0)
            {
                TargetDetected = true;
                // Every detected target gets its own ray, so _dirToTarget ends up pointing at the
                // last target in the list.
                for (var i = 0; i < m_FieldOfView.DetectedTargetsList.Count; i++)
                {
                    var target = m_FieldOfView.DetectedTargetsList[i];
                    _dirToTarget = (target.position - transform.position).normalized;
                    var ray = new Ray(transform.position, _dirToTarget);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit)) 
                    {
                        // Only a first hit on an object named exactly "Player" counts toward
                        // aggro, so cover between the two blocks it.
                        if (hit.transform.gameObject.name == "Player")
                        {                           
                            // With agrTime 3, about three seconds of sightline are needed;
                            // curTimer is then pinned at agrTime and ReadyToAttack is set.
                            if (curTimer < agrTime)
                            {
                                curTimer += Time.deltaTime;
                            }
                            else
                            {
                                curTimer = agrTime;
                                ReadyToAttack = true;
                            }
                        }                      
                    }
                }
            }
            else
            {
                TargetDetected = false;
                ReadyToAttack = false;
                // With nothing detected, the aggro timer drains at one unit per second and is
                // clamped at zero, so a brief loss of sight does not fully reset it.
                if (curTimer > 0)
                {
                    curTimer -= Time.deltaTime;
                } 
                else
                {
                    curTimer = 0f;
                }
            }
        }

        private void AttackTarget()
        {
            if(ReadyToAttack)
            {
                attackTimer += Time.deltaTime;
                // With AttackTime 5, an attempt is made every 5 seconds of readiness; losing
                // readiness resets the count.
                if(attackTimer >= AttackTime)
                {
                    attackTimer = 0;
                    RaycastHit hit;
                    // The chance roll happens first; the ray along _dirToTarget is cast only when
                    // the roll succeeds, and it must hit the Player object itself.
                    if(Random.Range(0f, 100f) <= SuccesAttackChance && Physics.Raycast(new Ray(transform.position, _dirToTarget), out hit)
                        && hit.transform.gameObject == Player.gameObject)
                    {
                        _attackCoroutine = StartCoroutine(AttackCoroutine());
                    }
                }
            }
            else
            {
                attackTimer = 0;
            }
        }

        private IEnumerator AttackCoroutine()
        {
            Player.GameManager.SoundManager.PlayGameFx("rocket_blast");
            // The blast sound plays 1.5 seconds before the damage lands.
            yield return new WaitForSeconds(1.5f);             

            // The impact point is centred 5 units ahead of where the player camera faces, plus a
            // random offset of up to 10 units.
            Vector3 posForDamage = Player.CachedTransform.position + (Player.PlayerCamera.transform.forward * EXPLOSION_SPHERE_RAD * 0.5f) + Random.insideUnitSphere * EXPLOSION_SPHERE_RAD; ;                  
            // The point is snapped to 0.5 units above the active terrain surface, so the explosion
            // sits on the ground.
            posForDamage.y = Terrain.activeTerrain.SampleHeight(posForDamage) + 0.5f;

            // Damage falls off linearly with squared distance: 0 gives 3, a squared distance of
            // 100 gives (400-100)*3/400 = 2.25, and 400 gives 0.
            Player.MakeDamage((MAX_EXPLOSION_SQR_DISTANCE - (Player.CachedTransform.position - posForDamage).sqrMagnitude) * EXPLOSION_MAX_DAMAGE / MAX_EXPLOSION_SQR_DISTANCE);
            Instantiate(ExplosionPrefab, posForDamage, Quaternion.identity);    
               
            _attackCoroutine = null;
        }

        private void OnDestroy()
        {
            // Stops a pending AttackCoroutine, so it does not resume after the helicopter is
            // destroyed.
            StopAllCoroutines();
        }
    }
}
