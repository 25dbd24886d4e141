/*
 * Slot variant bound to the player's quick slots: ItemHolder reads and writes the inventory's
 * QuickSlots array at the slot id instead of its regular slots, so the bound inventory must be a
 * Controllers.Inventory. Init repeats the base setup, links to the quickslots panel and subscribes
 * the slot's click to it. After a drop, the panel's active slot is cleared if it took part, and
 * the player's equipment is updated only while the main inventory panel is hidden.
 */
using Controllers;
using Controllers.World.Base;
using Models.Items;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace UI.InventoryControllers
{
    public class QuickSlotController : InventorySlotController
    {
        public QuickslotsPanel ParentPanel;
        public bool Selected;

        public override ItemHolder ItemHolder
        {
            get { return (Inventory as Controllers.Inventory).QuickSlots[InventorySlotId]; }
            set { (Inventory as Controllers.Inventory).QuickSlots[InventorySlotId] = value; }
        }

        /// <summary>
        /// Does not call the base Init; it repeats its steps and adds the panel link.
        /// </summary>
        public override void Init(GameManager gameManager, InventoryBase inventory, int inventorySlotId)
        {
            GameManager = gameManager;
            InventorySlotId = inventorySlotId;
            Inventory = inventory;
            ParentPanel = gameManager.LevelManager.Player.Interface.QuickslotsPanel;

            MainInventoryPanel = GameManager.LevelManager.Player.Interface.InventoryPanel;

            StartImageHeight = ItemIcon.height;
            if (ConditionObject != null)
            {
                ConditionObject.SetActive(false);
            }
            // Added with +=, so each further Init adds another panel callback per click.
            UIEventListener.Get(gameObject).onClick += ParentPanel.OnSlotClicked;
        }

        protected override void AnotherSlotDropped(InventorySlotController slotContr)
        {
            base.AnotherSlotDropped(slotContr);
            // A slot involved in the move may now hold another item, so the active selection is
            // dropped.
            if (ParentPanel.ActiveSlot == this || ParentPanel.ActiveSlot == slotContr)
            {
                ParentPanel.ActiveSlot = null;
            }
            MainInventoryPanel = GameManager.LevelManager.Player.Interface.InventoryPanel;
            // The main panel is looked up again before its IsShowing flag is read.
            if (!MainInventoryPanel.IsShowing)
            {
                GameManager.LevelManager.Player.PlayerEquipmentController.UpdateItem();
            }
        }
    }
}
