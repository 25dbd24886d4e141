/*
 * Looks up item definitions by string id in the models data, checking all items before shop items
 * and logging an error when neither holds the id. The integer-id lookups use a dictionary created
 * empty on first use, so GetItemBaseByIntId returns null and GetItemBaseId returns -1.
 */
using System.Collections.Generic;
using Controllers;
using Models.Items;
using UnityEngine;

namespace Models
{
    public class ItemBasePool
    {
        private Dictionary<int, string> _itemBaseIdDictionary;

        private void FillItemBaseIds()
        {
            _itemBaseIdDictionary = new Dictionary<int, string>();
        }

        public ItemBase GetItemBaseByIntId(int id)
        {
            if (_itemBaseIdDictionary == null)
            {
                FillItemBaseIds();
            }
            if (_itemBaseIdDictionary.ContainsKey(id))
            {
                return GetItem(_itemBaseIdDictionary[id]);
            }

            return null;
        }

        public int GetItemBaseId(ItemBase item)
        {
            if (_itemBaseIdDictionary == null)
            {
                FillItemBaseIds();
            }

            return -1;
        }

        public ItemBase GetItem(string itemId)
        {
            // An id present in both tables resolves to the AllItems entry.
            if (Controllers.ModelsManager.ModelsData.AllItems.ContainsKey(itemId))
            {
                return Controllers.ModelsManager.ModelsData.AllItems[itemId];
            }

            if (Controllers.ModelsManager.ModelsData.ShopItems.ContainsKey(itemId))
            {
                return Controllers.ModelsManager.ModelsData.ShopItems[itemId];
            }

			Debug.LogError("Item not found : " + itemId);
            return null;
        }
    }
}
