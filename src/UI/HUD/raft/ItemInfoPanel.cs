/*
 * Shows the details of one item and lets the player either craft it or buy it, in the mode fixed
 * by Init. Init toggles the buy or craft widgets and binds the clickable bottom area to the
 * matching handler. ShowPanel then stores the item, fills in the icon, localized text, price and
 * up to three recipe rows, and colors the button by whether the action is possible. Buying checks
 * money and inventory room, deducts the price, adds the item or the contents of a package, and
 * records the purchase. Crafting hands the item to the player's CraftController, and Update polls
 * it so the recipe counts are refilled once the craft ends.
 */
using System;
using System.Collections.Generic;
using Controllers;
using Controllers.CraftResources;
using Models;
using Models.Items;
using NGUI.Scripts.Internal;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.UI;
using UI.Craft;
using UI.InventoryControllers;
using UnityEngine;

namespace UI.HUD.raft
{
    public class ItemInfoPanel : MonoBehaviour
    {
        public UISprite Icon;
        public UILabel ItemNameLabel;
        public UILabel Description;
        
        public ItemShopPriceWidget ShopPriceWidget;
        
        public UISprite CraftButton;
        public UISprite BuyButton;
        
        public GameObject BottomPartClickable;
        
        public ItemBase ShowedItem;

        /// <summary>
        /// FillView uses entries 0, 1 and 2 directly, so this list must hold at least three views.
        /// </summary>
        public List<ItemVIew> Views;
        public UIGrid RecipeViewsGrid;
        private GameManager _gameManager;
        private ItemBase _currentItem;
        private bool _asShop;
        /// <summary>
        /// Set when a craft is requested and cleared by Update once the CraftController has no
        /// current craft.
        /// </summary>
        private bool _craftStarted;
        public void Init(GameManager gameManager, bool asShop)
        {
            _asShop = asShop;
            _gameManager = gameManager;
            if (_asShop)
            {
                BuyButton.gameObject.SetActive(true);
                
                CraftButton.gameObject.SetActive(false);
                
                ShopPriceWidget.gameObject.SetActive(true);
                
                RecipeViewsGrid.gameObject.SetActive(false);

                // Assigning with = replaces any earlier click handler, so calling Init again
                // switches the mode instead of adding a second handler.
                UIEventListener.Get(BottomPartClickable.gameObject).onClick = OnBuyButtonClicked;
            }
            else
            {
                BuyButton.gameObject.SetActive(false);
                
                CraftButton.gameObject.SetActive(true);
                // Sets the text of the button's child named "Label"; that child must exist, or
                // Find returns null.
                CraftButton.transform.Find("Label").GetComponent<UILabel>().text = "制作";
                
                ShopPriceWidget.gameObject.SetActive(false);
                
                RecipeViewsGrid.gameObject.SetActive(true);
                
                UIEventListener.Get(BottomPartClickable.gameObject).onClick = OnCraftButtonClicked;
            }
        }

        public void ShowPanel(ItemBase item)
        {
            // _currentItem must be set before FillView, because FillView's price color check reads
            // _currentItem rather than its argument.
            _currentItem = item;
            FillView(item);
            gameObject.SetActive(true);

            CheckButtonColor(_asShop);
        }

        public void ClosePanel()
        {
            gameObject.SetActive(false);
        }

        private void OnCraftButtonClicked(GameObject go)
        {
            Debug.Log("killer--ItemInfoPanel--OnCraftButtonClicked");
            // Requests one unit. CheckButtonColor then recolors the button from CanStartCraft
            // against the new state.
            _gameManager.LevelManager.Player.CraftController.StartNewCraft(_currentItem, 1);
            _craftStarted = true;
            CheckButtonColor(_asShop);
        }

        private void Update()
        {
            if (_craftStarted)
            {
                // Polled each frame while the panel is active. When the craft ends, FillView runs
                // again so the have/need counts show the inventory after the craft.
                if (_gameManager.LevelManager.Player.CraftController.CurrentCraft == null)
                {
                    _craftStarted = false;
                    FillView(_currentItem);
                }
            }
        }
        
        private void OnBuyButtonClicked(GameObject go)
        {
            var player = _gameManager.LevelManager.Player;
            var isEnoughMoney = IsEnoughMoneyToBuyItem(_currentItem);
            // The result is null when the inventory lacks room for the item or for the package
            // contents.
            var fittingToInvItemsDict = GetFittingToInventoryItemsDict(_currentItem, 1);
            // Nothing changes unless both checks pass; the button is recolored either way.
            if (isEnoughMoney && fittingToInvItemsDict != null)
            {
                PayPriceForItem(_currentItem);
                foreach (var itemKey in fittingToInvItemsDict.Keys)
                {
                    AddItemToPlayerInventory(itemKey, fittingToInvItemsDict[itemKey]);
                }
                player.Interface.InventoryPanel.Refresh();
                // The first entry of Names is used as the item's identifier for both the network
                // record and the analytics event.
                _gameManager.NetworkService.WriteItemsPurchases(_currentItem.Names[0]);
                _gameManager.DataManager.Analytics.LogEvent("Buy", _currentItem.Names[0], _currentItem.Names[0],1);
            }
            CheckButtonColor(_asShop);
        }
        
        private void FillView(ItemBase item)
        {
            Icon.spriteName = item.Icon;
            ItemNameLabel.text = Localization.Get(item.LocalizedName).ToUpper();
            Description.text = Localization.Get(item.LocalizedDescription);
            if (_asShop)
            {
                ShopPriceWidget.PriceLabel.text = item.ShopPrice.Value.ToString();
                BuyButton.color = !IsEnoughMoneyToBuyItem(_currentItem) 
                    ? Color.red 
                    : Color.green;
            }
            // All three rows are hidden first, so rows from a previously shown item with a longer
            // recipe do not stay visible.
            Views[0].gameObject.SetActive(false);
            Views[1].gameObject.SetActive(false);
            Views[2].gameObject.SetActive(false);
            // If there is no recipe, the rows stay hidden and the grid is not repositioned.
            if (item.Recipe == null) return;
            var counter = 0;
            foreach (var kvPair in item.Recipe)
            {
                var forItem = FactoryManager.ItemBasePool.GetItem(kvPair.Key);
                Views[counter].Icon.spriteName = forItem.Icon;
                var amount = _gameManager.LevelManager.Player.Inventory.GetAmountResourceByName(kvPair.Key);
                // Shows the amount held over the amount needed. For example, holding 2 of a needed
                // 5 gives "2/5", colored red below.
                Views[counter].CountLabel.text = $"{amount}/{kvPair.Value}";
                if (amount < kvPair.Value)
                {
                    Views[counter].CountLabel.color = Color.red;
                }
                else
                {
                    Views[counter].CountLabel.color = Color.white;
                }
                Views[counter].gameObject.SetActive(true);
                // Stops after the third row. A recipe with four ingredients shows only the first
                // three the dictionary yields.
                if (counter == 2)
                {
                    counter++;
                    break;
                }
                counter++;
            }
            RecipeViewsGrid.Reposition();
        }
        
      
        
        private void CheckButtonColor(bool asShop)
        {
            if (asShop)
            {
                BuyButton.color = !IsEnoughMoneyToBuyItem(_currentItem) 
                    ? Color.red 
                    : Color.green;
            }
            else
            {
                // The button is green only when CanStartCraft for one unit returns Ok.
                CraftButton.color = _gameManager.LevelManager.Player.CraftController
                    .CanStartCraft(_currentItem, 1) == TryToStartCraftState.Ok 
                    ? Color.green 
                    : Color.red;
            }
        }
        
        private bool IsEnoughMoneyToBuyItem(ItemBase itemToBuy)
        {
            var moneyAmount = _gameManager.GameMoney.GetMoneyAmount();
            // The price must lie between zero and the current money, both ends included. With 100
            // money a price of 100 passes, while a price of -1 fails.
            return itemToBuy.ShopPrice.Value <= moneyAmount 
                    && itemToBuy.ShopPrice.Value >= 0;
        }

        private Dictionary<ItemBase, int> GetFittingToInventoryItemsDict(ItemBase item, int amount)
        {
            var player = _gameManager.LevelManager.Player;
            var itemsDictToAdd = new Dictionary<ItemBase, int>();
            // A package is expanded into its contained items, each looked up by name, so the room
            // check covers every piece rather than the package itself.
            if (item is ItemShopPackageOfItems itemPackage)
            {
                foreach (var kv in itemPackage.ItemsInPackage)
                {
                    itemsDictToAdd[FactoryManager.ItemBasePool.GetItem(kv.Key)] = kv.Value;
                }
            }
            else
            {
                itemsDictToAdd[item] = amount;
            }

            return !player.Inventory.IsEnoughPlaceForItems(itemsDictToAdd) ? null : itemsDictToAdd;
        }

        private void PayPriceForItem(ItemBase item)
        {
            var moneyAmount = _gameManager.GameMoney.GetMoneyAmount();
            var itemPrice = item.ShopPrice;
            // The same bounds as IsEnoughMoneyToBuyItem are checked again, so no deduction happens
            // when the price exceeds the balance.
            if (itemPrice.Value <= moneyAmount && itemPrice.Value >= 0)
            {
                moneyAmount -= itemPrice.Value;
                // Passes both the new balance and the signed change; with 250 money and a price of
                // 40, this writes 210 and -40.
                _gameManager.GameMoney.WriteMoney(moneyAmount, -itemPrice.Value);
            }
        }

        private void AddItemToPlayerInventory(ItemBase item, int amount)
        {
            var player = _gameManager.LevelManager.Player;
            player.Inventory.AddItemsPack(item, amount);
        }
    }
}
