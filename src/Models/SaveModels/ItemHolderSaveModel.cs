/*
 * Saves one stack of items (name, amount, ammo, condition and fluid amount) and maps it to and
 * from JSON fields of the same names.
 */
using ThirdParty.JSON;

namespace Models.SaveModels
{
	public class ItemHolderSaveModel
    {
        public string ItemName;
        public int Amount;
        public int AmmoAmount;
        public float Condition;
        public float FluidAmount;

		public ItemHolderSaveModel()
        {
            
        }

        public ItemHolderSaveModel(JSONObject jsonObject)
        {
            ItemName = jsonObject["ItemName"].str;
            // ItemName and Amount must be present. AmmoAmount, Condition and FluidAmount default
            // to 0 when absent, and int fields are truncated from the JSON number.
            Amount = (int)jsonObject["Amount"].n;
            AmmoAmount = jsonObject.HasField("AmmoAmount") ? (int)jsonObject["AmmoAmount"].n : 0;
            Condition = jsonObject.HasField("Condition") ? jsonObject["Condition"].n : 0;
            FluidAmount = jsonObject.HasField("FluidAmount") ? jsonObject["FluidAmount"].n : 0;
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            json.AddField("ItemName", ItemName);    
            json.AddField("Amount", Amount);    
            json.AddField("AmmoAmount", AmmoAmount);    
            json.AddField("Condition", Condition);
            json.AddField("FluidAmount", FluidAmount);
            return json;
        }
    }
}
