/*
 * Saves the player's three slot groups (main slots, quick slots and equipment slots) as ordered
 * lists where null means an empty slot. The JSON constructor fills each list only if its field
 * exists and keeps null elements in place, so slot positions match after a reload.
 * GetSerializedJson always writes all three groups, even when empty.
 */
using System.Collections.Generic;
using ThirdParty.JSON;

namespace Models.SaveModels
{
    public class PlayerInventorySaveModel
    {
        public List<ItemHolderSaveModel> ItemsInSlots = new List<ItemHolderSaveModel>();
        public List<ItemHolderSaveModel> ItemsInQuickSlots = new List<ItemHolderSaveModel>();
        public List<ItemHolderSaveModel> ItemsInEquipSlots = new List<ItemHolderSaveModel>();

        public PlayerInventorySaveModel()
        {
            
        }
        
        public PlayerInventorySaveModel(JSONObject jsonObj)
        {
            // A null JSON leaves all three lists empty instead of throwing, so the caller still
            // gets a usable model.
            if (jsonObj == null) return;
            if (jsonObj.HasField("ItemsInSlots"))
            {
                var inventoryItemsArray = jsonObj["ItemsInSlots"].list;

                // Each group is read the same way. A missing group leaves only that list empty,
                // while the others still load.
                foreach (var itemHolderJson in inventoryItemsArray)
                {
                    ItemsInSlots.Add(itemHolderJson.IsNull ? null : new ItemHolderSaveModel(itemHolderJson));
                }
            }
            
            if (jsonObj.HasField("ItemsInQuickSlots"))
            {
                var inventoryItemsArray = jsonObj["ItemsInQuickSlots"].list;

                foreach (var itemHolderJson in inventoryItemsArray)
                {
                    ItemsInQuickSlots.Add(itemHolderJson.IsNull ? null : new ItemHolderSaveModel(itemHolderJson));
                }
            }
            
            if (jsonObj.HasField("ItemsInEquipSlots"))
            {
                var inventoryItemsArray = jsonObj["ItemsInEquipSlots"].list;

                foreach (var itemHolderJson in inventoryItemsArray)
                {
                    ItemsInEquipSlots.Add(itemHolderJson.IsNull ? null : new ItemHolderSaveModel(itemHolderJson));
                }
            }
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            
            var itemsInSlotsJsonArray = new JSONObject();
            foreach (var item in ItemsInSlots)
            {
                // Entries are passed to Add in slot order, empty ones included, so indexes line up
                // with what the constructor reads.
                itemsInSlotsJsonArray.Add(item == null ? null : item.GetSerializedJson());
            }
            
            var itemsInQuickSlotsJsonArray = new JSONObject();
            foreach (var item in ItemsInQuickSlots)
            {
                itemsInQuickSlotsJsonArray.Add(item == null ? null : item.GetSerializedJson());
            }
            
            var itemsInEquipSlotsJsonArray = new JSONObject();
            foreach (var item in ItemsInEquipSlots)
            {
                itemsInEquipSlotsJsonArray.Add(item == null ? null : item.GetSerializedJson());
            }

            json.AddField("ItemsInSlots", itemsInSlotsJsonArray);
            json.AddField("ItemsInQuickSlots", itemsInQuickSlotsJsonArray);
            json.AddField("ItemsInEquipSlots", itemsInEquipSlotsJsonArray);

            return json;
        }
    }
}
