/*
 * Grows a palm from a palm seed on a timer, then lets the player harvest it by hitting it.
 * Starting takes one seed and refreshes the inventory, quick slots and held item, and the palm
 * scales up as progress rises. Once finished, each hit hands out one batch from a fixed stock in
 * _itemsInside, coconuts first, then wood, then seaweed, and the hit after the stock runs out
 * resets the bed to empty.
 */
using System.Collections.Generic;
using Controllers.World.Base;
using Models;
using Models.Items;
using UnityEngine;

namespace Controllers.CraftResources
{
    public class RaftInteractiveTreeGardenBed : RaftInteractiveInTimeItemController
    {
        public GameObject PalmObject;
        private Vector3 _initPlantScale;
        /// <summary>
        /// Remaining harvest stock by item name; it is refilled to 3 coconuts, 6 wood and 4 seaweed
        /// on every start, restore and reset.
        /// </summary>
        private readonly Dictionary<string, int> _itemsInside = new Dictionary<string, int>();
        private ItemBase _currentItem;

        protected override void OnCreateItem()
        {
            base.OnCreateItem();
            PalmObject.SetActive(false);
            _initPlantScale = PalmObject.transform.localScale;
            // Both start paths replace this 30 with 600 seconds, so a planted palm grows for ten
            // minutes.
            MaxWorkTime = 30;
        }

        private void ResetToStart()
        {
            _itemsInside["coconut"] = 3;
            _itemsInside["wood"] = 6;
            _itemsInside["seaweed"] = 4;
            PalmObject.SetActive(false);
            ItemState = InteractiveItemState.ReadyToStart;
        }

        public override void SetProgressAmount(float amount)
        {
            if (amount > 0)
            {
                // Setup runs again here so the palm is hidden and its scale re-read before the
                // restored state below is applied.
                OnCreateItem();
                _itemsInside["coconut"] = 3;
                _itemsInside["wood"] = 6;
                _itemsInside["seaweed"] = 4;
                _currentItem = FactoryManager.ItemBasePool.GetItem("palm_seed");
                MaxWorkTime = 10 * 60;
                // For example, an amount of 0.25 restores the palm 150 of its 600 seconds in.
                CurrentWorkTime = amount * MaxWorkTime;
                PalmObject.SetActive(true);
                ItemState = InteractiveItemState.Working;
            }
        }

        protected override bool CanStart()
        {
            var itemsCount = Player.Inventory.GetAmountResourceByName("palm_seed");
            return itemsCount > 0;
        }

        protected override void OnStartProcess()
        {
            base.OnStartProcess();
            PalmObject.SetActive(true);
            
            Player.Inventory.RemoveAmountResourceByName("palm_seed", 1);
            _currentItem = FactoryManager.ItemBasePool.GetItem("palm_seed");
            MaxWorkTime = 10 * 60;
            Player.Interface.InventoryPanel.Refresh();
            Player.Interface.QuickslotsPanel.Refresh();
            Player.PlayerEquipmentController.UpdateItem();

            _itemsInside["coconut"] = 3;
            _itemsInside["wood"] = 6;
            _itemsInside["seaweed"] = 4;
        }

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);
            if (ItemState == InteractiveItemState.Working)
            {
                PalmObject.transform.localScale = _initPlantScale * (ProgressAmount + 0.1f);
            }
        }

        public override void OnHit(PlayerViewController player)
        {
            base.OnHit(player);
            if (ItemState == InteractiveItemState.Finished)
            {
                if (_itemsInside["coconut"] > 0)
                {
                    _itemsInside["coconut"]--;
                    player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("coconut", 1));
                }
                else if (_itemsInside["wood"] > 0)
                {
                    // Wood is taken three at a time and seaweed two at a time, so 6 wood and 4
                    // seaweed last two hits each; with 3 coconuts that makes seven paying hits,
                    // and the eighth hit resets the bed.
                    _itemsInside["wood"] -= 3;
                    player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("wood", 3));
                }
                else if (_itemsInside["seaweed"] > 0)
                {
                    _itemsInside["seaweed"] -= 2;
                    player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("seaweed", 2));
                }
                else
                {
                    ResetToStart();
                }
            }
        }

        protected override void OnFinishProcess()
        {
            base.OnFinishProcess();
        }

        protected override void UseOnFinished()
        {
            base.UseOnFinished();
        }
    }
}
