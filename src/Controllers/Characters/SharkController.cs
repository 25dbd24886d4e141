/*
 * Drives a shark with a NavMeshAgent in two states: it patrols to random nearby NavMesh points
 * while the player is out of the water, and it chases and bites the player while the player's move
 * controller is in water or underwater mode. Start caches components and area masks. A coroutine
 * then waits for the agent to reach the NavMesh before it sets patrol and unlocks Update. Update
 * works only every 0.1 seconds, paced by _timer. Each tick also samples the path ahead and tweens
 * the agent's base offset to move the shark between the surface and depth.
 */
using System.Collections;
using DG.Tweening;
using Models;
using UnityEngine;
using UnityEngine.AI;

namespace Controllers.Characters
{
    public class SharkController : MonoBehaviour
    {
        public NavMeshAgent NavMeshAgent;
        public float Speed = 3f;
        public float RunSpeed = 7f;

        /// <summary>
        /// Damage per bite, applied at most once per 0.33 seconds spent in bite range.
        /// </summary>
        private float _damagePoints = 7f;
        private Animator _animator;
        private Transform _cachedTransform;

        private PlayerViewController _player;
        private Transform _currentTarget;

        /// <summary>
        /// Counts down between bites and is reset to 0.33 after each hit, so the first tick in
        /// range bites at once.
        /// </summary>
        private float _currentAttackTime = 0f;
        private float _timer = 0f;

        /// <summary>
        /// True while patrolling, false while chasing; it starts false, and WaitNavMeshInit sets
        /// the first patrol.
        /// </summary>
        private bool _patrolState = false;
        private int _foundationLayerMask;
        private int _walkMask;
        /// <summary>
        /// Whether the shark is at depth; this picks which area mask is sampled and which base
        /// offset the next tween targets.
        /// </summary>
        private bool _atDepth;

        private Tween _moveTween;

        private bool _initialized;

        private void Start()
        {
            _cachedTransform = transform;
            _player = FindObjectOfType<PlayerViewController>();
            _currentAttackTime = 0f;
            _animator = GetComponent<Animator>();

            // Area indices become one-bit masks for SamplePathPosition.
            _walkMask = 1 << NavMesh.GetAreaFromName("Walkable");
            _foundationLayerMask = 1 << NavMesh.GetAreaFromName("Foundation");

            _atDepth = false;
            StartCoroutine(WaitNavMeshInit());
        }

        private void Update()
        {
            if (!_initialized)
            {
                return;
            }

            var deltaTime = Time.deltaTime;
            _timer -= deltaTime;

            if (_timer <= 0f)
            {
                var isInWaterState = _player.MoveController.InWaterMode || _player.MoveController.UnderWaterMode;
                if (isInWaterState && _patrolState)
                {
                    SetFollowState();
                }
                else if (!isInWaterState && !_patrolState)
                {
                    SetPatrolState();
                }

                if (_patrolState)
                {
                    // The patrol destination counts as reached within 5 units (squared distance
                    // 25), and only then is a new random point chosen; if no point is found, the
                    // old destination stays and the search repeats next tick.
                    var diff = _cachedTransform.position - NavMeshAgent.destination;
                    if (diff.sqrMagnitude < 25f)
                    {
                        Vector3 point;
                        if (FindPointToMove(out point))
                        {
                            NavMeshAgent.SetDestination(point);
                        }
                    }
                }
                else
                {
                    var distToPlayer = (_currentTarget.position - _cachedTransform.position).sqrMagnitude;

                    // This is a squared distance, so the bite range is about 2.24 units; the agent
                    // stops while biting and the bite trigger fires on every tick in range.
                    if (distToPlayer < 5f)
                    {
                        NavMeshAgent.isStopped = true;
                        SetAnimationTrigger("bite");
                        // the time since the last check, which runs every 0.1 s
                        _currentAttackTime -= 0.1f - _timer;
                        if (_currentAttackTime <= 0f)
                        {
                            _player.MakeDamage(_damagePoints);
                            _currentAttackTime = 0.33f;
                        }
                    }
                    else
                    {
                        NavMeshAgent.isStopped = false;
                        NavMeshAgent.SetDestination(_currentTarget.position);
                    }
                }

                if (!NavMeshAgent.isStopped)
                {
                    NavMeshHit hit;
                    // At depth the path is sampled against the Walkable area, otherwise against
                    // Foundation; when the sample over the next unit of path returns false, the
                    // depth flag flips.
                    var walkMask = _atDepth? _walkMask : _foundationLayerMask;
                    var s = NavMeshAgent.SamplePathPosition(walkMask, 1f, out hit);
                    if (!s)
                    {
                        _atDepth = !_atDepth;
                        // Killing the running tween keeps two tweens from writing baseOffset at
                        // the same time.
                        if (_moveTween != null && _moveTween.IsActive())
                        {
                            _moveTween.Kill();
                        }

                        // Going deep lowers the base offset to -0.5 and surfacing raises it to 1,
                        // each over 1.5 seconds.
                        var moveValue = _atDepth? -0.5f: 1f;
                        _moveTween = DOTween.To(
                            () => NavMeshAgent.baseOffset,
                            value => NavMeshAgent.baseOffset = value,
                            moveValue,
                            1.5f
                        );
                    }
                }

                // Resetting after all checks gives the 0.1 s cadence that the bite countdown
                // relies on.
                _timer = 0.1f;
            }
        }

        /// <summary>
        /// Turns faster for larger angles: the turn amount is lerped from 0.1 to pi radians by
        /// angle/360, so at 90 degrees it is about 0.86 radians times step. Returns the new
        /// forward.
        /// </summary>
        public Vector3 LookAt(Vector3 targetDirection, float step)
        {
            float angle = Mathf.Abs(Vector3.Angle(targetDirection, _cachedTransform.forward));
            Vector3 direction = Vector3.RotateTowards(_cachedTransform.forward, targetDirection, Mathf.Lerp(0.1f, Mathf.PI, angle / 360f) * step, 10f);
            _cachedTransform.rotation = Quaternion.LookRotation(direction);
            return direction;
        }

        private bool FindPointToMove(out Vector3 point)
        {
            // The integer range gives -45 to 44 degrees; second rolls of 91 to 99, 9 in 100,
            // reverse the heading. The target is 15 to 25 units along that heading.
            var angle = Random.Range(-45, 45);
            if (Random.Range(0, 100) > 90)
            {
                angle += 180;
            }

            var targetPos = _cachedTransform.position + Quaternion.AngleAxis(angle, Vector3.up) * (_cachedTransform.forward * Random.Range(15f, 25f));
            return GetPointOnNavMesh(targetPos, out point, 1f);
        }

        private bool GetPointOnNavMesh(Vector3 fromPosition, out Vector3 foundedPositoin, float radius = 1f)
        {
            NavMeshHit hit;
            // Samples all areas (mask -1) within the radius; on failure the input position is
            // returned together with false.
            if (NavMesh.SamplePosition(fromPosition, out hit, radius, -1))
            {
                foundedPositoin = hit.position;
                return true;
            }

            foundedPositoin = fromPosition;
            return false;
        }

        private void SetAnimationTrigger(string triggerName)
        {
            _animator.SetTrigger(triggerName);
        }

        private void SetPatrolState()
        {
            _patrolState = true;
            _animator.SetBool("fast_swim", false);
            NavMeshAgent.speed = Speed;
            NavMeshAgent.isStopped = false;
        }

        private void SetFollowState()
        {
            _patrolState = false;
            _animator.SetBool("fast_swim", true);
            _currentTarget = _player.CachedTransform;
            NavMeshAgent.speed = RunSpeed;
        }

        private IEnumerator WaitNavMeshInit()
        {
            var waitOffset = 50;
            // Waits at most 50 tries of 0.1 s, about 5 seconds; patrol starts even if the agent
            // never reached the NavMesh.
            while (!NavMeshAgent.isOnNavMesh && waitOffset > 0)
            {
                waitOffset--;
                yield return new WaitForSeconds(0.1f);
            }

            SetPatrolState();
            _initialized = true;
        }
    }
}
