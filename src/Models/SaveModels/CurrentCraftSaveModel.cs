/*
 * Records the craft in progress (item name, amount and start time) and maps it to and from JSON
 * under the same three field names.
 */
using ThirdParty.JSON;

namespace Models.SaveModels
{
	public class CurrentCraftSaveModel
    {
        public string ItemName;
        public int ItemAmount;
        public string StartCraftTime;

		public CurrentCraftSaveModel()
        {
            
        }

        public CurrentCraftSaveModel(JSONObject jsonObject)
        {
            ItemName = jsonObject["ItemName"].str;
            // The amount is stored as a JSON number and truncated back to int on load.
            ItemAmount = (int)jsonObject["ItemAmount"].n;
            StartCraftTime = jsonObject["StartCraftTime"].str;
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();

            json.AddField("ItemName",ItemName);
            json.AddField("ItemAmount",ItemAmount);
            json.AddField("StartCraftTime",StartCraftTime);

            return json;
        }
    }
}
