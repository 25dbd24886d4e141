/*
 * Finite-state brain for a predator animal: it idles, walks a waypoint route, runs at the player,
 * bites and walks back. All states share one PredatorAnimal through StateParams and reach this
 * class's helpers by casting Fsm to PredatorBehaviour. Worry is the common driver. CalculateFear
 * raises it while the player is within DefaultDistanceToAttack and lets it decay otherwise, and
 * each state switches on whether worry is above ReactionLevelWorry. Idle and walk evaluate the
 * player only while the habitat zone reports TrackPlayer; run, attack and go-back always do.
 */
using Tools.FiniteStateMachine;
using UnityEngine;
using Controllers.ZoneSystem;
using Controllers.ZoneSystem.ZoneApi;
using Models;

namespace Controllers.Characters.Behaviours
{
    public class PredatorBehaviour : BasicLifeFormBehavior
    {

        /// <summary>
        /// Countdown to the next worry increase; it starts at one second, so the first increase
        /// comes one second after the player enters range.
        /// </summary>
        private float _timer;

        protected PredatorAnimal StateParams;

        public PredatorBehaviour(PredatorAnimal sharedParams) : base(sharedParams)
        {
            StateParams = sharedParams;
            _timer = 1f;
        }

        /// <summary>
        /// Every predator starts in the idle state.
        /// </summary>
        public override void Activate()
        {
            GoTo<PredatorIdleState>();
        }

        public override void CalculateFear()
        {
            // SqrDistanceToPlayer is squared, so with the default 20*20 threshold the player
            // counts as near within 20 units.
            if (StateParams.SqrDistanceToPlayer < StateParams.DefaultDistanceToAttack)
            {
                StateParams.Player.UpdateNearAnimal(StateParams.SqrDistanceToPlayer, StateParams);
                if (StateParams.CurrentWorry < StateParams.MaxWorry)
                {
                    if (_timer > 0f)
                    {
                        _timer -= Time.deltaTime;
                    }
                    else
                    {
                        _timer = 1f;
                        // Each second adds half of MaxWorry: with MaxWorry 2 and
                        // ReactionLevelWorry 1, worry goes 0, 1, 2, and only the second step,
                        // about two seconds in range, exceeds the reaction level.
                        StateParams.CurrentWorry += StateParams.MaxWorry / 2f;
                    }
                }
            }
            else

            if (StateParams.CurrentWorry > 0f)
            {
                // Out of range, worry drains one unit per second, so worry 2 falls below a
                // reaction level of 1 after about a second.
                StateParams.CurrentWorry -= Time.deltaTime;
            }
        }

        public override void Move(PathTarget target)
        {
            // Waypoint and go-back moves always continue along the current route without checking
            // worry.
            if (target == PathTarget.Waypoint || target == PathTarget.GoBack)
            {
                StateParams.NavigationAgent.MoveOnPath(target);
                return;
            }
            // For a player chase, a lost path is rebuilt only while the animal is still worried;
            // otherwise the chase ends in idle.
            if (StateParams.NavigationAgent.CurrentPath == null)
            {
                if (StateParams.CurrentWorry > StateParams.ReactionLevelWorry)
                {
                    StateParams.NavigationAgent.UpdatePath(target);
                }
                else
                {
                    GoTo<PredatorIdleState>();
                }
            }
            else
                StateParams.NavigationAgent.MoveOnPath(target);
        }

        public NavZoneApiState ZoneState
        {
            get
            {
                return StateParams.Habitat.ZoneApi.State;
            }
        }

        private void DamagePlayer()
        {            
            var deltaTime = Time.deltaTime;
            var direction = (StateParams.Player.CachedTransform.position - StateParams.CachedTransform.position).normalized;
            StateParams.CachedTransform.localRotation = Quaternion.LookRotation(direction);
            if (!StateParams.CharController.isGrounded)
            {
                // Applies a simple fall at 9.8 units per second while the CharacterController is
                // airborne, so the biting animal settles onto the ground.
                StateParams.CharController.Move(new Vector3(0, -9.8f * deltaTime, 0));
            }
            StateParams.DamageTimer -= deltaTime;
            // One bite per DamageAnimTime seconds: DamagePerSec is applied once per cycle,
            // together with the optional attack sound.
            if (StateParams.DamageTimer <= 0)
            {
                StateParams.DamageTimer = StateParams.DamageAnimTime;
                if (!string.IsNullOrEmpty(StateParams.AttackSound))
                {
                    StateParams.PlaySound(StateParams.AttackSound);
                }
                StateParams.Player.MakeDamage(StateParams.DamagePerSec);
            }
        }

        public class PredatorIdleState : BaseIdleState
        {
            private PredatorBehaviour _behavior;

            public override void Enter()
            {
                _behavior = (PredatorBehaviour)Fsm;
                // Idle lasts 5 seconds before the animal starts walking, unless worry triggers a
                // chase first.
                StateParams.WaitAnimationTime = 5f;
                StateParams.NavigationAgent.MoveSpeed = 0f;
                StateParams.SetAnimationState("Idle");
            }

            public override void Update()
            {
                if (_behavior.ZoneState == NavZoneApiState.Disabled)
                {
                    // While the habitat zone is Disabled, the animal freezes in place and does no
                    // checks, including the death check.
                    return;
                }

                if (StateParams.Health <= 0)
                {
                    GoTo<BaseDeadState>();
                }

                if (_behavior.ZoneState == NavZoneApiState.TrackPlayer)
                {
                    StateParams.UpdateSqrDistanceToPlayer();
                    _behavior.CalculateFear();
                }

                if (StateParams.CurrentWorry > StateParams.ReactionLevelWorry)
                {
                   

                    // A worried animal that is already within 2 units bites straight away;
                    // otherwise it starts running.
                    if (StateParams.SqrDistanceToPlayer < 2 * 2)
                    {
                        GoTo<PredatorAttackState>();
                    }
                    else
                    {
                        GoTo<PredatorRunState>();
                    }
                }

                if (StateParams.WaitAnimationTime > 0f)
                {
                    StateParams.WaitAnimationTime -= Time.deltaTime;
                }
                else
                {
                    GoTo<PredatorWalkState>();
                }
            }
        }

        public class PredatorWalkState : BaseWalkState
        {
            private PredatorBehaviour _behavior;

            public override void Enter()
            {
                // Keeps an existing route, so a walk interrupted by idle resumes the same route
                // between the zone's waypoints (the agent's Player target).
                if (StateParams.NavigationAgent.CurrentPath == null) StateParams.NavigationAgent.UpdatePath(PathTarget.Player);
                _behavior = (PredatorBehaviour)Fsm;
                StateParams.NavigationAgent.MoveSpeed = StateParams.WalkSpeed;
                StateParams.SetAnimationState("Walk");
            }

            public override void Update()
            {
                if (_behavior.ZoneState == NavZoneApiState.Disabled)
                {
                    return;
                }

                if (StateParams.Health <= 0)
                {
                    GoTo<BaseDeadState>();
                }
                if (_behavior.ZoneState == NavZoneApiState.TrackPlayer)
                {
                    StateParams.UpdateSqrDistanceToPlayer();
                    _behavior.CalculateFear();
                }
                if (StateParams.CurrentWorry > StateParams.ReactionLevelWorry)
                {
                    GoTo<PredatorRunState>(); 
                }
                _behavior.Move(PathTarget.Player);
            }
        }

        public class PredatorRunState : BaseRunState
        {
            private PredatorBehaviour _behavior;

            public override void Enter()
            {
                _behavior = ((PredatorBehaviour)Fsm);
                // The old path is dropped so that UpdatePath searches a fresh way to the player
                // (the agent's Waypoint target).
                StateParams.NavigationAgent.CurrentPath = null;
                StateParams.NavigationAgent.UpdatePath(PathTarget.Waypoint);
                StateParams.NavigationAgent.MoveSpeed = StateParams.RunSpeed;
                StateParams.SetAnimationState("Run");
            }

            public override void Update()
            {
                if (StateParams.Health <= 0)
                {
                    GoTo<BaseDeadState>();
                }
                StateParams.UpdateSqrDistanceToPlayer();
                _behavior.CalculateFear();
                if (StateParams.CurrentWorry < StateParams.ReactionLevelWorry)
                {
                    GoTo<PredatorGoBackState>();
                }
                // A squared distance of 10 is about 3.2 units; inside that range the animal
                // switches to biting.
                if (StateParams.SqrDistanceToPlayer <= 10)
                {
                    GoTo<PredatorAttackState>();
                }
                else
                {
                    _behavior.Move(PathTarget.Waypoint);
                }
            }
        }

        public class PredatorAttackState : State<BasicLifeForm>
        {
            private PredatorBehaviour _behavior;

            public override void Enter()
            {
                _behavior = (PredatorBehaviour)Fsm;
                StateParams.NavigationAgent.MoveSpeed = 0f;
                StateParams.SetAnimationState("Attack");
            }

            public override void Update()
            {
                if (StateParams.Health <= 0)
                {
                    GoTo<BaseDeadState>();
                }
                StateParams.UpdateSqrDistanceToPlayer();
                _behavior.CalculateFear();
                if (StateParams.CurrentWorry < StateParams.ReactionLevelWorry)
                {
                    GoTo<PredatorGoBackState>();
                }
                // The same squared threshold of 10 is used in both directions, so the animal bites
                // while within about 3.2 units and chases again once the player is beyond it.
                if (StateParams.SqrDistanceToPlayer > 10)
                {
                    GoTo<PredatorRunState>();
                }
                else
                {
                    _behavior.DamagePlayer();
                }
            }
        }

        public class PredatorGoBackState : State<BasicLifeForm>
        {
            PredatorBehaviour _behavior;
            public override void Enter()
            {
                _behavior = (PredatorBehaviour)Fsm;
                // Plans the return route once on entry; Update then follows it through
                // Move(PathTarget.GoBack).
                StateParams.NavigationAgent.UpdatePath(PathTarget.GoBack);
                StateParams.NavigationAgent.MoveSpeed = StateParams.WalkSpeed;
                StateParams.SetAnimationState("Walk");
            }

            public override void Update()
            {
                if (StateParams.Health <= 0)
                {
                    GoTo<BaseDeadState>();
                }
                StateParams.UpdateSqrDistanceToPlayer();
                _behavior.CalculateFear();
                // Renewed worry while returning sends the animal straight back into the chase.
                if (StateParams.CurrentWorry > StateParams.ReactionLevelWorry)
                {
                    GoTo<PredatorRunState>();
                }
                _behavior.Move(PathTarget.GoBack);
            }
        }
    }
}
