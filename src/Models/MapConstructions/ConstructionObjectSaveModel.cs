/*
 * Plain data record for saving one construction piece, with JSON reading and writing under the
 * same field names. The JSON constructor restores the fields and GetSerializedJson writes them
 * back. Custom objects nest as an array of CustomConstructionObjectSaveModel entries.
 */
using System.Collections.Generic;
using ThirdParty.JSON;
using UnityEngine;
using WorkWithFiles;

namespace Models.MapConstructions
{
    public class ConstructionObjectSaveModel
    {
        public string Id;
        public string BaseItemName;
        public string ParentId;
        public int ParentPlacerId;
        public float Hp;
        public Vector3 Position;
        public Vector3 Rotation;

        public List<CustomConstructionObjectSaveModel> CustomObjects;      

        /// <summary>
        /// A missing Hp reads as 0, and a missing CustomObjects field gives an empty list. The
        /// other fields are read with no presence check. ParentPlacerId is stored as a JSON number
        /// and cast to int.
        /// </summary>
        public ConstructionObjectSaveModel(JSONObject jsonObject)
        {
            BaseItemName = jsonObject["BaseItemName"].str;
            Id = jsonObject["Id"].str;
            ParentId = jsonObject["ParentId"].str;
            ParentPlacerId = (int) jsonObject["ParentPlacerId"].n;
            Hp = jsonObject.HasField("Hp") ? jsonObject["Hp"].n : 0;
            Position = MyJsonHelper.GetVector3Field(jsonObject, "Position");
            Rotation = MyJsonHelper.GetVector3Field(jsonObject, "Rotation");

            CustomObjects = new List<CustomConstructionObjectSaveModel>();

            if (jsonObject.HasField("CustomObjects"))
            {
                foreach (var customObject in jsonObject.GetField("CustomObjects").list)
                {
                    CustomObjects.Add(new CustomConstructionObjectSaveModel(customObject));
                }
            }
        }

        /// <summary>
        /// ConstructionObject.GetSerializedObject fills every field. CustomObjects stays null until
        /// it is set, and GetSerializedJson iterates it.
        /// </summary>
        public ConstructionObjectSaveModel() { }

        public JSONObject GetSerializedJson()
        {
            var jsonObject = new JSONObject();

            jsonObject.AddField("BaseItemName", BaseItemName);
            jsonObject.AddField("Id", Id);
            jsonObject.AddField("ParentId", ParentId);
            jsonObject.AddField("ParentPlacerId", ParentPlacerId);
            jsonObject.AddField("Hp", Hp);

            MyJsonHelper.AddVector3(jsonObject, Position, "Position");
            MyJsonHelper.AddVector3(jsonObject, Rotation, "Rotation");

            // The array is always written, even when empty, so the reader finds the field.
            var customObjectsArray = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var customObject in CustomObjects)
            {
                customObjectsArray.Add(customObject.GetSerializedJson());
            }

            jsonObject.AddField("CustomObjects", customObjectsArray);

            return jsonObject;
        }
    }
}
