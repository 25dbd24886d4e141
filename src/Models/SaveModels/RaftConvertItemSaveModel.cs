/*
 * Wraps a single float Amount and converts it to and from a JSON object with one Amount field,
 * read as the numeric value .n.
 */
using ThirdParty.JSON;

namespace Models.SaveModels
{
    public class RaftConvertItemSaveModel
    {
        public float Amount;

        public RaftConvertItemSaveModel()
        {
            
        }

        public RaftConvertItemSaveModel(JSONObject jsonObject)
        {
            this.Amount = jsonObject["Amount"].n;
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            json.AddField("Amount", Amount);
            return json;
        }
    }
}
