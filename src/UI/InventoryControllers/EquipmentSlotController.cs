/*
 * Specializes an inventory slot for one clothing wear point. It stores its item in the matching
 * equipment field of the player's Controllers.Inventory instead of a numbered slot. Both the
 * ItemHolder property and drag-and-drop accept only ItemClothing whose WearPointType equals this
 * slot's WearPoint. WearPoint must be set before the property is used, and Inventory must be a
 * Controllers.Inventory, because the getter and setter cast to it.
 */
using Controllers.World.Base;
using Models.Items;
using UnityEngine;

namespace UI.InventoryControllers
{
    public class EquipmentSlotController : InventorySlotController
    {
        public InventoryPanel ParentPanel;
        public WearPoint WearPoint;
        
        /// <summary>
        /// A non-null value that is not clothing for this wear point is dropped silently and leaves
        /// the slot unchanged; null clears it.
        /// </summary>
        public override ItemHolder ItemHolder 
        {
            set
            {
                if (value != null)
                {
                    var clothing = value.Item as ItemClothing;
                    if (clothing != null && clothing.WearPointType == WearPoint)
                    {
                        SetCurrentItem(value);
                    }
                }
                else
                {
                    SetCurrentItem(null);
                }
            }

            get { return GetCurrentItem(); }
        }

        /// <summary>
        /// Head maps to HatSlot, Body to VestSlot, Legs to PantsSlot and Feet to BootsSlot; any
        /// other WearPoint returns null.
        /// </summary>
        public ItemHolder GetCurrentItem()
        {
            if (WearPoint == WearPoint.Head)
            {
                return ((Inventory as Controllers.Inventory).HatSlot);
            }
            else if (WearPoint == WearPoint.Body)
            {
                return ((Inventory as Controllers.Inventory).VestSlot);
            }
            else if (WearPoint == WearPoint.Legs)
            {
                return ((Inventory as Controllers.Inventory).PantsSlot);
            }
            else if (WearPoint == WearPoint.Feet)
            {
                return ((Inventory as Controllers.Inventory).BootsSlot);
            }

            return null;
        }
        
        /// <summary>
        /// Writes to the same field that GetCurrentItem reads; for a WearPoint outside the four
        /// handled values, nothing is stored.
        /// </summary>
        public void SetCurrentItem(ItemHolder itemHolder)
        {
            if (WearPoint == WearPoint.Head)
            {
                ((Inventory as Controllers.Inventory)).HatSlot = itemHolder;
            }
            else if (WearPoint == WearPoint.Body)
            {
                ((Inventory as Controllers.Inventory)).VestSlot = itemHolder;
            }
            else if (WearPoint == WearPoint.Legs)
            {
                ((Inventory as Controllers.Inventory)).PantsSlot = itemHolder;
            }
            else if (WearPoint == WearPoint.Feet)
            {
                ((Inventory as Controllers.Inventory)).BootsSlot = itemHolder;
            }
        }

        /// <summary>
        /// Stores the GameManager, slot id and inventory, takes the owning InventoryPanel from the
        /// player's interface, records the icon's starting height and hides the condition object if
        /// one is assigned.
        /// </summary>
        public override void Init(Controllers.GameManager gameManager, Controllers.InventoryBase inventory, int inventorySlotId)
        {
            GameManager = gameManager;
            InventorySlotId = inventorySlotId;
            Inventory = inventory;
            ParentPanel = gameManager.LevelManager.Player.Interface.InventoryPanel;
                
            StartImageHeight = ItemIcon.height;            
            if(ConditionObject != null)
                ConditionObject.SetActive(false);
        }
        
        protected override void AnotherSlotDropped(InventorySlotController slotContr)
        {
            // The dragged slot must hold an item, since its Item is read. Non-clothing and
            // clothing for another wear point are ignored.
            var clothing = slotContr.ItemHolder.Item as ItemClothing;
            if (clothing != null && clothing.WearPointType == WearPoint)
            {
                base.AnotherSlotDropped(slotContr);
            }
        }
    }
}
