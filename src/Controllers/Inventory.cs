/*
 * Player inventory built on the generic slot inventory. It keeps the base's 15 main slots and adds
 * five quick slots and four equipment slots. Counts, lookups and removals look at main slots
 * first, then quick slots. CreateItem overrides the base, so new holders, including those made by
 * the inherited AddItemsPack, spill into quick slots once main slots are full.
 * IsEnoughPlaceForItems simulates a whole batch of additions without touching any slot. GetModel
 * flattens all three slot groups into a save model and keeps empty positions as nulls, so indices
 * survive a save and load.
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
    public class Inventory : InventoryBase
    {
        public enum ItemType
        {
            Rock,
            Wood,
            PureWater,
            MetalHatchet,
        }

        public ItemHolder HatSlot;
        public ItemHolder VestSlot;
        public ItemHolder PantsSlot;
        public ItemHolder BootsSlot;
        /// <summary>
        /// The list has five fixed positions. Nothing here appends to it; code fills null entries
        /// in place, so the count stays five and an empty quick slot is a null entry.
        /// </summary>
        public List<ItemHolder> QuickSlots = new List<ItemHolder>
                                             {
                                                 null,
                                                 null,
                                                 null,
                                                 null,
                                                 null
                                             };
        /// <summary>
        /// Set only when CreateItem drops a new holder into a quick slot; nothing in this class
        /// clears it.
        /// </summary>
        public bool NeedsRefreshQuickSlots;

        public Inventory() {
        }

        /// <summary>
        /// MaxSlotsAmount must be set before base.Init, because the base sizes Slots by appending
        /// that many nulls. With the two lines swapped, Slots would stay empty and the indexed loop
        /// in CreateItem would go out of range.
        /// </summary>
        public override void Init() {
            MaxSlotsAmount = 15;
            base.Init();
        }

        /// <summary>
        /// The base gets the first chance and tries the main slots; only when no main slot is empty
        /// is the first null quick slot used. The quick-slot path builds a new holder without
        /// stacking, raises the same notifications as the base and also sets
        /// NeedsRefreshQuickSlots. The result is false only when both groups are full.
        /// </summary>
        public override bool CreateItem(ItemBase item, int amount = 1, int ammoAmount = 0) {
            if (!base.CreateItem(item, amount, ammoAmount)) {
                for (int i = 0; i < QuickSlots.Count; i++) {
                    if (QuickSlots[i] == null) {
                        QuickSlots[i] = new ItemHolder(item, amount, ammoAmount);

                        if (OnChange != null) OnChange();
                        if (PlayerInventory && OnItemAdded != null) {
                            OnItemAdded(item.Names[0], amount);
                        }

                        NeedsRefresh = true;
                        NeedsRefreshQuickSlots = true;

                        return true;
                    }
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Slot ids map as 0 hat, 1 vest, 2 pants and 3 boots; any other id is silently ignored.
        /// </summary>
        public void SetEquipmentSlotItem(int slotId, ItemHolder itemHolder) {
            if (slotId == 0) HatSlot = itemHolder;
            if (slotId == 1) VestSlot = itemHolder;
            if (slotId == 2) PantsSlot = itemHolder;
            if (slotId == 3) BootsSlot = itemHolder;
        }

        /// <summary>
        /// Uses the same id mapping as SetEquipmentSlotItem; ids outside 0 to 3 return null.
        /// </summary>
        public ItemHolder GetEquipmentSlotItem(int slotId) {
            if (slotId == 0) return HatSlot;
            if (slotId == 1) return VestSlot;
            if (slotId == 2) return PantsSlot;
            if (slotId == 3) return BootsSlot;

            return null;
        }

        /// <summary>
        /// Matches the exact runtime type, so subclasses of type are not counted. Amounts of every
        /// matching holder in both groups are summed.
        /// </summary>
        public int GetAmountResourceByType(Type type) {
            var result = 0;
            foreach (var slot in Slots) {
                if (slot != null && slot.Item.GetType() == type)
                    result += slot.Amount;
            }

            foreach (var slot in QuickSlots) {
                if (slot != null && slot.Item.GetType() == type)
                    result += slot.Amount;
            }

            return result;
        }

        /// <summary>
        /// A holder matches if name is any entry in its item's Names, so alternative names count
        /// too.
        /// </summary>
        public int GetAmountResourceByName(string name) {
            var result = 0;
            foreach (var slot in Slots) {
                if (slot != null && slot.Item.Names.Contains(name))
                    result += slot.Amount;
            }

            foreach (var slot in QuickSlots) {
                if (slot != null && slot.Item.Names.Contains(name))
                    result += slot.Amount;
            }

            return result;
        }

        /// <summary>
        /// Takes the first of item's Names and tests it against each holder's full Names list, so a
        /// holder counts when it lists that name anywhere.
        /// </summary>
        public int GetAmountResource(ItemBase item) {
            var result = 0;
            foreach (var slot in Slots) {
                if (slot != null && slot.Item.Names.Contains(item.Names[0]))
                    result += slot.Amount;
            }

            foreach (var slot in QuickSlots) {
                if (slot != null && slot.Item.Names.Contains(item.Names[0]))
                    result += slot.Amount;
            }

            return result;
        }

        /// <summary>
        /// This is a dry run and modifies nothing. usedFreeSpaces and usedFreePlacesInQuickSlots
        /// remember empty indices already claimed by earlier entries, so two entries cannot both
        /// count the same empty slot. An empty dictionary returns true.
        /// </summary>
        public bool IsEnoughPlaceForItems(Dictionary<ItemBase, int> itemsDict) {
            var usedFreeSpaces = new List<int>();
            var usedFreePlacesInQuickSlots = new List<int>();

            foreach (var dictEl in itemsDict) {
                var amount = dictEl.Value;

                // For a stackable item, first subtract what existing stacks of the same name can
                // absorb; then each claimed empty slot takes up to MaxInSlot. Example: 25 units
                // with MaxInSlot 10 and one stack with room for 3 leaves 22, which claims three
                // empty slots (22 to 12 to 2 to -8).
                if (dictEl.Key.IsStackable) {
                    amount -= AmountCanBePlacedInExistingItemHolders(dictEl.Key, dictEl.Value);
                    if (amount <= 0)
                        continue;

                    for (int i = 0; i < Slots.Count; i++) {
                        var itemInSlot = Slots[i];

                        if ((itemInSlot == null || itemInSlot.Item == null) && !usedFreeSpaces.Contains(i)) {
                            usedFreeSpaces.Add(i);
                            amount -= dictEl.Key.MaxInSlot;
                            if (amount <= 0)
                                break;
                        }
                    }

                    for (int i = 0; i < QuickSlots.Count; i++) {
                        var itemInSlot = QuickSlots[i];

                        if ((itemInSlot == null || itemInSlot.Item == null) && !usedFreePlacesInQuickSlots.Contains(i)) {
                            usedFreePlacesInQuickSlots.Add(i);
                            amount -= dictEl.Key.MaxInSlot;
                            if (amount <= 0)
                                break;
                        }
                    }

                    // A remainder left after both groups means this entry does not fit, so the
                    // whole batch fails.
                    if (amount > 0)
                        return false;
                }
                else {
                    // Non-stackable items need one empty slot per unit.
                    for (int i = 0; i < Slots.Count; i++) {
                        var itemInSlot = Slots[i];

                        if ((itemInSlot == null || itemInSlot.Item == null) && !usedFreeSpaces.Contains(i)) {
                            usedFreeSpaces.Add(i);
                            amount--;
                            if (amount <= 0)
                                break;
                        }
                    }

                    for (int i = 0; i < QuickSlots.Count; i++) {
                        var itemInSlot = QuickSlots[i];

                        if ((itemInSlot == null || itemInSlot.Item == null) && !usedFreePlacesInQuickSlots.Contains(i)) {
                            usedFreePlacesInQuickSlots.Add(i);
                            amount--;
                            if (amount <= 0)
                                break;
                        }
                    }

                    if (amount > 0)
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns how much of amount fits into existing holders that share item's first name,
        /// checking main slots and then quick slots and using each holder's reported free capacity.
        /// Once the need is met, amountLeft can go negative, so the result can exceed amount.
        /// Example: needing 5 with 8 free gives amountLeft -3 and returns 8. The caller only tests
        /// whether its remainder reaches zero or below.
        /// </summary>
        private int AmountCanBePlacedInExistingItemHolders(ItemBase item, int amount) {
            var amountLeft = amount;

            foreach (var slot in Slots) {
                if (slot != null && slot.Item.Names.Contains(item.Names[0])) {
                    amountLeft -= slot.GetFreeItemCapacity(item);

                    if (amountLeft <= 0)
                        return amount - amountLeft;
                }
            }

            foreach (var slot in QuickSlots) {
                if (slot != null && slot.Item.Names.Contains(item.Names[0])) {
                    amountLeft -= slot.GetFreeItemCapacity(item);

                    if (amountLeft <= 0)
                        return amount - amountLeft;
                }
            }

            return amount - amountLeft;
        }

        /// <summary>
        /// Resolves the name to an item through the shared item pool, then removes by that item's
        /// first name.
        /// </summary>
        public void RemoveAmountResourceByName(string itemName, int amount) {
            var item = Models.FactoryManager.ItemBasePool.GetItem(itemName);
            RemoveAmountResource(item, amount);
        }

        /// <summary>
        /// Drains matching holders in slot order, main slots before quick slots, and nulls each
        /// holder it empties. A holder with enough covers the rest and ends the call; otherwise its
        /// whole amount is taken and the search continues. Example: holders of 4 and 10 and a
        /// request for 6: the first slot becomes null with 2 still owed, and the second drops to 8.
        /// If the inventory holds less than amount, every matching holder is removed and the
        /// shortfall is not reported.
        /// </summary>
        public void RemoveAmountResource(ItemBase item, int amount) {
            for (int i = 0; i < Slots.Count; i++) {
                if (amount <= 0)
                    return;

                var itemHolder = Slots[i];
                if (itemHolder != null && itemHolder.Item.Names.Contains(item.Names[0])) {
                    if (itemHolder.Amount >= amount) {
                        itemHolder.Amount -= amount;
                        if (itemHolder.Amount == 0)
                            Slots[i] = null;

                        return;
                    }
                    else {
                        amount -= itemHolder.Amount;
                        Slots[i] = null;
                    }
                }
            }

            for (int i = 0; i < QuickSlots.Count; i++) {
                if (amount <= 0)
                    return;

                var itemHolder = QuickSlots[i];
                if (itemHolder != null && itemHolder.Item.Names.Contains(item.Names[0])) {
                    if (itemHolder.Amount >= amount) {
                        itemHolder.Amount -= amount;
                        if (itemHolder.Amount == 0)
                            QuickSlots[i] = null;

                        return;
                    }
                    else {
                        amount -= itemHolder.Amount;
                        QuickSlots[i] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first single holder that has at least amount on its own. Amounts spread
        /// across holders are not combined, so two holders of 3 do not satisfy a request for 5.
        /// </summary>
        public ItemHolder GetItemHolderByItemName(string itemName, int amount = 1) {
            foreach (var slot in Slots) {
                if (slot != null && slot.Item.Names.Contains(itemName) && slot.Amount >= amount)
                    return slot;
            }

            foreach (var slot in QuickSlots) {
                if (slot != null && slot.Item.Names.Contains(itemName) && slot.Amount >= amount)
                    return slot;
            }

            return null;
        }

        /// <summary>
        /// Matches the exact runtime type, checking main slots first; the holder alone must have at
        /// least amount.
        /// </summary>
        public ItemHolder GetItemHolder(Type type, int amount = 1) {
            foreach (var slot in Slots) {
                if (slot != null && slot.Item.GetType() == type && slot.Amount >= amount)
                    return slot;
            }

            foreach (var slot in QuickSlots) {
                if (slot != null && slot.Item.GetType() == type && slot.Amount >= amount)
                    return slot;
            }

            return null;
        }

        /// <summary>
        /// Collects every holder of the exact type that has at least amount, listing main slots
        /// before quick slots.
        /// </summary>
        public List<ItemHolder> GetItemHoldersByType(Type type, int amount = 1) {
            var result = new List<ItemHolder>();
            foreach (var slot in Slots) {
                if (slot != null && slot.Item.GetType() == type && slot.Amount >= amount)
                    result.Add(slot);
            }

            foreach (var slot in QuickSlots) {
                if (slot != null && slot.Item.GetType() == type && slot.Amount >= amount)
                    result.Add(slot);
            }

            return result;
        }

        /// <summary>
        /// Uses the same collection rule as GetItemHoldersByType, keyed on item category instead of
        /// type.
        /// </summary>
        public List<ItemHolder> GetItemHoldersByCategory(ItemCategory category, int amount = 1) {
            var result = new List<ItemHolder>();
            foreach (var slot in Slots) {
                if (slot != null && slot.Item.ItemCategory == category && slot.Amount >= amount)
                    result.Add(slot);
            }

            foreach (var slot in QuickSlots) {
                if (slot != null && slot.Item.ItemCategory == category && slot.Amount >= amount)
                    result.Add(slot);
            }

            return result;
        }

        /// <summary>
        /// Each group is written by position with null for empty slots, so list indices equal slot
        /// indices.
        /// </summary>
        public PlayerInventorySaveModel GetModel() {
            var result = new PlayerInventorySaveModel();

            foreach (var item in Slots) {
                if (item != null)
                    result.ItemsInSlots.Add(item.GetModel());
                else
                    result.ItemsInSlots.Add(null);
            }

            foreach (var item in QuickSlots) {
                if (item != null)
                    result.ItemsInQuickSlots.Add(item.GetModel());
                else
                    result.ItemsInQuickSlots.Add(null);
            }

            // Four is the number of ids GetEquipmentSlotItem maps, so the equipment list always
            // has four entries in id order 0 to 3.
            for (int i = 0; i < 4; i++) {
                var item = GetEquipmentSlotItem(i);
                if (item != null)
                    result.ItemsInEquipSlots.Add(item.GetModel());
                else
                    result.ItemsInEquipSlots.Add(null);
            }

            return result;
        }

        /// <summary>
        /// Stores the given holder object itself in the first quick slot that is null or holds a
        /// holder without an item. Unlike CreateItem, it does not try main slots or build a new
        /// holder. The add notification reports the holder's current amount.
        /// </summary>
        public bool TryAddToQuickSlots(ItemHolder item) {
            for (int i = 0; i < QuickSlots.Count; i++) {
                var itemInSlot = QuickSlots[i];
                if (itemInSlot == null || itemInSlot.Item == null) {
                    QuickSlots[i] = item;

                    NeedsRefresh = true;

                    if (OnChange != null) OnChange();
                    if (PlayerInventory && OnItemAdded != null) {
                        OnItemAdded(item.Item.Names[0], item.Amount);
                    }

                    return true;
                }
            }

            return false;
        }
    }
}
