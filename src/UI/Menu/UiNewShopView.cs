/*
 * Runs the shop window in two modes: a grid of in-app currency slots and a grid of item package
 * slots. Two buttons switch the modes, and the window starts in currency mode. Init prepares the
 * in-app currency data before building the currency slots, then shows the balance and keeps it
 * current through GameMoney.OnMoneyChanged until OnDestroy unsubscribes. Buying a package checks
 * the price against the balance and checks inventory space for its contents. Only when both checks
 * pass is the price paid, the contents added, the inventory panel refreshed and the purchase
 * reported.
 */
using NGUI.Scripts.Internal;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.UI;
using UnityEngine;
using System.Collections.Generic;
using Controllers;
using Models;
using Models.Items;
using UI.ShopUi;

namespace UI.Menu
{
    public class UiNewShopView : UIView
    {
        public GameObject MoneyModeButton;
        public GameObject ItemsModeButton;
        public UILabel MoneyBalanceLabel;
        public GameObject WatchAdButton;
        public GameObject CloseWindowBackground;
        public GameObject CloseWindowButton;
        public GameObject ContentGrid;
        public UIGrid PacksGrid;
        private bool _moneyMode;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);

            // Called before InitInappSlots, which reads MoneyItems from the same controller.
            GameManager.ShopManager.InAppController.InitializeCurrencyDepensiveData();

            MoneyBalanceLabel.text = GameManager.GameMoney.GetMoneyAmount().ToString();

            GameManager.GameMoney.OnMoneyChanged += OnMoneyChanged;

            InitInappSlots();
            InitPackSlots();

            UIEventListener.Get(WatchAdButton).onClick += WatchAdClicked;
            UIEventListener.Get(CloseWindowButton).onClick += CloseWindow;
            UIEventListener.Get(CloseWindowBackground).onClick += CloseWindow;

            UIEventListener.Get(MoneyModeButton).onClick += OnMoneyModeClicked;
            UIEventListener.Get(ItemsModeButton).onClick += OnItemsModeClicked;

            SetMoneyMode(true);
        }

        private void OnMoneyChanged(int money)
        {
            MoneyBalanceLabel.text = money.ToString();
        }

        /// <summary>
        /// Unsubscribing here stops GameMoney from calling into this view after CloseWindow
        /// destroys it.
        /// </summary>
        private void OnDestroy()
        {
            GameManager.GameMoney.OnMoneyChanged -= OnMoneyChanged;
        }

        private void OnMoneyModeClicked(GameObject go)
        {
           SetMoneyMode(true);
        }

        private void OnItemsModeClicked(GameObject go)
        {
            SetMoneyMode(false);
        }

        /// <summary>
        /// Exactly one of the two grids is active at a time: true shows the currency slots and
        /// false shows the packages.
        /// </summary>
        public void SetMoneyMode(bool moneyMode)
        {
            _moneyMode = moneyMode;

            if (_moneyMode)
            {
                ContentGrid.SetActive(true);
                PacksGrid.gameObject.SetActive(false);
            }
            else
            {
                ContentGrid.SetActive(false);
                PacksGrid.gameObject.SetActive(true);
            }
        }

        private void InitInappSlots()
        {
            var shopItems = GameManager.ShopManager.InAppController.MoneyItems;

            for (int i = 0; i < shopItems.Count; i++)
            {
                var slot = GameResourcesManager.AddChildFromReference(ContentGrid, "ShopInappSlot");
                // Slots are named by position in the order of the items, for example slot_0,
                // slot_1.
                slot.name = "slot_" + i;

                var sc = slot.GetComponent<ShopIapSlotController>();
                sc.Init(GameManager, shopItems[i]);
            }

            ContentGrid.GetComponent<UIGrid>().Reposition();
        }

        private void InitPackSlots()
        {
            int ind = 0;

            foreach (var package in Controllers.ModelsManager.ModelsData.ShopItems)
            {
                var slot = GameResourcesManager.AddChildFromReference(PacksGrid.gameObject, "ShopItemPackageSlot");
                slot.name = "slot_" + ind;
                var sc = slot.GetComponent<ShopPackSlotController>();
                sc.Init(package.Value, GameManager);
                // Each package slot reports its buy click back to OnPackBuyClicked.
                sc.OnSlotBuyClicked += OnPackBuyClicked;
                ind++;
            }

            PacksGrid.Reposition();
        }

        private void OnPackBuyClicked(ShopPackSlotController slot)
        {
            // The slot item is treated as a package; its first name identifies the purchase in the
            // network report and the analytics event below.
            var item = slot.SlotItem as ItemShopPackageOfItems;
            var player = GameManager.LevelManager.Player;

            bool haveEnoughMoney = IsEnoughMoneyToBuyItem(item);
            var itemsForInventory = GetFittingToInventoryItemsDict(item, 1);

            // Both checks run before anything is paid or added, so a failed check changes neither
            // the balance nor the inventory.
            if (haveEnoughMoney && itemsForInventory != null)
            {
                PayPriceForItem(item);

                foreach (var itemPair in itemsForInventory)
                {
                    AddItemToPlayerInventory(itemPair.Key, itemPair.Value);
                }

                player.Interface.InventoryPanel.Refresh();
                GameManager.NetworkService.WriteItemsPurchases(item.Names[0]);

                GameManager.DataManager.Analytics.LogEvent("Buy", item.Names[0], item.Names[0], 1);
            }
        }

        private bool IsEnoughMoneyToBuyItem(ItemBase itemToBuy)
        {
            var gameMoney = GameManager.GameMoney.GetMoneyAmount();

            // Rejects negative prices as well as prices above the balance: with a balance of 250,
            // a price of 100 passes and a price of 300 fails.
            return itemToBuy.ShopPrice.Value <= gameMoney && itemToBuy.ShopPrice.Value >= 0;
        }

        private Dictionary<ItemBase, int> GetFittingToInventoryItemsDict(ItemBase item, int amount)
        {
            var player = GameManager.LevelManager.Player;
            var itemsDict = new Dictionary<ItemBase, int>();

            if (item is ItemShopPackageOfItems)
            {
                var package = item as ItemShopPackageOfItems;
                var packageItems = package.ItemsInPackage;

                foreach (var itemAmountPair in packageItems)
                {
                    // A package is expanded into its contents, and each key is resolved to an
                    // ItemBase from the pool with its amount; any other item maps to itself with
                    // the given amount.
                    itemsDict[FactoryManager.ItemBasePool.GetItem(itemAmountPair.Key)] = itemAmountPair.Value;
                }
            }
            else
            {
                itemsDict[item] = amount;
            }

            // Null means the inventory cannot hold the whole set, which the caller treats as a
            // failed purchase.
            if (!player.Inventory.IsEnoughPlaceForItems(itemsDict))
                return null;

            return itemsDict;
        }

        private void PayPriceForItem(ItemBase item)
        {
            var gameMoney = GameManager.GameMoney.GetMoneyAmount();
            var pricesToBuy = item.ShopPrice.Value;

            // Repeats the price check; with a balance of 250 and a price of 100, it writes 150
            // along with a change of -100.
            if (pricesToBuy <= gameMoney && pricesToBuy >= 0)
            {
                gameMoney -= pricesToBuy;
                GameManager.GameMoney.WriteMoney(gameMoney, -pricesToBuy);
            }
        }

        private void AddItemToPlayerInventory(ItemBase item, int amount)
        {
            var player = GameManager.LevelManager.Player;
            player.Inventory.AddItemsPack(item, amount);
        }

        private void WatchAdClicked(GameObject go)
        {
            GameManager.AdPlayer.PlayAd();
        }

        private void CloseWindow(GameObject go)
        {
            // Any ad started through WatchAdClicked is stopped before the window is destroyed.
            GameManager.AdPlayer.StopAd();
            Destroy(gameObject);
        }
    }
}
