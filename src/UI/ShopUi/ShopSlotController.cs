/*
 * Shop slot for a single item, with a buy button and a buy-and-use button. Init fills the icon,
 * localized name, description and price, and shows buy-and-use only for consumable items. Both
 * buttons raise events that pass this slot to the subscriber, which reads SlotItem to act.
 */
using System;
using Controllers;
using Models;
using Models.Items;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace UI.ShopUi
{
    public class ShopSlotController : MonoBehaviour
    {
        public UISprite IconSprite;
        public UILabel NameLabel;
        public UILabel DescriptionLabel;
        public UILabel PriceLabel;
        public GameObject BuyButton;
        public GameObject BuyAndUseButton;

        public Action<ShopSlotController> OnSlotBuyClicked;
        public Action<ShopSlotController> OnSlotBuyAndUseClicked;

        public ItemBase SlotItem { get; protected set; }
        private GameManager _gameManager;

        public void Init(ItemBase item, GameManager gameManager)
        {
            _gameManager = gameManager;

            SlotItem = item;
            InitItemInfo();

            // Both handlers are added on each Init call rather than replaced.
            UIEventListener.Get(BuyButton).onClick += BuyClicked;
            UIEventListener.Get(BuyAndUseButton).onClick += BuyAndUseClicked;
        }

        private void InitItemInfo()
        {            
            IconSprite.spriteName = SlotItem.Icon;
            GameHelper.SetSpriteSizeByHeight(IconSprite, 132, 132);
            
            NameLabel.text = Localization.Get(SlotItem.LocalizedName);

            // An empty description key leaves the label with whatever text it already had.
            if (!string.IsNullOrEmpty(SlotItem.LocalizedDescription))
            {
                DescriptionLabel.text = Localization.Get(SlotItem.LocalizedDescription);
            }

            PriceLabel.text = SlotItem.ShopPrice.Value.ToString();
            // Non-consumable items hide buy-and-use, so OnSlotBuyAndUseClicked is raised only for
            // consumables.
            BuyAndUseButton.SetActive(SlotItem.IsConsumable);
        }

        public void BuyClicked(GameObject go)
        {            
            // With no subscriber, a click does nothing.
            if (OnSlotBuyClicked != null)
            {
                OnSlotBuyClicked(this);
            }
        }

        public void BuyAndUseClicked(GameObject go)
        {
            if (OnSlotBuyAndUseClicked != null)
            {
                OnSlotBuyAndUseClicked(this);
            }
        }
    }
}
