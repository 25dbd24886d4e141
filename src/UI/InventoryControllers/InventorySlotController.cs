/*
 * Shows one inventory slot and handles the drag, drop and click messages that move, swap or merge
 * items between slots. The slot stores no item of its own: ItemHolder reads and writes an entry of
 * the bound inventory at InventorySlotId, so Init must run before anything else. UpdateView
 * redraws the icon, amount, category icon and condition bar from that holder, or blanks them when
 * the slot is empty. A drag spawns a temporary child copy of the item and hides the slot's own
 * view until the drag ends. Dropping another slot onto this one merges equal stackable items and
 * otherwise swaps the two holders.
 */
using System;
using System.Collections.Generic;
using Controllers;
using Controllers.World.Base;
using Models.Items;
using NGUI.Scripts.UI;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UI.InventoryControllers
{
    public class InventorySlotController : MonoBehaviour
    {
        public UILabel ItemAmountLabel;
        public UISprite ItemIcon;
        public UISprite CategoryIcon;
        public GameObject ConditionObject;
        public UISprite ConditionSprite;

        /// <summary>
        /// Index into the bound inventory's slot array; fixed by Init.
        /// </summary>
        public int InventorySlotId { get; protected set; }
        public InventoryBase Inventory { get; protected set; }
        /// <summary>
        /// Virtual so a subclass can map the same id onto other storage, as QuickSlotController
        /// does with the quick slot array.
        /// </summary>
        public virtual ItemHolder ItemHolder
        {
            get { return Inventory.Slots[InventorySlotId]; }
            set { Inventory.Slots[InventorySlotId] = value; }
        }

        protected GameManager GameManager;
        protected GameObject DragObject;
        /// <summary>
        /// Icon height captured in Init, so later redraws resize every icon back to the same
        /// height.
        /// </summary>
        protected int StartImageHeight;
        protected InventoryPanel MainInventoryPanel;

        /// <summary>
        /// Must run before UpdateView or any drag event, because ItemHolder and the drag math
        /// dereference the fields set here.
        /// </summary>
        public virtual void Init(GameManager gameManager, InventoryBase inventory, int inventorySlotId)
        {
            GameManager = gameManager;
            InventorySlotId = inventorySlotId;
            Inventory = inventory;

            MainInventoryPanel = GameManager.LevelManager.Player.Interface.InventoryPanel;

            // Read before any UpdateView call, which resizes the icon.
            StartImageHeight = ItemIcon.height;
            if (ConditionObject != null)
            {
                ConditionObject.SetActive(false);
            }
        }

        /// <summary>
        /// Redraws from whatever holder the inventory currently has at this index, so call it after
        /// any change to that entry.
        /// </summary>
        public void UpdateView()
        {
            if (ItemHolder != null)
            {
                ItemIcon.enabled = true;
                ItemIcon.spriteName = ItemHolder.Item.Icon;
                if (!string.IsNullOrEmpty(ItemHolder.Item.CategoryIcon))
                {
                    CategoryIcon.gameObject.SetActive(true);
                    CategoryIcon.spriteName = ItemHolder.Item.CategoryIcon;
                    GameHelper.SetSpriteSizeByHeight(CategoryIcon, 40, 40);
                }
                else
                {
                    CategoryIcon.gameObject.SetActive(false);
                }

                // Only stackable items show a count; others show a blank label even when Amount is
                // above one.
                if (ItemHolder.Item.IsStackable)
                {
                    ItemAmountLabel.text = ItemHolder.Amount.ToString();
                }
                else
                {
                    ItemAmountLabel.text = string.Empty;
                }

                GameHelper.SetSpriteSizeByHeight(ItemIcon, StartImageHeight, StartImageHeight);

                if (ConditionObject != null)
                {
                    // The breakable test comes first, so a breakable fluid can shows its condition
                    // rather than its fluid level.
                    if (ItemHolder.Item.IsBreakable)
                    {
                        ConditionObject.SetActive(true);
                        ConditionSprite.fillAmount = ItemHolder.Condition / ItemHolder.Item.MaxConditionPoints;
                    }
                    else if (ItemHolder.Item is ItemFluidCan)
                    {
                        ConditionObject.SetActive(true);
                        ConditionSprite.fillAmount = ItemHolder.FluidAmount
                            / (ItemHolder.Item as ItemFluidCan).CanVolume;
                    }
                    else
                    {
                        ConditionObject.SetActive(false);
                    }
                }
            }
            else
            {
                // A null holder falls through to the same blanking used while the item is being
                // dragged.
                ClearView();
            }
        }

        private void InstantiateDragObject()
        {
            // The copy is parented to this slot, so resetting local position and scale puts it
            // exactly over the slot at normal size.
            DragObject = GameResourcesManager.AddChildFromReference(gameObject, "InventoryDraggableItem");
            DragObject.transform.localPosition = Vector3.zero;
            DragObject.transform.localScale = Vector3.one;
            var view = DragObject.GetComponent<InventoryDraggableItem>();
            view.Init(ItemHolder);
        }

        private void ClearView()
        {
            ItemIcon.enabled = false;
            ItemAmountLabel.text = string.Empty;
            if (CategoryIcon.gameObject != null)
            {
                CategoryIcon.gameObject.SetActive(false);
            }
            if (ConditionObject != null)
            {
                ConditionObject.SetActive(false);
            }
        }

        #region DragAndDropEvents
        /// <summary>
        /// Clears the selected item info even for an empty slot, then hides this slot's view so
        /// only the dragged copy is visible.
        /// </summary>
        private void OnDragStart()
        {
            ClearItemInfoData();
            if (ItemHolder == null) return;
            InstantiateDragObject();
            ClearView();
        }

        /// <summary>
        /// NGUI gives the delta in screen pixels; pixelSizeAdjustment converts it to UI units, so a
        /// 10 px move with an adjustment of 2 shifts the copy by 20 units.
        /// </summary>
        private void OnDrag(Vector2 delta)
        {
            if (ItemHolder == null) return;
            float multiplyer = GameManager.DisplayManager.UIRoot.pixelSizeAdjustment;
            Vector3 newDragObjPosition = DragObject.transform.localPosition;
            newDragObjPosition.x += delta.x * multiplyer;
            newDragObjPosition.y += delta.y * multiplyer;
            DragObject.transform.localPosition = newDragObjPosition;
        }

        /// <summary>
        /// UpdateView here shows the holder after any drop, which may differ from the one that was
        /// dragged.
        /// </summary>
        private void OnDragEnd()
        {
            if (ItemHolder == null) return;
            Destroy(DragObject);
            UpdateView();
        }

        /// <summary>
        /// go is the object being dragged; nothing happens unless it carries a slot controller that
        /// holds an item.
        /// </summary>
        private void OnDrop(GameObject go)
        {
            var slotContr = go.GetComponent<InventorySlotController>();
            if (slotContr != null && slotContr.ItemHolder != null)
            {
                AnotherSlotDropped(slotContr);
            }
        }
        #endregion

        private void OnClick()
        {
            // Skips the widget update when the same holder is already shown.
            if (MainInventoryPanel != null && MainInventoryPanel.SelectedItemInfoWidget.GetCurrentItem() != ItemHolder)
            {
                MainInventoryPanel.SelectedItemInfoWidget.SetItem(ItemHolder);
            }
        }

        protected virtual void AnotherSlotDropped(InventorySlotController slotContr)
        {
            // Reference equality of the two inventories decides whether Remove is called on this
            // inventory or on the source's.
            if (slotContr.Inventory == Inventory)
            {
                MoveInsideInventory(slotContr);
            }
            else
            {
                MoveFromAnotherInventory(slotContr);
            }
        }

        protected void MoveInsideInventory(InventorySlotController slotContr)
        {
            // Merge path, e.g. 5 arrows dropped on 3 arrows leaves 8 here and an empty source
            // slot; the null check is needed because IsSameStackType dereferences this holder.
            if (ItemHolder != null && IsSameStackType(ItemHolder, slotContr.ItemHolder))
            {
                ItemHolder.Amount += slotContr.ItemHolder.Amount;
                Inventory.Remove(slotContr.ItemHolder);
                slotContr.ItemHolder = null;
                UpdateView();
                slotContr.UpdateView();
            }
            else
            {
                // Swap path: the source holder is saved first because the next line overwrites it.
                var itemHolder = slotContr.ItemHolder;
                slotContr.ItemHolder = ItemHolder;
                ItemHolder = itemHolder;
                slotContr.UpdateView();
                UpdateView();
            }

        }
        /// <summary>
        /// Same merge or swap as MoveInsideInventory, except a merged holder is removed from the
        /// source slot's own inventory.
        /// </summary>
        protected void MoveFromAnotherInventory(InventorySlotController slotContr)
        {
            if (ItemHolder != null && IsSameStackType(ItemHolder, slotContr.ItemHolder))
            {
                ItemHolder.Amount += slotContr.ItemHolder.Amount;
                slotContr.Inventory.Remove(slotContr.ItemHolder);
                slotContr.ItemHolder = null;
                UpdateView();
                slotContr.UpdateView();
            }
            else
            {
                // When this slot is empty the swap moves null into the source slot, emptying it.
                var itemHolder = ItemHolder;
                ItemHolder = slotContr.ItemHolder;
                slotContr.ItemHolder = itemHolder;
                slotContr.UpdateView();
                UpdateView();
            }
        }

        /// <summary>
        /// Treats holders as one stack when the second item's first name is among the first item's
        /// names and the first item is stackable.
        /// </summary>
        private bool IsSameStackType(ItemHolder itemHolder1, ItemHolder itemHolder2)
        {
            return itemHolder1.Item.Names.Contains(itemHolder2.Item.Names[0]) & itemHolder1.Item.IsStackable;
        }

        /// <summary>
        /// Deselects the item info widget; the panel is optional, so a null panel is skipped.
        /// </summary>
        private void ClearItemInfoData()
        {
            if (MainInventoryPanel != null)
            {
                MainInventoryPanel.SelectedItemInfoWidget.SetItem(null);
            }
        }
    }   
}
