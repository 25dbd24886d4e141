/*
 * Fills a fixed loot container with random contents when it is initialised. Init runs the base
 * setup first, which SetReward needs for _gameManager. SetReward then fills InitialItems before
 * SpawnInventory reads them, and SpawnGas adds a partly filled fuel can after that. The amounts
 * depend on the box type, the player's Luck stat and the number of in-game days.
 */
using Controllers;
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Models
{
    public class LootInventoryBox : InventoryBox
    {
        public LootType LootBoxType;

        private float _luckCoeff;
        private int _rewardType;

        public LootInventoryBox() : base()
        { }

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            SetReward();
            SpawnInventory(true);
            SpawnGas();
            // Set last, after the contents exist, so the box cannot be moved.
            Unmoveable = true;
        }

        private void SpawnGas()
        {
            if (LootBoxType == LootType.GasStationFuel)
            {
                // Created directly into _inventory, not through InitialItems, so it comes after
                // the spawned items.
                var gas = FactoryManager.ItemHolderFactory.GetItem("gas_can_medium", 1);
                var volume = (gas.Item as Models.Items.ItemFluidCan).CanVolume;
                // Float Random.Range includes both ends, so the can holds 10% to 70% of its
                // volume; for a volume of 10 that is 1 to 7.
                gas.FluidAmount = volume * UnityEngine.Random.Range(0.1f, 0.7f);
                _inventory.Add(gas);
            }
        }

        private void SetReward()
        {
            // Every box is reset to eight slots and an empty item map on each call.
            MaxSlots = 8;
            InitialItems = new System.Collections.Generic.Dictionary<string, int>();

            if (LootBoxType == LootType.Simple)
            {
                // Unity's int Random.Range excludes the maximum, so Range(1, 2) always gives 1.
                InitialItems["water_bottle"] = UnityEngine.Random.Range(1, 2);
                InitialItems["canned_food_fish"] = UnityEngine.Random.Range(1, 2);

                // Progress 0.5 gives 1 + 0.5 × 2 = 2.
                _luckCoeff = 1f + _gameManager.LevelManager.Player.PlayerStatsManager.UpgradableStats["Luck"].GetProgressToMax() * 2f;

                // The day count picks how many reward tiers are open, capped at six.
                var currentAvaliableTier = _gameManager.DataManager.SaveLoadManager.GetIngameDays();
                if (currentAvaliableTier > 6)
                {
                    currentAvaliableTier = 6;
                }
                
                // With four days the roll is 0 to 3, and with the cap it is 0 to 5. With zero days
                // Range(0, 0) gives 0.
                _rewardType = UnityEngine.Random.Range(0, currentAvaliableTier);
                if (_rewardType == 0)
                {
                    AddItem("stone_hatchet", 0, 1);
                    AddItem("ammo_colt", 0, 12);
                }
                if (_rewardType == 1)
                {
                    AddItem("metal_hatchet", 0, 1);
                    AddItem("ammo_colt", 0, 8);
                }
                if (_rewardType == 2)
                {
                    AddItem("wood_plank", 0, 6);
                    AddItem("glass_fragment", 0, 11);
                }
                if (_rewardType == 3)
                {
                    AddItem("wood_plank", 5, 16);
                    AddItem("glass_fragment", 4, 18);
                }
                if (_rewardType == 4)
                {
                    AddItem("wood_plank", 5, 16);
                    AddItem("glass_fragment", 4, 18);
                    AddItem("gunpowder", 12, 16);
                    AddItem("glass_wall", 0, 1);
                }
                if (_rewardType == 5)
                {
                    AddItem("wood_plank", 5, 16);
                    AddItem("glass_fragment", 4, 18);
                    AddItem("metal_fragment", 12, 16);
                }
            }
            else if (LootBoxType == LootType.GasStation)
            {
                // Range(0, 2) gives 0 or 1.
                InitialItems["water_bottle"] = UnityEngine.Random.Range(0, 2);
                InitialItems["canned_food_fish"] = UnityEngine.Random.Range(0, 2);
                AddItem("metal_fragment", 0, 16);
                AddItem("wood_plank", 0, 6);
                AddItem("glass_fragment", 0, 8);
            }

            // Set for every box type, including those that match no branch and so get no items.
            Name = "Loot";
        }

        /// <summary>
        /// Adds one to the maximum so both bounds can be rolled, for example (5, 16) gives 5 to 16.
        /// The indexer replaces any amount already stored under the same id.
        /// </summary>
        void AddItem(string itemId, int minAmount, int maxAmount)
        {
            InitialItems[itemId] = UnityEngine.Random.Range(minAmount, maxAmount + 1);
        }
    }
}
