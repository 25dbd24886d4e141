/*
 * Saves a placed item's state: name, health, fuel, power line id, working flag, processing
 * progress and item, transform and optional inventory. BaseItemName and Hp are read directly and
 * must be present. The other fields fall back to defaults when absent, so saves without them still
 * load.
 */
using ThirdParty.JSON;
using UnityEngine;
using WorkWithFiles;

namespace Models.SaveModels
{
	public class GroundItemSaveModel
    {
        public string BaseItemName;
        public float Hp;
	    public float FuelAmount;
        public int PowerLineId;
        public bool IsWorking;
        public Vector3 Position;
        public Vector3 Rotation;
        public float ProgressAmount;
        public string ProcessingItemName;

        public InventoryBaseListSaveModel InventoryList;

        public GroundItemSaveModel(JSONObject jsonObject)
        {
            BaseItemName = jsonObject["BaseItemName"].str;
            Hp = jsonObject["Hp"].n;
            // Defaults to -1 when absent, unlike the 0 defaults below, so a missing value can be
            // told apart from zero progress.
            ProgressAmount = MyJsonHelper.GetFloatField(jsonObject, "ProgressAmount", -1);
            ProcessingItemName = MyJsonHelper.GetStringField(jsonObject, "ProcessingItemName");
            Position = MyJsonHelper.GetVector3Field(jsonObject, "Position");
            Rotation = MyJsonHelper.GetVector3Field(jsonObject, "Rotation");
            // PowerLineId and FuelAmount become 0 when absent. IsWorking is true only when the
            // field exists and holds true.
            PowerLineId = jsonObject.HasField("PowerLineId") ? (int)jsonObject["PowerLineId"].n : 0;
	        FuelAmount = jsonObject.HasField("FuelAmount") ? jsonObject["FuelAmount"].n : 0;
            IsWorking = jsonObject.HasField("IsWorking") && jsonObject["IsWorking"].b;
            
            if (jsonObject.HasField("InventoryList") && !jsonObject["InventoryList"].IsNull)
            {
                InventoryList = new InventoryBaseListSaveModel(jsonObject["InventoryList"]);
            }
        }

        public GroundItemSaveModel()
        {
            
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            json.AddField("BaseItemName", BaseItemName);
            json.AddField("Hp", Hp);
	        json.AddField("FuelAmount", FuelAmount);
            json.AddField("PowerLineId", PowerLineId);
            json.AddField("IsWorking", IsWorking);
            // Every scalar is always written, so a model saved here reloads without falling back
            // to any default.
            json.AddField("ProgressAmount", ProgressAmount);
            json.AddField("ProcessingItemName", ProcessingItemName);
            MyJsonHelper.AddVector3(json, Position, "Position");
            MyJsonHelper.AddVector3(json, Rotation, "Rotation");

		    if (InventoryList != null)
		    {
				json.AddField("InventoryList", InventoryList.GetSerializedJson());
			}

            return json;
        }
    }
}
