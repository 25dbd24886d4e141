/*
 * Turns a raft grill into a timed cooker for one piece of raw fish, shark meat or potato at a
 * time. Starting takes one unit from the player's inventory, preferring fish, then shark meat,
 * then potato. It sets the cooking time from that item and shows its raw model over an active
 * bonfire, while the base class counts the time. When cooking is done, the grilled model appears;
 * using the grill again gives one cooked item and returns it to ReadyToStart.
 * SetProcessingItemName and SetProgressAmount restore a cook in progress.
 */
using Models.Items;
using UnityEngine;
using UnityEngine.AI;

namespace Controllers.CraftResources
{
    public class RaftInteractiveGrill : RaftInteractiveInTimeItemController
    {
        public GameObject RawFishObject;
        public GameObject GrilledFishObject;
        public GameObject PotatoObject;
        public GameObject GrilledPotatoObject;
        public GameObject BonfireObject;

        private ItemBase _currentItem;

        protected override void OnCreateItem()
        {
            base.OnCreateItem();
            RawFishObject.SetActive(false);
            GrilledFishObject.SetActive(false);
            PotatoObject.SetActive(false);
            GrilledPotatoObject.SetActive(false);
            BonfireObject.SetActive(false);

            // Default time before any item is chosen; SetItemToProcess replaces it for each item.
            MaxWorkTime = 30f;
        }

        /// <summary>
        /// Any one of the three raw resources in the inventory is enough to start.
        /// </summary>
        protected override bool CanStart()
        {
            var rawFishAmount = Player.Inventory.GetAmountResourceByName("raw_fish");
            var rawMeatAmount = Player.Inventory.GetAmountResourceByName("shark_raw_meat");
            var rawPotatoAmount = Player.Inventory.GetAmountResourceByName("raw_potato");
            return rawFishAmount > 0 || rawMeatAmount > 0 || rawPotatoAmount > 0;
        }

        protected override void OnStartProcess()
        {
            base.OnStartProcess();
            BonfireObject.SetActive(true);
            var rawFishAmount = Player.Inventory.GetAmountResourceByName("raw_fish");
            // Only the first available kind is used: one unit is removed, and the inventory and
            // quick slot panels are redrawn at once so the shown count drops.
            if (rawFishAmount > 0)
            {
                Player.Inventory.RemoveAmountResourceByName("raw_fish", 1);
                Player.Interface.InventoryPanel.Refresh();
                Player.Interface.QuickslotsPanel.Refresh();
                SetItemToProcess("raw_fish");
                return;
            }

            var rawMeatAmount = Player.Inventory.GetAmountResourceByName("shark_raw_meat");
            if (rawMeatAmount > 0)
            {
                Player.Inventory.RemoveAmountResourceByName("shark_raw_meat", 1);
                Player.Interface.InventoryPanel.Refresh();
                Player.Interface.QuickslotsPanel.Refresh();
                SetItemToProcess("shark_raw_meat");
                return;
            }

            var rawPotatoAmount = Player.Inventory.GetAmountResourceByName("raw_potato");
            if (rawPotatoAmount > 0)
            {
                Player.Inventory.RemoveAmountResourceByName("raw_potato", 1);
                Player.Interface.InventoryPanel.Refresh();
                Player.Interface.QuickslotsPanel.Refresh();
                SetItemToProcess("raw_potato");
            }
        }

        public override void SetProgressAmount(float amount)
        {
            // A fraction of the current MaxWorkTime becomes the elapsed time, so 0.5 with 30 s
            // gives 15 s. Because MaxWorkTime comes from the chosen item, SetProcessingItemName
            // should run first; a value of zero or less leaves the grill idle.
            if (amount > 0f)
            {
                CurrentWorkTime = MaxWorkTime * amount;
                ItemState = InteractiveItemState.Working;
                BonfireObject.SetActive(true);
            }
        }

        public override void SetProcessingItemName(string itemName)
        {
            // An empty saved name falls back to raw fish.
            if (string.IsNullOrEmpty(itemName))
            {
                itemName = "raw_fish";
            }
            SetItemToProcess(itemName);
        }

        public override string GetProcessingItemName()
        {
            // Reports the item only while cooking or finished, so an idle grill gives an empty
            // name.
            if (_currentItem != null && ItemState != InteractiveItemState.ReadyToStart)
                return _currentItem.Names[0];
            return string.Empty;
        }

        protected override void OnFinishProcess()
        {
            base.OnFinishProcess();
            BonfireObject.SetActive(false);
            RawFishObject.SetActive(false);
            PotatoObject.SetActive(false);

            // Only potato shows the grilled potato model; fish and shark meat both show grilled
            // fish.
            if (_currentItem.Names.Contains("raw_potato"))
            {
                GrilledPotatoObject.SetActive(true);
                GrilledFishObject.SetActive(false);
            }
            else
            {
                GrilledFishObject.SetActive(true);
                GrilledPotatoObject.SetActive(false);
            }
        }

        protected override void UseOnFinished()
        {
            base.UseOnFinished();
            // One cooked item matching the raw one is added as a single unit.
            if (_currentItem.Names.Contains("shark_raw_meat"))
            {
                Player.Inventory.Add(Models.FactoryManager.ItemHolderFactory.GetItem("shark_grilled_meat", 1));
            }
            if (_currentItem.Names.Contains("raw_fish"))
            {
                Player.Inventory.Add(Models.FactoryManager.ItemHolderFactory.GetItem("grilled_fish", 1));
            }
            if (_currentItem.Names.Contains("raw_potato"))
            {
                Player.Inventory.Add(Models.FactoryManager.ItemHolderFactory.GetItem("grilled_potato", 1));
            }

            GrilledFishObject.SetActive(false);
            GrilledPotatoObject.SetActive(false);
            // Returning to ReadyToStart lets the next Use start a new cook.
            ItemState = InteractiveItemState.ReadyToStart;
        }

        private void SetItemToProcess(string itemName)
        {
            _currentItem = Models.FactoryManager.ItemBasePool.GetItem(itemName);
            RawFishObject.SetActive(false);
            GrilledFishObject.SetActive(false);
            PotatoObject.SetActive(false);
            GrilledPotatoObject.SetActive(false);

            // Cooking times are 30 s for fish, 45 s for shark meat and 40 s for potato; shark meat
            // reuses the raw fish model. Any other name keeps the previous time and shows no raw
            // model.
            if (itemName == "raw_fish")
            {
                MaxWorkTime = 30f;
                RawFishObject.SetActive(true);
            }
            else if (itemName == "shark_raw_meat")
            {
                MaxWorkTime = 45f;
                RawFishObject.SetActive(true);
            }
            else if (itemName == "raw_potato")
            {
                MaxWorkTime = 40f;
                PotatoObject.SetActive(true);
            }
        }
    }
}
