/*
 * Turns a screen touch into picking up floating debris: it casts a ray from the main camera
 * through the touch point, and if the ray hits debris within 5 units it adds the matching resource
 * to the player's inventory and destroys the debris. Initialize must be called with the player
 * first; touches before that are ignored.
 */
using System.Collections.Generic;
using Controllers.World.Base;
using Models;
using UnityEngine;

namespace Controllers.CraftResources
{
    public class TouchItemPicker : MonoBehaviour
    {
        private PlayerViewController _player;
        private bool _initialized;

        public void Initialize(PlayerViewController player)
        {
            _player = player;
            _initialized = true;
        }

        public void Touched(Vector2 touchPos)
        {
            if (!_initialized)
            {
                return;
            }

            // Dividing pixels by the screen size gives viewport coordinates from 0 to 1; a touch
            // at (540, 960) on a 1080 by 1920 screen becomes the centre, (0.5, 0.5).
            var ray = Camera.main.ViewportPointToRay(new Vector3(touchPos.x / Screen.width, touchPos.y / Screen.height, 0));
            RaycastHit hit;

            if (_player.RaycastIgnorePlayer(ray, out hit, 5.0f))
            {
                if (hit.collider != null)
                {
                    var obj = hit.collider.gameObject;
                    var itemController = obj.GetComponent<SwimmingItemController>();
                    if (itemController != null)
                    {
                        PickItem(itemController);
                    }
                }
            }
        }

        public void PickItem(SwimmingItemController swimItem)
        {
            // Each debris type maps to one resource; the checks are separate ifs, but an item has
            // one type, so at most one branch runs.
            if (swimItem.ItemType == SwimmingItemType.Wood)
            {
                _player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("wood", 1));
            }

            if (swimItem.ItemType == SwimmingItemType.ScrapMetal)
            {
                _player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("metal_scrap", 1));
            }
            
            if (swimItem.ItemType == SwimmingItemType.Seaweed)
            {
                _player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("seaweed", 1));
            }
            

            if (swimItem.ItemType == SwimmingItemType.Bottle)
            {
                _player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("bottle", 1));
            }

            // Loot makes three independent draws from _lootItems, so the same entry can come up
            // more than once; integer Random.Range excludes the upper bound, keeping every index
            // in range.
            if (swimItem.ItemType == SwimmingItemType.Loot)
            {
                var itemsCount = _lootItems.Count;
                var index = UnityEngine.Random.Range(0, itemsCount);
                var index2 = UnityEngine.Random.Range(0, itemsCount);
                var index3 = UnityEngine.Random.Range(0, itemsCount);
                _player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem(_lootItems[index], 1));
                _player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem(_lootItems[index2], 1));
                _player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem(_lootItems[index3], 1));
            }
            
            swimItem.DestroyItem();

        }

        /// <summary>
        /// Repeated entries weight the draw: wood is 6 of 13 entries, about 46 percent per draw,
        /// and seaweed 3 of 13.
        /// </summary>
        private static List<string> _lootItems = new List<string>()
        {
            "wood",
            "wood",
            "wood",
            "wood",
            "wood",
            "wood",
            "seaweed",
            "seaweed",
            "seaweed",
            "nail",
            "seed_palm",
            "raw_potato",
            "bottle"
        };
    }
}
