/*
 * Shop slot for a pack of items. It shows the pack's icon, upper-cased localized name and price,
 * plus one part view per item in the pack with that item's icon and amount. A click on the buy
 * button only raises OnSlotBuyClicked with this slot, leaving the purchase to whoever subscribed.
 */
using System;
using Controllers;
using Models;
using Models.Items;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace UI.ShopUi
{
    public class ShopPackSlotController : MonoBehaviour
    {
        public UISprite IconSprite;
        public UILabel NameLabel;
        public UILabel PriceLabel;
        public UIGrid ItemsGrid;
        public GameObject BuyButton;        

        public ItemBase SlotItem { get; protected set; }
        private GameManager _gameManager;

        public Action<ShopPackSlotController> OnSlotBuyClicked;

        public void Init(ItemBase item, GameManager gameManager)
        {
            _gameManager = gameManager;

            SlotItem = item;
            InitItemInfo();

            // The handler is added, not replaced, so each extra Init call adds another listener on
            // the same button.
            UIEventListener.Get(BuyButton).onClick += BuyClicked;
        }

        private void InitItemInfo()
        {                        
            IconSprite.spriteName = SlotItem.Icon;
            GameHelper.SetSpriteSizeByHeight(IconSprite, 158, 206);

            NameLabel.text = Localization.Get(SlotItem.LocalizedName).ToUpper();            

            PriceLabel.text = SlotItem.ShopPrice.Value.ToString();

            // SlotItem must be a package; for any other item type the as-cast gives null and the
            // loop throws.
            var packageItem = (SlotItem as ItemShopPackageOfItems);
            int i = 0;
            foreach (var itemInPackage in packageItem.ItemsInPackage)
            {
                GameObject shopItemPackagePart = GameResourcesManager.AddChildFromReference(ItemsGrid.gameObject, "ShopItemPackagePart");
                shopItemPackagePart.name = "slot_" + i;                
                ShopItemPackagePart shopItemPackagePartView = shopItemPackagePart.GetComponent<ShopItemPackagePart>();
                // Each package entry maps an item key to an amount, and the key is resolved
                // through the item pool to get the icon.
                ItemBase itemBase = FactoryManager.ItemBasePool.GetItem(itemInPackage.Key);
                shopItemPackagePartView.Initialize(itemBase.Icon, itemInPackage.Value);
                i++;
            }
            ItemsGrid.Reposition();            
        }

        public void BuyClicked(GameObject go)
        {            
            if (OnSlotBuyClicked != null)
            {
                OnSlotBuyClicked(this);
            }
        }
    }
}
