/*
 * Wraps a list of inventory save models, built from live InventoryBase objects or from a JSON
 * array. It writes them back as a JSON array in the same order.
 */
using System.Collections.Generic;
using Controllers;
using ThirdParty.JSON;

namespace Models.SaveModels
{
	public class InventoryBaseListSaveModel
    {
        public List<InventoryBaseSaveModel> InventoryList = new List<InventoryBaseSaveModel>();

        public InventoryBaseListSaveModel(List<InventoryBase> inventoryBases)
        {
            foreach (var inventoryBase in inventoryBases)
            {
                // Each live inventory makes its own save model, so this list matches
                // inventoryBases one to one and in order.
                InventoryList.Add(inventoryBase.GetInventoryBaseSaveModel());
            }
        }

        public InventoryBaseListSaveModel(JSONObject jsonObject)
        {
            foreach (var inventoryBaseJson in jsonObject.list)
            {
                InventoryList.Add(new InventoryBaseSaveModel(inventoryBaseJson));
            }
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var inventoryBase in InventoryList)
            {
                json.Add(inventoryBase.GetSerializedJson());
            }

            return json;
        }
    }
}
