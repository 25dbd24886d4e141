/*
 * Stores a car's state for saving: prefab name, fuel, the condition of body, oil, belt, spark
 * plugs and four wheels, position, rotation and an optional inventory. The JSON constructor reads
 * every scalar field directly, so each must be present. InventoryList is read only when it exists
 * and is not null. GetSerializedJson writes the same names back and leaves InventoryList out when
 * it is null, which the reader treats as no inventory.
 */
using ThirdParty.JSON;
using UnityEngine;
using WorkWithFiles;

namespace Models.SaveModels
{
    public class CarSaveModel
    {
		public string PrefabName;

		public float GasLevel;

		public float BodyCondition;

		public float OilCondition;

		public float BeltCondition;

		public float SparkPlugsCondition;

		public float WheelFRCondition;

		public float WheelFLCondition;

		public float WheelRRCondition;

		public float WheelRLCondition;

		public Vector3 Position;

		public Vector3 Rotation;

		public InventoryBaseListSaveModel InventoryList;

        public CarSaveModel(JSONObject jsonObject)
        {
            PrefabName = jsonObject["PrefabName"].str;
            BeltCondition = jsonObject["BeltCondition"].n;
            BodyCondition = jsonObject["BodyCondition"].n;
            GasLevel = jsonObject["GasLevel"].n;
            OilCondition = jsonObject["OilCondition"].n;
            SparkPlugsCondition = jsonObject["SparkPlugsCondition"].n;
            WheelFLCondition = jsonObject["WheelFLCondition"].n;
            WheelFRCondition = jsonObject["WheelFRCondition"].n;
            WheelRLCondition = jsonObject["WheelRLCondition"].n;
            WheelRRCondition = jsonObject["WheelRRCondition"].n;
            Position = MyJsonHelper.GetVector3Field(jsonObject, "Position");
            Rotation = MyJsonHelper.GetVector3Field(jsonObject, "Rotation");
            if (jsonObject.HasField("InventoryList") && !jsonObject["InventoryList"].IsNull)
            {
                InventoryList = new InventoryBaseListSaveModel(jsonObject["InventoryList"]);
            }
        }

        /// <summary>
        /// Leaves every field at its default, with InventoryList null, for building a model in
        /// code.
        /// </summary>
        public CarSaveModel()
        {
            
        }
        
        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();

            json.AddField("PrefabName",PrefabName);
            json.AddField("GasLevel",GasLevel);
            json.AddField("BodyCondition",BodyCondition);
            json.AddField("OilCondition",OilCondition);
            json.AddField("BeltCondition",BeltCondition);
            json.AddField("SparkPlugsCondition",SparkPlugsCondition);
            json.AddField("WheelFLCondition",WheelFLCondition);
            json.AddField("WheelFRCondition",WheelFRCondition);
            json.AddField("WheelRLCondition",WheelRLCondition);
            json.AddField("WheelRRCondition",WheelRRCondition);
            MyJsonHelper.AddVector3(json, Position,"Position");
            MyJsonHelper.AddVector3(json, Rotation, "Rotation");
            // Skipping the field instead of writing null matches the constructor's HasField and
            // IsNull check, so a round trip keeps InventoryList null.
            if (InventoryList != null)
            {
                json.AddField("InventoryList",InventoryList.GetSerializedJson());
            }

            return json;
        }
    }
}
