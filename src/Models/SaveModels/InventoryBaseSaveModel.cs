/*
 * Saves one inventory: its slot count and an item per slot, where a null entry marks an empty
 * slot. BuildInventoryBase turns the model back into a live InventoryBase with that many slots, so
 * slot positions survive a round trip.
 */
using System.Collections.Generic;
using Controllers;
using ThirdParty.JSON;
using UnityEngine;

namespace Models.SaveModels
{
	public class InventoryBaseSaveModel
    {
        public int SlotAmount;
        public List<ItemHolderSaveModel> Items = new List<ItemHolderSaveModel>();

        public InventoryBaseSaveModel()
        {
            
        }

        public InventoryBaseSaveModel(JSONObject jsonObject)
        {
            if (jsonObject.HasField("SlotAmount"))
            {
                SlotAmount = (int) jsonObject["SlotAmount"].n;
            }
            if (jsonObject.HasField("Items"))
            {
                var itemsArray = jsonObject["Items"].list;

                foreach (var itemJson in itemsArray)
                {
                    // Null elements are kept as null, so later items keep their slot index.
                    Items.Add(itemJson.IsNull ? null : new ItemHolderSaveModel(itemJson));
                }
            }
        }

        public InventoryBase BuildInventoryBase()
        {
            var inventoryBase = new InventoryBase();
            
            inventoryBase.MaxSlotsAmount = SlotAmount;
            // Init runs after MaxSlotsAmount is set, and the loop below reads the Slots list that
            // Init prepares.
            inventoryBase.Init();
            var i = 0;
            foreach (var saveItem in Items)
            {
                // Saved items beyond the slot count are dropped. For example, 5 saved items into 3
                // slots fills slots 0 to 2 and skips the last two.
                if (i < inventoryBase.Slots.Count)
                {
                    inventoryBase.Slots[i] = saveItem == null ? null : FactoryManager.ItemHolderFactory.GetItem(saveItem);
                }
                i++;
            }

            return inventoryBase;
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            json.AddField("SlotAmount", SlotAmount);
            var itemsJsonArray = new JSONObject();
            for (var i = 0; i < Items.Count; i++)
            {
                // Every slot, empty or not, is passed to Add in order. The reader turns null
                // elements back into empty slots.
                itemsJsonArray.Add(Items[i] == null ? null : Items[i].GetSerializedJson());
            }

            json.AddField("Items", itemsJsonArray);
            return json;
        }
    }
}
