/*
 * Info widget for the item chosen in an inventory slot: SetItem shows the item's icon, uppercased
 * localized name and localized description and enables the widget, or disables it for an empty
 * holder. GetCurrentItem returns the last value passed to SetItem, which slot clicks compare to
 * avoid setting the same holder again.
 */
using System;
using Controllers.World.Base;
using Models.Items;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UI.HUD;
using UnityEngine;

namespace UI.InventoryControllers
{
    public class UiSelectedSlotItemInfoWidget : UiBaseWidget
    {
        public UISprite ItemIcon;
        public UILabel ItemNameLabel;
        public UILabel ItemDescriptionLabel;

        /// <summary>
        /// Stored even when null, so GetCurrentItem reflects the last SetItem call.
        /// </summary>
        private ItemHolder _currentItem;

        protected override void OnInitialize()
        {
            Disable();
        }

        public void SetItem(ItemHolder itemHolder)
        {
            _currentItem = itemHolder;
            // A holder without an item is treated as empty and hides the widget.
            if (itemHolder != null && itemHolder.Item != null)
            {
                ItemIcon.spriteName = itemHolder.Item.Icon;
                // Icon resized to 120 height.
                GameHelper.SetSpriteSizeByHeight(ItemIcon, 120, 120);
                ItemNameLabel.text = Localization.Get(itemHolder.Item.LocalizedName).ToUpper();
                ItemDescriptionLabel.text = Localization.Get(itemHolder.Item.LocalizedDescription);
                Enable();
            }
            else
            {
                Disable();
            }
        }

        public ItemHolder GetCurrentItem()
        {
            return _currentItem;
        }
    }
}
