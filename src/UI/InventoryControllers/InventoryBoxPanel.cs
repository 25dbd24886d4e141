/*
 * Shows the slots of a secondary inventory, such as the one passed in by InventoryPanel.Show. Init
 * stores the GameManager, which SetInventory then hands to every slot, so Init must come first.
 * SetInventory rebuilds one slot per MaxSlotsAmount from the "InventorySlot" reference and binds
 * slot i to index i. While the panel is active, each frame checks the inventory's NeedsRefresh
 * flag and, when it is set, clears it and redraws every slot.
 */
using System.Collections.Generic;
using Controllers;
using Controllers.World.Base;
using Models;
using Models.Items;
using NGUI.Scripts.Interaction;
using UnityEngine;

namespace UI.InventoryControllers
{
    public class InventoryBoxPanel : MonoBehaviour
    {
        public int SlotsCount;

        public List<InventorySlotController> Slots;
        public UIGrid SlotsGrid;

        protected GameManager GameManager;
        protected InventoryBase Inventory;

        public virtual void Init(GameManager gameManager)
        {
            GameManager = gameManager;
        }

        protected virtual void InitSlots(int slotsAmount)
        {
            // Existing slots are destroyed, so switching to an inventory of a different size
            // leaves no stale slots behind.
            if (Slots != null)
            {
                foreach (var slot in Slots)
                {
                    Destroy(slot.gameObject);
                }
                Slots.Clear();
            }
            else
            {
                Slots = new List<InventorySlotController>();
            }
            
            for (var i = 0; i < slotsAmount; ++i)
            {
                var go = GameResourcesManager.AddChildFromReference(SlotsGrid.gameObject, "InventorySlot");
                go.name = "Slot_" + i;
                var slot = go.GetComponent<InventorySlotController>();
                Slots.Add(slot);
            }
            
            SlotsGrid.Reposition();
        }

        public void SetInventory(InventoryBase inventory)
        {
            Inventory = inventory;
            // Slots are rebuilt to match this inventory's size before each one is bound to its
            // index.
            InitSlots(Inventory.MaxSlotsAmount);
            
            for (var i = 0; i < Slots.Count; ++i)
            {
                Slots[i].Init(GameManager, inventory, i);
            }
        }

        public virtual void Refresh()
        {
            if (Inventory == null) return;
            
            for (var i = 0; i < Slots.Count; ++i)
            {
                // A holder with an amount of 0 is removed, so the slot shows as empty.
                if (Slots[i].ItemHolder != null && Slots[i].ItemHolder.Amount == 0)
                {
                    Slots[i].ItemHolder = null;
                }

                Slots[i].UpdateView();
            }

            SlotsGrid.Reposition();
        }

        private void Update()
        {
            if (gameObject.activeInHierarchy)
            {
                OnUpdate();
            }
        }

        protected virtual void OnUpdate()
        {
            if (Inventory != null && Inventory.NeedsRefresh)
            {
                // The flag is cleared before Refresh, so one request gives one redraw.
                Inventory.NeedsRefresh = false;
                Refresh();
            }
        }
    }
}
