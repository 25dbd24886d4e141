/*
 * A creature with health: it animates through bools named after its AnimationStates, plays its
 * sounds on its own AudioSource, runs its behaviour's current state every frame once initialised,
 * and goes to the dead state when a hit takes its health to zero.
 */
using System.Collections.Generic;
using Controllers.Characters.Behaviours;
using Controllers.World;
using Controllers.World.Base;
using Controllers.ZoneSystem;
using Models;
using Models.Items;
using UnityEngine;

namespace Controllers.Characters
{
    /// <summary>
    /// Subclasses must set Behaviour, Animator, AnimationStates and the other protected-set
    /// properties. Update does nothing until Behaviour is set, and Init only stores the GameManager
    /// that PlaySound uses.
    /// </summary>
    public abstract class BasicLifeForm : MonoBehaviour, IHitable
    {
        public float Health = 100f;
        public float WalkSpeed = 2f;
        public float RunSpeed = 6f;
        public float AutoAimYOffset = 1f;

        public int Id;
        public AnimalsSpawnZone Habitat;
        public float CurrentWorry;
        public float ReactionLevelWorry;
        public float MaxWorry;
        public float WaitAnimationTime;

        private AudioSource _audioSource;

        protected GameManager GameManager { get; private set; }
        public float SqrDistanceToPlayer { get; protected set; }
        public Animator Animator { get; protected set; }
        public List<string> AnimationStates { get; protected set; }
        public Transform CachedTransform { get; protected set; }
        public PlayerViewController Player { get; protected set; }
        public CharacterController CharController { get; protected set; }
        public NavigationAgent NavigationAgent { get; protected set; }
        public BasicLifeFormBehavior Behaviour { get; protected set; }

        public virtual void Init(GameManager gameManager)
        {
            GameManager = gameManager;
        }

        private void Update()
        {
            if (Behaviour != null)
            {
                OnUpdate();
            }
        }

        protected abstract void OnUpdate();

        public abstract void UpdateSqrDistanceToPlayer();

        /// <summary>
        /// The bools are exclusive: each name in AnimationStates is set true only if it equals
        /// state, so at most one is on, and a state missing from the list turns all of them off.
        /// </summary>
        public void SetAnimationState(string state)
        {
            foreach (var animationState in AnimationStates)
            {
                Animator.SetBool(animationState, animationState == state);
            }
        }

        public void PlaySound(string soundName)
        {
            // The AudioSource is added on the first sound and reused afterward; a call before Init
            // has no GameManager to play through.
            if (_audioSource == null)
            {
                _audioSource = gameObject.AddComponent<AudioSource>();
            }
            GameManager.SoundManager.PlayWorldObjectSound(soundName, _audioSource);
        }

        public void Hit(ItemBase item, float damageCoeff)
        {
            // Damage is DamagePoints times damageCoeff. For example, 40 points at 1.5 take 60 off
            // 100, leaving 40. Health can drop below zero.
            Health -= item.DamagePoints * damageCoeff;
            // Checking for the dead state means later hits on a dead body do not enter it again,
            // so BaseDeadState.Enter counts each kill once.
            if (Health <= 0 && !(Behaviour.CurrentState is BasicLifeFormBehavior.BaseDeadState))
            {
                Behaviour.GoTo<BasicLifeFormBehavior.BaseDeadState>();
            }
        }

        /// <summary>
        /// Every life form reports Meat, whatever its kind.
        /// </summary>
        public MaterialType GetMaterialType()
        {
            return MaterialType.Meat;
        }

        public void DestroyObject()
        {
            Destroy(gameObject);
        }
    }
}
