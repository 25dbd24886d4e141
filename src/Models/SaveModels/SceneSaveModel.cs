/*
 * Holds the saved contents of one scene: construction objects, ground items, garden beds and cars,
 * each kept as a list of per-object save models. The JSON constructor starts every list empty and
 * fills one only when its key is present, so a save lacking a key loads with an empty list rather
 * than null. GetSerializedJson always writes all four arrays, even empty ones, asking each element
 * to serialize itself.
 */
using System.Collections.Generic;
using Models.MapConstructions;
using ThirdParty.JSON;

namespace Models.SaveModels
{
    public class SceneSaveModel
    {
        public string SceneName;
        public List<ConstructionObjectSaveModel> ConstructionObjects;
        public List<GroundItemSaveModel> GroundItems;
        public List<GardenBedSaveModel> GardenBeds;
        public List<CarSaveModel> Cars;

        public SceneSaveModel(JSONObject sceneSaveJsonObject, string sceneName)
        {
            // The scene name comes from the caller, not from the JSON, and GetSerializedJson does
            // not write it back.
            SceneName = sceneName;
            ConstructionObjects = new List<ConstructionObjectSaveModel>();
            GroundItems = new List<GroundItemSaveModel>();
            GardenBeds = new List<GardenBedSaveModel>();
            Cars = new List<CarSaveModel>();
            if (sceneSaveJsonObject.HasField("ConstructionObjects"))
            {
                // Each array element is passed whole to the matching model's constructor, and
                // element order is kept.
                foreach (var cnsObject in sceneSaveJsonObject["ConstructionObjects"].list)
                {
                    ConstructionObjects.Add(new ConstructionObjectSaveModel(cnsObject));
                }
            }
            if (sceneSaveJsonObject.HasField("GroundItems"))
            {
                foreach (var gItem in sceneSaveJsonObject["GroundItems"].list)
                {
                    GroundItems.Add(new GroundItemSaveModel(gItem));
                }

            }
            if (sceneSaveJsonObject.HasField("GardenBeds"))
            {
                foreach (var gBed in sceneSaveJsonObject["GardenBeds"].list)
                {
                    GardenBeds.Add(new GardenBedSaveModel(gBed));
                }
            }

            if (sceneSaveJsonObject.HasField("Cars"))
            {
                foreach (var car in sceneSaveJsonObject["Cars"].list)
                {
                    Cars.Add(new CarSaveModel(car));
                }
            }
        }

        
        /// <summary>
        /// Only Cars is created here; the other three lists stay null and must be assigned before
        /// GetSerializedJson, whose loops iterate them.
        /// </summary>
        public SceneSaveModel()
        {
            Cars = new List<CarSaveModel>();
        }
        
        
        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            var cnsArr = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var cnsObj in ConstructionObjects)
            {
                cnsArr.Add(cnsObj.GetSerializedJson());
            }
            json.AddField("ConstructionObjects", cnsArr);

            var gItemArr = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var gItem in GroundItems)
            {
                gItemArr.Add(gItem.GetSerializedJson());
            }
            json.AddField("GroundItems", gItemArr);
            
            var gardenBedArr = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var gBed in GardenBeds)
            {
                gardenBedArr.Add(gBed.GetSerializedJson());
            }
            json.AddField("GardenBeds", gardenBedArr);

            var carArr = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var car in Cars)
            {
                carArr.Add(car.GetSerializedJson());
            }
            json.AddField("Cars", carArr);
            return json;
        }
    }
}
