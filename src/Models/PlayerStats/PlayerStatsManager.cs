/*
 * Owns the player's survival stats and skills. Initialize builds both dictionaries and writes
 * starting values. ItemUsed applies consumable effects, and UpdateMainPlayerStats runs the
 * per-tick drain, oxygen, damage, death and regeneration rules against the owning character.
 */
using System.Collections.Generic;
using Models.Items;

namespace Models.PlayerStats
{
    public class PlayerStatsManager
    {
        /// <summary>
        /// Keyed by the stat name. The named fields below refer to the same objects as the
        /// dictionary entries. Sprint has only a dictionary entry.
        /// </summary>
        public Dictionary<string, PlayerStatChanging> Stats;
        public Dictionary<string, PlayerStatUpgradable> UpgradableStats;

        public PlayerStatChanging Health;
        public PlayerStatChanging Hunger;
        public PlayerStatChanging Thirst;
        public PlayerStatChanging Comfort;
        public PlayerStatChanging O2Level;

        public PlayerStatUpgradable Strength;
        public PlayerStatUpgradable Agility;
        public PlayerStatUpgradable Luck;
        public PlayerStatUpgradable Medical;
        public PlayerStatUpgradable Craft;
        public PlayerStatUpgradable Electronics;
        public PlayerStatUpgradable Mechanics;
        public PlayerStatUpgradable Farming;

        Character _character;

        /// <summary>
        /// Order matters: WriteDefaults indexes the dictionaries that the two calls before it
        /// create.
        /// </summary>
        public void Initialize(Character character)
        {
            _character = character;

            InitializeStats();
            InitializeUpgradableStats();
            WriteDefaults();
        }

        void InitializeStats()
        {
            Stats = new Dictionary<string, PlayerStatChanging>();

            Stats.Add("Hunger", new PlayerStatChanging());
            Stats["Hunger"].Initialize("Hunger", "stat-hunger", 0, 3000);

            Stats.Add("Thirst", new PlayerStatChanging());
            Stats["Thirst"].Initialize("Thirst", "stat-thirst", 0, 3000);

            Stats.Add("Health", new PlayerStatChanging());
            Stats["Health"].Initialize("Health", "stat-health", 0, 100);

            Stats.Add("Comfort", new PlayerStatChanging());
            Stats["Comfort"].Initialize("Comfort", "stat-comfort", -20, 20);

            Stats.Add("Sprint", new PlayerStatChanging());
            Stats["Sprint"].Initialize("Sprint", "stat-sprint", 0, 100);


            Stats.Add("O2Level", new PlayerStatChanging());
            Stats["O2Level"].Initialize("O2Level", "stat-o2level", 0, 100);

            Health = Stats["Health"];
            Hunger = Stats["Hunger"];
            Thirst = Stats["Thirst"];
            Comfort = Stats["Comfort"];
            O2Level = Stats["O2Level"];

            // Full Hunger of 3000 drains in about 3333 seconds, and full Thirst in 2000 seconds.
            // The other stats have no timed drain here.
            Hunger.BaseChangeSpeed = 0.9f;
            Thirst.BaseChangeSpeed = 1.5f;
        }

        void InitializeUpgradableStats()
        {
            UpgradableStats = new Dictionary<string, PlayerStatUpgradable>();

            UpgradableStats.Add("Strength", new PlayerStatUpgradable());
            Strength = UpgradableStats["Strength"];
            // Each skill's MaxValue equals its first level threshold.
            Strength.Initialize("Strength", "stat-strength", 0, 100);
            Strength.AddLevels(new List<float> { 100f, 250f, 450f, 750f, 1200f });
            Strength.StatIcon = "stat-strength";

            UpgradableStats.Add("Agility", new PlayerStatUpgradable());
            Agility = UpgradableStats["Agility"];
            Agility.Initialize("Agility", "stat-agility", 0, 50);
            Agility.AddLevels(new List<float> { 50f, 150f, 300f, 500f, 1000f});
            Agility.StatIcon = "stat-agility";

            UpgradableStats.Add("Luck", new PlayerStatUpgradable());
            Luck = UpgradableStats["Luck"];
            Luck.Initialize("Luck", "stat-luck", 0, 50);
            Luck.AddLevels(new List<float> { 50f, 150f, 300f, 500f, 1000f });
            Luck.StatIcon = "stat-luck";

            UpgradableStats.Add("Medical", new PlayerStatUpgradable());
            Medical = UpgradableStats["Medical"];
            Medical.Initialize("Medical", "stat-medical", 0, 100);
            Medical.AddLevels(new List<float> { 100f, 250f, 450f, 750f, 1200f });
            Medical.StatIcon = "stat-medical";

            UpgradableStats.Add("Craft", new PlayerStatUpgradable());
            Craft = UpgradableStats["Craft"];
            Craft.Initialize("Craft", "stat-craft", 0, 100);
            Craft.AddLevels(new List<float> { 100f, 250f, 450f, 750f, 1200f });
            Craft.StatIcon = "stat-craft";

            UpgradableStats.Add("Electronics", new PlayerStatUpgradable());
            Electronics = UpgradableStats["Electronics"];
            Electronics.Initialize("Electronics", "stat-electronics", 0, 100);
            Electronics.AddLevels(new List<float> { 100f, 250f, 450f, 750f, 1200f });
            Electronics.StatIcon = "stat-electronics";

            UpgradableStats.Add("Mechanics", new PlayerStatUpgradable());
            Mechanics = UpgradableStats["Mechanics"];
            Mechanics.Initialize("Mechanics", "stat-mechanics", 0, 100);
            Mechanics.AddLevels(new List<float> { 100f, 250f, 450f, 750f, 1200f });
            Mechanics.StatIcon = "stat-mechanics";

            UpgradableStats.Add("Farming", new PlayerStatUpgradable());
            Farming = UpgradableStats["Farming"];
            Farming.Initialize("Farming", "stat-farming", 0, 100);
            Farming.AddLevels(new List<float> { 100f, 250f, 450f, 750f, 1200f });
            Farming.StatIcon = "stat-farming";
        }

        void WriteDefaults()
        {
            Stats["Hunger"].CurrentValue = 3000;
            Stats["Thirst"].CurrentValue = 3000;
            Stats["Health"].CurrentValue = 100;
            Stats["Comfort"].CurrentValue = 0;

            Stats["Sprint"].CurrentValue = 100;
            Stats["O2Level"].CurrentValue = 100;
        }

        /// <summary>
        /// Each effect is clamped by UpdateStat. Only healing adds Medical points, at 5% of the
        /// heal; for example, HealthEffect 20 gives 1 point.
        /// </summary>
        public void ItemUsed(ItemConsumable item)
        {
            Stats["Hunger"].UpdateStat(item.HungerEffect);
            Stats["Thirst"].UpdateStat(item.ThirstEffect);
            Stats["Health"].UpdateStat(item.HealthEffect);
            Stats["Comfort"].UpdateStat(item.ComfortEffect);

            if (item.HealthEffect > 0)
            {
                UpgradableStats["Medical"].AddPoints(item.HealthEffect * 0.05f);
            }
        }

        /// <summary>
        /// Starting points are below every first threshold, and levels are left unchanged.
        /// </summary>
        public void LoadDefaultSkillsData()
        {
            UpgradableStats["Strength"].CurrentValue = 12;
            UpgradableStats["Agility"].CurrentValue = 8;
            UpgradableStats["Luck"].CurrentValue = 14;
            UpgradableStats["Medical"].CurrentValue = 5;
            UpgradableStats["Craft"].CurrentValue = 11;
            UpgradableStats["Electronics"].CurrentValue = 3;
            UpgradableStats["Mechanics"].CurrentValue = 7;
            UpgradableStats["Farming"].CurrentValue = 10;
        }

        public void UpdateMainPlayerStats(float deltaTime)
        {
            Hunger.UpdateStatTimed(deltaTime);
            Thirst.UpdateStatTimed(deltaTime);

            // Oxygen falls 4 per second underwater, so 100 lasts 25 seconds. It refills at 8 per
            // second, taking 12.5 seconds. A refill step can overshoot 100, and the next tick
            // clamps it.
            if(_character.IsUnderWater)
            {
                if(O2Level.CurrentValue > 0)
                {
                    O2Level.CurrentValue -= deltaTime * 4f;
                }
                else
                {
                    O2Level.CurrentValue = 0;
                }
            }
            else if(O2Level.CurrentValue < 100)
            {
                O2Level.CurrentValue += deltaTime * 8f;
            }
            else
            {
                O2Level.CurrentValue = 100;
            }

            bool isLosingHealth = false;

            // Empty hunger or empty thirst each cost 0.2 × 100 / 60, about 0.33 health per second.
            // No oxygen costs about 6.67 per second, and the three drains stack.
            if (Hunger.CurrentValue <= 0)
            {
                Health.CurrentValue -= deltaTime * Health.MaxValue * 0.2f / 60f;
                isLosingHealth = true;
            }
            if (Thirst.CurrentValue <= 0)
            {
                Health.CurrentValue -= deltaTime * Health.MaxValue * 0.2f / 60f;
                isLosingHealth = true;
            }
            if (O2Level.CurrentValue <= 0)
            {
                Health.CurrentValue -= deltaTime * Health.MaxValue * 4f / 60f;
                isLosingHealth = true;
            }

            // Death skips regeneration for this tick.
            if (Health.CurrentValue <= 0)
            {
                _character.ProcessDeath();
                return;
            }

            // Regeneration needs no active drain and health below 50.
            if(!isLosingHealth && Health.CurrentValue < 50 && !_character.IsDead)
            {
                // Regeneration only happens below this cap. With the default skills, Strength
                // 12/1200 gives 0.1 and Medical 5/1200 gives about 0.17, so the cap is about 0.27.
                float maxHealth = Strength.GetProgressToMax() * 10f + Medical.GetProgressToMax() * 40f;


                if (Health.CurrentValue < maxHealth)
                {
                    // The rate is 2 + 8 × Medical progress per second; Medical at 600 of 1200
                    // gives 6 per second.
                    Health.CurrentValue += deltaTime * (2f + 8f * Medical.GetProgressToMax());
                }
            }
        }
    }
}
