/*
 * Common definition for every item type: names, display text, icons, flags, condition, stack size,
 * damage, category and crafting data. Setters are protected, so subclasses such as the JSON
 * GetModel factories fill the values. The constructor only sets defaults and does not read its
 * JSON argument.
 */
using System.Collections.Generic;
using Controllers.LockedData;
using UnityEngine;

namespace Models.Items
{
    public class ItemBase
    {
        public ItemBase(ThirdParty.JSON.JSONObject jsonObj = null)
        {
            // Defaults are the generic world prefab, all flags off, one item per slot and zero
            // condition; other properties stay null or zero.
            this.DefaultSpawnPrefab = "default_world_item_prefab";
            this.IsStackable = false;
            this.IsConsumable = false;
            this.IsBreakable = false;
            this.IsUsedUnderwater = false;
            this.IsSelectable = false;

            this.MaxInSlot = 1;
            this.MaxConditionPoints = 0f;
        }

        #region  AllItemsGetters

        /// <summary>
        /// An item can have several names; WellInteractive checks this list for "Crowbar".
        /// </summary>
        public List<string> Names { get; protected set; }

        public string LocalizedName { get; protected set; }

        public string LocalizedDescription { get; protected set; }
        
        public string Icon { get; protected set; }
        
        public string CategoryIcon { get; protected set; }

        public string DefaultSpawnPrefab { get; protected set; }

        public string Prefab { get; protected set; }

        public bool IsStackable { get; protected set; }

        public bool IsConsumable { get; protected set; }

        public bool IsBreakable { get; protected set; }

        public bool IsUsedUnderwater { get; protected set; }

        public bool IsSelectable { get; protected set; }

        public float MaxConditionPoints { get; protected set; }

        public int MaxInSlot { get; protected set; }

        /// <summary>
        /// Multiplied by a hit coefficient in the Hit methods of damageable objects.
        /// </summary>
        public float DamagePoints { get; protected set; }

        public ItemCategory ItemCategory { get; protected set; }

        #endregion

        #region CraftItemsGetters

		public CraftCategory CraftCategory { get; protected set;}
		
		public LockedInt ShopPrice { get; protected set; }

        public float CraftTime { get; protected set; }

        public float CraftPointsToLearn { get; protected set; }

        public bool NeedWorkbench { get; protected set; }

        /// <summary>
        /// Ingredients to craft
        /// </summary>
        public Dictionary<string, int> Recipe { get; protected set; }

        /// <summary>
        /// Key: Item name
        /// Value: Amount of items
        /// </summary>
        public Dictionary<string, int> LeaveAfterUse { get; protected set; }
        #endregion

        public bool IsPackage { get; protected set; }
    }
}
