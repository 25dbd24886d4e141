/*
 * Keeps per-scene save data keyed by scene name. In JSON it is stored as an object under a
 * ScenesData field, and that object's keys are the scene names.
 */
using UnityEngine;
using ThirdParty.JSON;
using System.Collections.Generic;

namespace Models.SaveModels
{
    public class AllScenesSaveModel
    {
        public Dictionary<string, SceneSaveModel> ScenesData;
        
        public AllScenesSaveModel(JSONObject scenesDataJson)
        {
            ScenesData = new Dictionary<string, SceneSaveModel>();
            foreach (var key in scenesDataJson["ScenesData"].keys)
            {
                // The key is also passed to SceneSaveModel along with its JSON. Assigning by index
                // means a repeated key keeps the last value.
                ScenesData[key] = new SceneSaveModel(scenesDataJson["ScenesData"][key],key);
            }
        }
        public AllScenesSaveModel()
        {
            ScenesData = new Dictionary<string, SceneSaveModel>();
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            var innerJson = new JSONObject();
            foreach (var sceneData in ScenesData)
            {
                innerJson.AddField(sceneData.Key,sceneData.Value.GetSerializedJson());
            }
            json.AddField("ScenesData", innerJson);
            return json;
        }
    }
}
