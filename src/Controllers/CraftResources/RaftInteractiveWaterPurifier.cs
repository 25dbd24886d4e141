/*
 * Boils a can of raw water over a fire on a timer and hands back a can of clean water. Starting
 * consumes one raw-water can, lights the fire and shows the water; each update sets the water's
 * height from progress; finishing puts the fire out; using the finished purifier gives a clean
 * can, preferring the quick slots, and makes it ready again. SetProgressAmount restores a running
 * purifier from a progress fraction.
 */
using Controllers.World.Base;
using Models;
using Models.Items;
using UnityEngine;

namespace Controllers.CraftResources
{
    public class RaftInteractiveWaterPurifier : RaftInteractiveInTimeItemController
    {
        public Transform WaterObject;
        public GameObject BonfireObject;
        private ItemBase _currentItem;

        protected override void OnCreateItem()
        {
            base.OnCreateItem();
            WaterObject.gameObject.SetActive(false);
            BonfireObject.SetActive(false);
            MaxWorkTime = 30;
        }

        protected override bool CanStart()
        {
            var itemsCount = Player.Inventory.GetAmountResourceByName("tincan_raw_water");
            return itemsCount > 0;
        }

        protected override void OnStartProcess()
        {
            base.OnStartProcess();
            BonfireObject.SetActive(true);
            WaterObject.gameObject.SetActive(true);
            _currentItem = FactoryManager.ItemBasePool.GetItem("tincan_raw_water");
            Player.Inventory.RemoveAmountResourceByName("tincan_raw_water", 1);
            Player.Interface.InventoryPanel.Refresh();
            Player.Interface.QuickslotsPanel.Refresh();
            Player.PlayerEquipmentController.UpdateItem();

            MaxWorkTime = 30;
        }

        public override void SetProgressAmount(float amount)
        {
            if (amount > 0)
            {
                // Unlike the garden beds, this keeps the MaxWorkTime already set, 30 seconds after
                // OnCreateItem, so 0.5 restores the purifier 15 seconds in.
                CurrentWorkTime = MaxWorkTime * amount;
                ItemState = InteractiveItemState.Working;
                BonfireObject.SetActive(true);
                WaterObject.gameObject.SetActive(true);
                _currentItem = FactoryManager.ItemBasePool.GetItem("tincan_raw_water");
            }
        }

        protected override void OnFinishProcess()
        {
            base.OnFinishProcess();
            BonfireObject.SetActive(false);
        }

        protected override void UseOnFinished()
        {
            base.UseOnFinished();
            if (_currentItem.Names.Contains("tincan_raw_water"))
            {
                ItemHolder item = FactoryManager.ItemHolderFactory.GetItem("tincan_water", 1);
                // A clean can that fits in the quick slots goes there and both panels are redrawn;
                // otherwise it is added to the general inventory with no refresh here.
                if (Player.Inventory.TryAddToQuickSlots(item))
                {
                    Player.Interface.InventoryPanel.Refresh();
                    Player.Interface.QuickslotsPanel.Refresh();
                }
                else
                {
                    Player.Inventory.Add(item);
                }
                
                WaterObject.gameObject.SetActive(false);
            }
            // The purifier returns to ReadyToStart whether or not a raw-water can was recorded, so
            // it can always be started again.
            ItemState = InteractiveItemState.ReadyToStart;
        }

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);
            var scale = WaterObject.localScale;
            // Only the height follows progress, flat at 0 and full at 1, and this method sets it
            // whatever the current state is.
            scale.y = ProgressAmount;
            WaterObject.localScale = scale;
        }
    }
}
