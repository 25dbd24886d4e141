/*
 * Holds a single item name for saving and maps it to and from a JSON object with one ItemName
 * field.
 */
using ThirdParty.JSON;

namespace Models.SaveModels
{
	public class ItemBaseSaveModel
    {
        public string ItemName;

        public ItemBaseSaveModel(JSONObject jsonObject)
        {
            ItemName = jsonObject.GetField("ItemName").str;
        }

        public ItemBaseSaveModel(string itemName)
        {
            ItemName = itemName;
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            json.AddField("ItemName", ItemName);
            return json;
        }
    }
}
