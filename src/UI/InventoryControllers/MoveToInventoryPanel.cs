/*
 * Dialog for moving all or part of a slot's stack into another slot, with the amount chosen on a
 * scroll bar. Show stores the source holder and both slots and fills the icon, name and
 * description; Update shows the chosen amount every frame. OnOkClicked applies the move, redraws
 * both slots, asks the player's equipment controller to update and hides the dialog. Initialize
 * must be called first, because OnOkClicked uses the stored game manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Controllers;
using Controllers.World.Base;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UI.InventoryControllers
{
    public class MoveToInventoryPanel : MonoBehaviour
    {
        public UISprite IconSprite;
        public UILabel ItemNameLabel;
        public UILabel ItemDescriptionLabel;
        public UILabel AmountLabel;
        public UIScrollBar ScrollBar;

        public GameObject RootObject;

        private GameManager _gameManager;
        /// <summary>
        /// Source holder captured at Show; used for the amount label and the amount to move.
        /// </summary>
        private ItemHolder _item;
        private InventorySlotController _sourceSlot;
        private InventorySlotController _destSlot;

        private int _startImageHeight;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        public void Show(InventorySlotController sourceSlot, InventorySlotController destSlot)
        {
            _item = sourceSlot.ItemHolder;
            _sourceSlot = sourceSlot;
            _destSlot = destSlot;

            IconSprite.spriteName = _item.Item.Icon;
            _startImageHeight = IconSprite.height;
            GameHelper.SetSpriteSizeByHeight(IconSprite, _startImageHeight, 0);
            ItemNameLabel.text = Localization.Get(_item.Item.LocalizedName);
            ItemDescriptionLabel.text = Localization.Get(_item.Item.LocalizedDescription);

            RootObject.SetActive(true);
        }

        public void Hide()
        {
            RootObject.SetActive(false);
        }

        private void Update()
        {
            if (_item != null)
            {
                // The cast truncates, e.g. a bar at 0.5 over 7 items shows "3 / 7".
                AmountLabel.text = ((int) (ScrollBar.value*_item.Amount)) + " / " + _item.Amount;
            }
        }

        public void OnOkClicked()
        {
            if (_item != null)
            {
                // Same formula as the label, so the confirmed amount matches the shown one; zero
                // moves nothing.
                int moveAmount = (int) (ScrollBar.value*_item.Amount);
                if (moveAmount > 0)
                {
                    // Whole stack: merge into an equal stackable item, swap with any other item,
                    // or move the holder into an empty slot.
                    if (moveAmount == _item.Amount)
                    {
                        if (_destSlot.ItemHolder != null)
                        {
                            if (
                                _destSlot.ItemHolder.Item.Names.Contains(_sourceSlot.ItemHolder.Item.Names[0]) &&
                                _sourceSlot.ItemHolder.Item.IsStackable)
                            {
                                _destSlot.ItemHolder.Amount += moveAmount;
                                _sourceSlot.Inventory.Remove(_sourceSlot.ItemHolder);
                                _sourceSlot.ItemHolder = null;
                            }
                            else
                            {
                                var hItem = _destSlot.ItemHolder;
                                _destSlot.ItemHolder = _sourceSlot.ItemHolder;
                                _sourceSlot.ItemHolder = hItem;
                            }
                        }
                        else
                        {
                            // The destination takes the holder before it is removed from the
                            // source inventory and the source slot is cleared.
                            _destSlot.ItemHolder = _sourceSlot.ItemHolder;
                            _sourceSlot.Inventory.Remove(_sourceSlot.ItemHolder);
                            _sourceSlot.ItemHolder = null;
                        }
                    }
                    else if (moveAmount < _item.Amount)
                    {
                        if (_destSlot.ItemHolder == null)
                        {
                            // An empty destination gets a new holder built from the item's first
                            // name with the moved amount.
                            _destSlot.ItemHolder = Models.FactoryManager.ItemHolderFactory.GetItem(_sourceSlot.ItemHolder.Item.Names[0], moveAmount);
                            _sourceSlot.ItemHolder.Amount -= moveAmount;
                        }
                        else if (
                            _destSlot.ItemHolder.Item.Names.Contains(_sourceSlot.ItemHolder.Item.Names[0]) &&
                            _sourceSlot.ItemHolder.Item.IsStackable)
                        {
                            _destSlot.ItemHolder.Amount += moveAmount;
                            _sourceSlot.ItemHolder.Amount -= moveAmount;
                        }
                        else if (_destSlot.Inventory.Add(Models.FactoryManager.ItemHolderFactory.GetItem(_sourceSlot.ItemHolder.Item.Names[0], moveAmount)))
                        {
                            _sourceSlot.ItemHolder.Amount -= moveAmount;
                        }
                    }
                    _destSlot.UpdateView();
                    _sourceSlot.UpdateView();
                }
            }
            // Runs on every OK, including when nothing was moved.
            _gameManager.LevelManager.Player.PlayerEquipmentController.UpdateItem();
            Hide();
        }

        public void OnCancelClicked()
        {
            Hide();
        }
    }
}
