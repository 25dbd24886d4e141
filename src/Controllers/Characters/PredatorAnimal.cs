/*
 * Predator creature that holds its bite settings and, in Init, connects its components, navigation
 * and PredatorBehaviour state machine.
 */
using System.Collections.Generic;
using Controllers.Characters.Behaviours;
using Controllers.ZoneSystem;
using Models;
using UnityEngine;

namespace Controllers.Characters
{
    public class PredatorAnimal : BasicLifeForm
    {
        public float DamagePerSec;
        public float DamageAnimTime;
        public string AttackSound;
        public float DamageTimer;

        private float _currentDistanceToAttack;
        /// <summary>
        /// Squared value, so it means 20 units; PredatorBehaviour.CalculateFear compares
        /// SqrDistanceToPlayer against it.
        /// </summary>
        public float DefaultDistanceToAttack = 20 * 20;

        protected override void OnUpdate()
        {
            Behaviour.CurrentState.Update();
        }

        public override void UpdateSqrDistanceToPlayer()
        {
            SqrDistanceToPlayer = (CachedTransform.position - Player.CachedTransform.position).sqrMagnitude;
        }

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            Animator = GetComponent<Animator>();
            AnimationStates = new List<string> { "Idle", "Walk", "Run", "Attack", "Death" };
            CachedTransform = transform;
            Player = GameManager.LevelManager.Player;
            CharController = GetComponent<CharacterController>();
            NavigationAgent = gameObject.GetComponent<NavigationAgent>();
            // The behaviour is created before NavigationAgent.Initialize and activated only at the
            // end, so the idle state's Enter finds the agent and worry values already set.
            Behaviour = new PredatorBehaviour(this);
            NavigationAgent.Initialize(this);
            // Starts beyond the 400 attack threshold, so the animal is not treated as near before
            // its first distance update.
            SqrDistanceToPlayer = 1000f;
            CurrentWorry = 0f;
            // With worry rising in steps of MaxWorry/2 = 1, the animal needs two steps to exceed
            // this reaction level of 1.
            ReactionLevelWorry = 1f;
            MaxWorry = 2f;
            Behaviour.Activate();
        }
    }
}
