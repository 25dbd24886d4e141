/*
 * Generic slot inventory: a list of nullable item holders whose length is set by MaxSlotsAmount
 * when Init runs. Add inserts a prepared holder, AddItemsPack spreads a quantity over existing
 * stacks and new holders, and the virtual CreateItem is where new holders are built. The add paths
 * set NeedsRefresh, call OnChange, and call OnItemAdded only when PlayerInventory is true. Init
 * must run before any add, because the add loops index Slots up to MaxSlotsAmount.
 */
using System;
using System.Collections.Generic;
using Controllers.World.Base;
using Models;
using Models.Items;
using Models.SaveModels;
using UnityEngine;

namespace Controllers
{
	public class InventoryBase
	{
	    /// <summary>
	    /// Init reads this to size Slots, and the add loops use it as their bound, so it must match
	    /// Slots.Count after Init.
	    /// </summary>
	    public int MaxSlotsAmount;
	    public List<ItemHolder> Slots = new List<ItemHolder>();
        public Action OnChange;
        public Action<string, int> OnItemAdded;
        public bool NeedsRefresh { get; set; }
	    public bool PlayerInventory { get; set; }

        /// <summary>
        /// Appends rather than resets, so a second call would grow Slots past MaxSlotsAmount.
        /// </summary>
        public virtual void Init() {
            for (int i = 0; i < MaxSlotsAmount; i++) {
                Slots.Add(null);
            }
        }

        /// <summary>
        /// A stackable holder merges only into one existing stack that can take its whole amount;
        /// it is never split. Example: a stack of 8 with MaxInSlot 10 plus 3 would be 11, which is
        /// over 10, so the new holder takes an empty slot instead. Otherwise the holder object
        /// itself goes into the first empty slot, and the result is false when none is free.
        /// </summary>
        public bool Add(ItemHolder item) {
            if (item == null) {
                Debug.LogError("ItemHolder is null");
                return false;
            }

            bool added = false;
            if (item.Item.IsStackable) {
                for (int i = 0; i < Slots.Count; i++) {
                    var itemInSlot = Slots[i];
                    if (itemInSlot != null && itemInSlot.Item.Names.Contains(item.Item.Names[0]) &&
                        itemInSlot.Amount + item.Amount <= itemInSlot.Item.MaxInSlot) {
                        itemInSlot.Amount += item.Amount;
                        added = true;
                        break;
                    }
                }
            }

            if (!added) {
                for (int i = 0; i < MaxSlotsAmount; i++) {
                    if (Slots[i] == null) {
                        Slots[i] = item;
                        added = true;
                        break;
                    }
                }

                if (!added)
                    return false;
            }

            NeedsRefresh = true;

            if (OnChange != null) OnChange();
            if (PlayerInventory && OnItemAdded != null) {
                OnItemAdded(item.Item.Names[0], item.Amount);
            }

            return true;
        }

        /// <summary>
        /// Only main slots are searched, and the first matching slot is nulled.
        /// </summary>
        public bool Remove(ItemHolder item) {
            if (Slots.Contains(item)) {
                Slots[Slots.IndexOf(item)] = null;
                NeedsRefresh = true;
                if (OnChange != null) OnChange();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the quantity that could not be placed, 0 when all fit. A stackable item first
        /// tops up every matching stack in slot order, splitting as needed, and reports the stacked
        /// total in one notification. The remainder becomes one partial holder plus full ones: with
        /// MaxInSlot 10 and 23 left, rest is 3 and two holders of 10 follow. A non-stackable item
        /// gets one holder per unit. Because CreateItem is virtual, subclasses decide where new
        /// holders go, and each creation notifies separately.
        /// </summary>
        public int AddItemsPack(ItemBase item, int amount = 1) {
            if (item.IsStackable) {
                var stacked = amount;
                for (int i = 0; i < Slots.Count; i++) {
                    var itemInSlot = Slots[i];
                    if (itemInSlot != null && itemInSlot.Item.Names.Contains(item.Names[0]) && amount > 0) {
                        if (itemInSlot.Amount + amount <= item.MaxInSlot) {
                            itemInSlot.Amount += amount;
                            amount = 0;
                        }
                        else {
                            var freeCount = item.MaxInSlot - itemInSlot.Amount;
                            itemInSlot.Amount += freeCount;
                            amount -= freeCount;
                        }
                    }
                }

                stacked -= amount;
                if (stacked > 0) {
                    NeedsRefresh = true;
                    if (OnChange != null) OnChange();
                    if (PlayerInventory && OnItemAdded != null) {
                        OnItemAdded(item.Names[0], stacked);
                    }
                }

                if (amount > 0) {
                    var rest = amount % item.MaxInSlot;
                    var countOfFullSlots = 0;

                    if (rest == 0) {
                        countOfFullSlots = amount / item.MaxInSlot;
                    }
                    else {
                        countOfFullSlots = (amount - rest) / item.MaxInSlot;
                        if (CreateItem(item, rest, 0)) {
                            amount -= rest;
                        }
                    }

                    for (int i = 0; i < countOfFullSlots; i++) {
                        if (CreateItem(item, item.MaxInSlot, 0)) {
                            amount -= item.MaxInSlot;
                        }
                    }
                }
            }
            else {
                // i keeps the starting amount as the loop bound, because amount is decremented
                // inside the loop.
                for (int i = amount, j = 0; j < i; j++) {
                    if (CreateItem(item, 1, 0))
                        amount--;
                }
            }

            return amount;
        }

        /// <summary>
        /// Builds a new holder in the first empty main slot without merging into existing stacks.
        /// </summary>
        public virtual bool CreateItem(ItemBase item, int amount = 1, int ammoAmount = 0)
        {
            for (int i = 0; i < MaxSlotsAmount; i++) {
                if (Slots[i] == null) {
                    Slots[i] = new ItemHolder(item, amount, ammoAmount);

                    if (OnChange != null) OnChange();
                    if (PlayerInventory && OnItemAdded != null) {
                        OnItemAdded(item.Names[0], amount);
                    }
                    NeedsRefresh = true;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Nulls slots in place and keeps Slots.Count; it raises no notification and sets no
        /// refresh flag.
        /// </summary>
        public virtual void Clear() {
            for (int i = 0; i < Slots.Count; i++) {
                Slots[i] = null;
            }
        }

        /// <summary>
        /// Empty slots are saved as nulls so positions survive, and SlotAmount records the slot
        /// count.
        /// </summary>
        public InventoryBaseSaveModel GetInventoryBaseSaveModel() {
            var result = new InventoryBaseSaveModel();
            result.Items = new List<ItemHolderSaveModel>();
            result.SlotAmount = MaxSlotsAmount;

            foreach (var item in Slots) {
                if (item != null)
                    result.Items.Add(item.GetModel());
                else
                    result.Items.Add(null);
            }

            return result;
        }
    }
}
