/*
 * Save record for a custom object attached to a construction slot, with JSON reading and writing
 * under matching field names.
 */
using ThirdParty.JSON;

namespace Models.MapConstructions
{
    public class CustomConstructionObjectSaveModel
    {
        public string Id;
        public string BaseItemName;
        public string ParentId;
        public int ParentPlacerId;
        public float Hp;

        /// <summary>
        /// Hp defaults to 0 when it is absent; the other four fields are read with no check.
        /// ParentPlacerId is the slot index that ConstructionObject.PlaceCustomObjects uses to pick
        /// the placer.
        /// </summary>
        public CustomConstructionObjectSaveModel(JSONObject jsonObject)
        {
            BaseItemName = jsonObject.GetField("BaseItemName").str;
            Id = jsonObject.GetField("Id").str;
            ParentId = jsonObject.GetField("ParentId").str;
            ParentPlacerId = (int)jsonObject.GetField("ParentPlacerId").n;
            Hp = jsonObject.HasField("Hp") ? jsonObject["Hp"].n : 0;
        }

        public CustomConstructionObjectSaveModel() { }    

        public JSONObject GetSerializedJson()
        {
            var jsonObject = new JSONObject();

            jsonObject.AddField("BaseItemName", BaseItemName);
            jsonObject.AddField("Id", Id);
            jsonObject.AddField("ParentId", ParentId);
            jsonObject.AddField("ParentPlacerId", ParentPlacerId);
            jsonObject.AddField("Hp", Hp);

            return jsonObject;
        }
    }
}
