/*
 * Runs one timed craft at a time for the player. StartNewCraft checks inventory space and recipe
 * resources, creates a CurrentCraft and removes the recipe cost. Update is called from outside
 * with the frame delta; it advances the craft and, at full progress, adds the product to the
 * inventory and may update achievements. Standing at a workbench triples the speed coefficient,
 * and SetWorkbench and UnsetWorkbench keep a running craft's coefficient in step. Init must run
 * first because it fetches the player from the level manager.
 */
using System;
using System.Collections.Generic;
using Models;
using Models.CraftModels;
using Models.Items;
using Models.Interactive;
using UI.MainMenuControllers;
using UnityEngine;

namespace Controllers.CraftResources
{
    public class CraftController
    {
        /// <summary>
        /// Null when no craft is running; starting a craft replaces it.
        /// </summary>
        public Models.CraftModels.CurrentCraft CurrentCraft;
        private GameManager _gameManager;
        private PlayerViewController _player;

        /// <summary>
        /// Speed coefficients passed to CurrentCraft: 3 at a workbench, 1 otherwise.
        /// </summary>
        private const float WORKBENCH_CRAFT_TIME_MULTIPLIER = 3f;
        private const float STANDART_CRAFT_TIME_MULTIPLIER = 1f;

        public WorkbenchController CurrentWorkbench { get; private set; }

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _player = _gameManager.LevelManager.Player;
        }

        public void StartNewCraft(ItemBase item, int amountItems)
        {
            Debug.Log("killer--CraftController--StartNew");
            var tryToStartState = CanStartCraft(item, amountItems);
            // With no room the call returns silently; with too few resources the craft is set up
            // only inside the callback passed to StartWatchVideo, in the same steps as the direct
            // path below.
            if (tryToStartState == TryToStartCraftState.NoInventoryPlace) return;
            if (tryToStartState == TryToStartCraftState.NotEnoughResources)
            {
                MyGameManagerController.GetInstance().StartWatchVideo(() =>
                {                   
                    myItemBase = item;
                    myAmountItems = amountItems;
                    CurrentCraft = new CurrentCraft();
                    CurrentCraft.SetData(item.Names[0], amountItems); //here use item.Names[0]
                    if (CurrentWorkbench != null)
                    {
                        CurrentCraft.SpeedCoeff = WORKBENCH_CRAFT_TIME_MULTIPLIER;
                    }
                    PayCraftPrice();
                    OnCraftStarted();
                });
                return;
            }            
            // The item and amount are kept so that WatchVideoFinish can repeat this start.
            myItemBase = item;
            myAmountItems = amountItems;
            CurrentCraft = new CurrentCraft();
            CurrentCraft.SetData(item.Names[0], amountItems); //here use item.Names[0]
            if (CurrentWorkbench != null)
            {
                CurrentCraft.SpeedCoeff = WORKBENCH_CRAFT_TIME_MULTIPLIER;
            }
            PayCraftPrice();
            OnCraftStarted();
        }

        /// <summary>
        /// Recreates a craft from its stored start time without paying the recipe again; the
        /// coefficient defaults to the non-workbench value.
        /// </summary>
        public void ResumeOldCraft(string itemName, int amount, DateTime startTime, float speedCoeff = STANDART_CRAFT_TIME_MULTIPLIER)
        {
            CurrentCraft = new CurrentCraft();
            CurrentCraft.SetData(itemName, amount);
            CurrentCraft.SetStartTime(startTime, speedCoeff);
        }

        public void CancelCraft()
        {
            // Refunds each recipe entry times the craft amount as new item holders, then drops the
            // craft; with no craft it does nothing.
            if (CurrentCraft != null)
            {
                foreach (var kvp in CurrentCraft.Item.Recipe)
                {
                    _player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem(kvp.Key, kvp.Value * CurrentCraft.ItemAmount));
                }
                CurrentCraft = null;
            }
        }

        public virtual TryToStartCraftState CanStartCraft(ItemBase item, int amountItems)
        {
            // if there is enough place for new items in inventory
            var inventory = _player.Inventory;
            // Space for the product is checked before any resource is counted, so a full inventory
            // reports NoInventoryPlace even when resources are also short.
            if (!inventory.IsEnoughPlaceForItems(new Dictionary<ItemBase, int>()
            {
                {item, amountItems}
            }))
            {
                return TryToStartCraftState.NoInventoryPlace;
            }

            var recipe = item.Recipe;
            if (recipe != null && recipe.Count > 0)
            {
                foreach (var kvp in item.Recipe)
                {
                    // Each entry's per-item amount times the craft count is rounded up to a whole
                    // number before it is compared with the inventory.
                    if (_player.Inventory.GetAmountResourceByName(kvp.Key) < Mathf.CeilToInt(kvp.Value * amountItems))
                        return TryToStartCraftState.NotEnoughResources;
                }
                return TryToStartCraftState.Ok;
            }

            // An item with a null or empty recipe can always start.
            return TryToStartCraftState.Ok;
        }

        void OnCraftStarted()
        {
        }

        void OnCraftFinished()
        {
            // The product is added first; achievement checks go by the item's names, with Wood
            // Plank adding the crafted amount toward one achievement and Well unlocking another.
            _player.Inventory.AddItemsPack(CurrentCraft.Item, CurrentCraft.ItemAmount);
            if (CurrentCraft.Item.Names.Contains("Wood Plank"))
            {
                _gameManager.DataManager.SocialManager.AchievementsController.Increment(AchievementType.Workman, CurrentCraft.ItemAmount);
            }
            else if (CurrentCraft.Item.Names.Contains("Well"))
            {
                _gameManager.DataManager.SocialManager.AchievementsController.Unlock(AchievementType.Watermage);
            }
            // The inventory and quick slots are refreshed before CurrentCraft is cleared, which
            // ends the craft.
            _player.Inventory.NeedsRefresh = true;
            _player.Interface.QuickslotsPanel.Refresh();
            CurrentCraft = null;
        }

        void PayCraftPrice()
        {
            foreach (var kvp in CurrentCraft.Item.Recipe)
            {
                // Recipe keys are item names, resolved through the item pool for removal.
                _player.Inventory.RemoveAmountResource(FactoryManager.ItemBasePool.GetItem(kvp.Key), kvp.Value * CurrentCraft.ItemAmount);
            }
            _player.Inventory.NeedsRefresh = true;
            _player.Interface.QuickslotsPanel.Refresh();
        }

        private ItemBase myItemBase;
        private int myAmountItems;

        public void Update(float deltaTime)
        {
            if (CurrentCraft != null)
            {
                CurrentCraft.Update(deltaTime);
                // Completion is checked right after the advance, so the product arrives in the
                // same call in which progress reaches 1.
                if (CurrentCraft.GetTotalProgress() >= 1f)
                {
                    OnCraftFinished();
                }
            }
        }

        public void SetWorkbench(WorkbenchController workbenchController)
        {
            // Only the first workbench is kept; entering another while one is set is ignored.
            if (CurrentWorkbench == null)
            {
                CurrentWorkbench = workbenchController;
                _player.Interface.MainHud.EnableWorkbenchMarker(true);

                if (CurrentCraft != null)
                {
                    CurrentCraft.SpeedCoeff = WORKBENCH_CRAFT_TIME_MULTIPLIER;
                }
            }
        }

        public void UnsetWorkbench(WorkbenchController workbenchController)
        {
            // Only the workbench that was set can clear itself, so leaving a second, overlapping
            // one has no effect.
            if (CurrentWorkbench == workbenchController)
            {
                CurrentWorkbench = null;
                _player.Interface.MainHud.EnableWorkbenchMarker(false);

                if (CurrentCraft != null)
                {
                    CurrentCraft.SpeedCoeff = STANDART_CRAFT_TIME_MULTIPLIER;
                }
            }

        }

        /// <summary>
        /// Starts a craft from the item and amount stored by the last StartNewCraft call, so it
        /// needs such a call first.
        /// </summary>
        public void WatchVideoFinish()
        {
            Debug.Log("killer--CraftController--WatchVideoFinish");

            CurrentCraft = new CurrentCraft();
            CurrentCraft.SetData(myItemBase.Names[0], myAmountItems); //here use item.Names[0]
            if (CurrentWorkbench != null)
            {
                CurrentCraft.SpeedCoeff = WORKBENCH_CRAFT_TIME_MULTIPLIER;
            }
            PayCraftPrice();
            OnCraftStarted();
        }

        public void StartWatchVideo(Action action)
        {
            MyGameManagerController.GetInstance().StartWatchVideo(action);
        }
    }
}
