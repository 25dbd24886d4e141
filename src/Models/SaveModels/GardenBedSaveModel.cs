/*
 * Saves a garden bed's base item, current plant, start time, transform and optional inventory, and
 * reads them back from JSON. The start time is kept as text: DateTime.ToString writes it and
 * Convert.ToDateTime reads it, both with the current culture.
 */
using System;
using ThirdParty.JSON;
using UnityEngine;
using WorkWithFiles;

namespace Models.SaveModels
{
    public class GardenBedSaveModel
    {
        /// <summary>
        /// Defaults to empty strings, so a model built in code writes names rather than nulls.
        /// </summary>
        public string BaseItemName = string.Empty;

        public DateTime StartTime;

        public string CurrentPlant = string.Empty;

        public Vector3 Position;

        public Vector3 Rotation;

        public InventoryBaseListSaveModel InventoryList;

        public GardenBedSaveModel(JSONObject jsonObject)
        {
            CurrentPlant = jsonObject["CurrentPlant"].str;
            BaseItemName = jsonObject["BaseItemName"].str;
            StartTime = Convert.ToDateTime(jsonObject["StartTime"].str);
            Position = MyJsonHelper.GetVector3Field(jsonObject, "Position");
            Rotation = MyJsonHelper.GetVector3Field(jsonObject, "Rotation");
            // Inventory is optional: it is read only when the field exists and is not null.
            if (jsonObject.HasField("InventoryList") && !jsonObject["InventoryList"].IsNull)
            {
                InventoryList = new InventoryBaseListSaveModel(jsonObject["InventoryList"]);
            }
        }

        public GardenBedSaveModel()
        {
            
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            json.AddField("BaseItemName",BaseItemName);
            json.AddField("CurrentPlant",CurrentPlant);
            json.AddField("StartTime",StartTime.ToString());
            MyJsonHelper.AddVector3(json,Position, "Position");
            MyJsonHelper.AddVector3(json, Rotation, "Rotation");
            // Written only when set, matching the constructor's check.
            if (InventoryList != null)
            {
                json.AddField("InventoryList",InventoryList.GetSerializedJson());
            }
            return json;
        }
    }
}
