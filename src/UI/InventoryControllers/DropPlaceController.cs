/*
 * Turns inventory items dropped onto this area into world objects at the player's carry point.
 * Init must supply the GameManager before any drop. When an inventory slot is dropped here, its
 * holder is spawned and the slot is emptied. Stackable items are split into piles no larger than
 * MaxInSlot, while non-stackable items spawn once per unit. CreateWorldObjectsFromRecipe spawns
 * each recipe ingredient in the same way.
 */
using Controllers;
using Controllers.World.Base;
using Models;
using Models.Items;
using UI.HUD;
using UnityEngine;

namespace UI.InventoryControllers
{
    public class DropPlaceController : MonoBehaviour
    {
        private GameManager _gameManager;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        /// <summary>
        /// NGUI sends OnDrop to the object a dragged item is released over, passing the dragged
        /// object.
        /// </summary>
        private void OnDrop(GameObject go)
        {
            DropObject(go);
        }
        
        private void DropObject(GameObject go)
        {
            var slotController = go.GetComponent<InventorySlotController>();
            
            // Objects without an InventorySlotController, and empty slots, are ignored.
            if (slotController != null && slotController.ItemHolder != null)
            {
                CreateWorldObject(slotController.ItemHolder);
                slotController.ItemHolder = null;
                slotController.UpdateView();
            }
        }

        public void CreateWorldObjectsFromRecipe(ItemBase item)
        {
            foreach (var kvPair in item.Recipe)
            {
                // Creates one holder per ingredient, using the recipe amount; item.Recipe must not
                // be null.
                ItemHolder itemHolder = FactoryManager.ItemHolderFactory.GetItem(kvPair.Key, kvPair.Value);
                CreateWorldObject(itemHolder);
            }
        }

        public void CreateWorldObject(ItemHolder item)
        {
            if(item.Item.IsStackable)
            {
                // An amount of zero or below spawns nothing.
                if(item.Amount > 0)
                {
                    // Splits the stack into full piles plus a remainder. For example, Amount 25
                    // with MaxInSlot 10 gives remainder 5, so one pile of 5 is spawned here and
                    // two piles of 10 in the loop. Amount 20 gives two piles of 10.
                    int remainder = item.Amount % item.Item.MaxInSlot;
                    int count = 0;

                    if(remainder == 0)
                    {
                        count = item.Amount / item.Item.MaxInSlot;
                    }
                    else
                    {
                        count = (item.Amount - remainder) / item.Item.MaxInSlot;

                        _gameManager.LevelManager.WorldObjectsCreator.CreateWorldItem(FactoryManager.ItemHolderFactory.GetItem(item.Item.Names[0], remainder), _gameManager.LevelManager.Player.CarryObjectPoint.transform.position, Vector3.zero);
                    }

                    for(int i = 0; i < count; i++)
                    {
                        _gameManager.LevelManager.WorldObjectsCreator.CreateWorldItem(FactoryManager.ItemHolderFactory.GetItem(item.Item.Names[0], item.Item.MaxInSlot), _gameManager.LevelManager.Player.CarryObjectPoint.transform.position, Vector3.zero);
                    }
                }
            }
            else
            {
                // The same holder instance is passed once per unit of Amount.
                for(int i = 0; i < item.Amount; i++)
                {
                    _gameManager.LevelManager.WorldObjectsCreator.CreateWorldItem(item, _gameManager.LevelManager.Player.CarryObjectPoint.transform.position, Vector3.zero);
                }
            }
        }
    }
}
