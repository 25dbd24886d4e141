/*
 * Base MonoBehaviour for the player. Init has to run before the rest of the class is used, because
 * it stores the game manager and builds the stats manager that is handed this character. After
 * that, Unity's per-frame Update passes the frame time to OnUpdate, which subclasses override. The
 * public counters and flags are plain fields and properties that any code can read or set.
 */
using System;
using Controllers;
using Controllers.CraftResources;
using Models.PlayerStats;
using UnityEngine;

namespace Models
{
    /// <summary>
    /// Base of the player: game manager, stats, inventory, craft, play time and the rating counters.
    /// Its Update drives OnUpdate with the frame time.
    /// </summary>
    public abstract class Character : MonoBehaviour
    {
        public DateTime StartGameTime;
        public int TotalSecondsPlayed;
        public TimeSpan TimeDiffSinceLastLogin;
        public int LastAirDropDay;

        public float PlayerWalked;
        public int PlayerHunted;
        public int PlayerMined;
        public int PlayerBuilded;
        public int PlayerFarmed;
        public float PlayerDrived;

        public GameManager GameManager { get; private set; }
        public PlayerStatsManager PlayerStatsManager { get; private set; }
        public Inventory Inventory { get; set; }
        public CraftController CraftController { get; set; }
        public bool IsDead { get; set; }
        public bool IsUnderWater { get; set; }

        /// <summary>
        /// A call with no argument leaves GameManager null. Each call builds a new
        /// PlayerStatsManager and drops the one made before.
        /// </summary>
        public virtual void Init(GameManager gameManager = null)
        {
            GameManager = gameManager;
            PlayerStatsManager = new PlayerStatsManager();
            PlayerStatsManager.Initialize(this);
        }

        private void Update()
        {
            OnUpdate(Time.deltaTime);
        }

        protected virtual void OnUpdate(float deltaTime)
        {
        }

        /// <summary>
        /// The base only raises the flag, so an override that skips the base call leaves IsDead
        /// false.
        /// </summary>
        public virtual void ProcessDeath()
        {
            IsDead = true;
        }
    }
}
