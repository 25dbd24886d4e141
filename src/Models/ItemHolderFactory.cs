/*
 * Builds item holders. An item id and amount are resolved through the item pool and wrapped in a
 * new holder with default condition, ammo and fluid. The save-model overload then overwrites those
 * defaults with saved values, and unknown ids give null.
 */
using Controllers.World.Base;
using Models.Items;

namespace Models
{
    public class ItemHolderFactory
    {
        public ItemHolder GetItem(string itemId, int amount)
        {
            ItemHolder retVal = null;

            var item = FactoryManager.ItemBasePool.GetItem(itemId);
            
			if (item != null)
			{
                retVal = CreateItemHolder(item, amount);
            }

            // An unknown id is logged here as well as by the pool.
            if (retVal == null)
            {
                UnityEngine.Debug.LogError("Item not found : " + itemId);
            }

            return retVal;
        }

        public ItemHolder GetItem(SaveModels.ItemHolderSaveModel savedItemHolder)
        {
            ItemHolder retVal = GetItem(savedItemHolder.ItemName, savedItemHolder.Amount);

            if (retVal != null)
            {
                // Saved values replace the defaults set by CreateItemHolder.
                retVal.AmmoAmount = savedItemHolder.AmmoAmount;
                retVal.Condition = savedItemHolder.Condition;
                retVal.FluidAmount = savedItemHolder.FluidAmount;
            }

            return retVal;
        }

        public ItemHolder CreateItemHolder(ItemBase item, int itemAmount)
        {
            // Create item
            ItemHolder itemHolder = new ItemHolder(item, itemAmount);
            
			// Filling holder filds with default data
			if (item is ItemFluidCan)
			{
                // Fluid cans start full, at their CanVolume.
                itemHolder.FluidAmount = (item as ItemFluidCan).CanVolume;
            }

            // Condition starts at the item's maximum, which is 0 for item types that never set it.
            itemHolder.Condition = item.MaxConditionPoints;
            itemHolder.AmmoAmount = 0;

            return itemHolder;
        }
    }
}
