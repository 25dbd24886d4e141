/*
 * Quick slot bar: builds five QuickSlotController children bound to the player's inventory and
 * handles their clicks. A click selects the slot and uses its item, or only uses a non-selectable
 * item, and clears the slot once its amount reaches zero. SelectSlot keeps ActiveSlot and each
 * slot's Selected flag in step. Update repositions the grid once after a rebuild and redraws all
 * slots whenever the inventory sets NeedsRefreshQuickSlots.
 */
using System.Collections.Generic;
using Controllers;
using Controllers.World.Base;
using Models.Items;
using NGUI.Scripts.Interaction;
using UnityEngine;

namespace UI.InventoryControllers
{
    public class QuickslotsPanel : UIView
    {
        public UIGrid QuickSlotsGrid;
        public List<QuickSlotController> QuickSlots { get; set; }
        public QuickSlotController ActiveSlot { get; set; }
        private Inventory _inventory;

        /// <summary>
        /// Number of slots SetInventory creates; the slot ids run from 0 to 4.
        /// </summary>
        private const int QUICKSLOTS_AMOUNT = 5;
        /// <summary>
        /// Defers grid layout to the next Update after the slots are created.
        /// </summary>
        private bool _needUpdate;
        /// <summary>
        /// While true, slot clicks are ignored.
        /// </summary>
        private bool _lockSelection;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            CenterSideSingle = false;
            LeftSideSingle = false;
            Hideable = false;
        }

        /// <summary>
        /// Must run before Update, which reads the inventory's refresh flag.
        /// </summary>
        public void SetInventory(Inventory inventory)
        {
            _inventory = inventory;
            if (QuickSlots == null)
            {
                QuickSlots = new List<QuickSlotController>();
            }
            else
            {
                foreach (var quickSlot in QuickSlots)
                {
                    if (quickSlot != null && quickSlot.gameObject != null)
                    {
                        Destroy(quickSlot.gameObject);
                    }
                }
                
            }
            // Runs in both branches, so the list is empty before the new slots are added.
            QuickSlots.Clear();
            
            for (int i = 0; i < QUICKSLOTS_AMOUNT; i++)
            {
                var go = GameResourcesManager.AddChildFromReference(QuickSlotsGrid.gameObject, "QuickSlot");
                var slotContr = go.GetComponent<QuickSlotController>();
                QuickSlots.Add(slotContr);
                slotContr.Init(GameManager, _inventory, i);
                slotContr.UpdateView();
            }

            _needUpdate = true;
        }

        public bool HasActiveItem()
        {
            return ActiveSlot != null && ActiveSlot.ItemHolder != null;
        }

        public void SetLockSelection(bool locked)
        {
            _lockSelection = locked;
        }

        public void Refresh()
        {
            for (int i = 0; i < QuickSlots.Count; i++)
            {
                QuickSlots[i].UpdateView();
            }
        }

        /// <summary>
        /// Clicking an empty slot selects it and calls UseItem with null.
        /// </summary>
        public void OnSlotClicked(GameObject go)
        {
            if (_lockSelection) return;
            var slotContr = go.GetComponent<QuickSlotController>();
            if (slotContr.ItemHolder == null)
            {
                SelectSlot(slotContr);
                GameManager.LevelManager.Player.UseItem(null);
            }
            else
            {
                if (slotContr.ItemHolder.Item.IsSelectable)
                {
                    SelectSlot(slotContr);
                    GameManager.LevelManager.Player.UseItem(slotContr.ItemHolder);
                }
                else
                {
                    // A non-selectable item is used without changing the selection.
                    GameManager.LevelManager.Player.UseItem(slotContr.ItemHolder);
                }
                // Consumed items leave a zero amount; the slot is then emptied.
                if (slotContr.ItemHolder.Amount == 0)
                {
                    slotContr.ItemHolder = null;
                }
            }
            slotContr.UpdateView();
        }

        /// <summary>
        /// Calling with no argument deselects every slot.
        /// </summary>
        public void SelectSlot(QuickSlotController selectedSlot = null)
        {
            ActiveSlot = selectedSlot;
            for (int i = 0; i < QuickSlots.Count; i++)
            {
                QuickSlots[i].Selected = QuickSlots[i] == selectedSlot;
                QuickSlots[i].UpdateView();
            }
        }


        private void Update()
        {
            if (_needUpdate)
            {
                QuickSlotsGrid.Reposition();
                _needUpdate = false;
            }

            // The flag is cleared after the refresh, so one request causes one redraw.
            if (_inventory.NeedsRefreshQuickSlots)
            {
                Refresh();
                _inventory.NeedsRefreshQuickSlots = false;
            }
        }
    }
}
