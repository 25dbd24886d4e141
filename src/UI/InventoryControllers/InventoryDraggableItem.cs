/*
 * Fills the icon and amount label of a dragged inventory item from an ItemHolder.
 */
using System;
using Controllers.World.Base;
using NGUI.Scripts.UI;
using UI.HUD;
using UnityEngine;

namespace UI.InventoryControllers
{
    public class InventoryDraggableItem : MonoBehaviour
    {
        public UISprite IconSprite;
        public UILabel ItemAmountLabel;

        public void Init(ItemHolder itemHolder)
        {
            // Only stackable items show a count; other items get an empty label.
            if (itemHolder.Item.IsStackable)
            {
                ItemAmountLabel.text = itemHolder.Amount.ToString();
            }
            else
            {
                ItemAmountLabel.text = String.Empty;
            }

            IconSprite.spriteName = itemHolder.Item.Icon;
            // Passes the sprite's current height as both size arguments.
            GameHelper.SetSpriteSizeByHeight(IconSprite, IconSprite.height, IconSprite.height);
        }
    }
}
