/*
 * Top-level save file. It parses the JSON text once, hands the PlayerSaveModel and
 * AllScenesSaveModel sections to their own constructors, and serializes both back under the same
 * two keys.
 */
using ThirdParty.JSON;
using UnityEngine;

namespace Models.SaveModels
{
    public class SaveModel
    {
        public PlayerSaveModel PlayerSaveModel;
        public AllScenesSaveModel AllScenesSaveModel;

        public SaveModel(string savefileJson)
        {
            var jsonTemplate = new JSONObject(savefileJson);
            PlayerSaveModel = new PlayerSaveModel(jsonTemplate["PlayerSaveModel"]);
            AllScenesSaveModel = new AllScenesSaveModel(jsonTemplate["AllScenesSaveModel"]);
        }

        public SaveModel()
        {
            
        }
        

        /// <summary>
        /// Both sections must be set, since each one's GetSerializedJson is called unconditionally.
        /// </summary>
        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            json.AddField("PlayerSaveModel", PlayerSaveModel.GetSerializedJson());
            json.AddField("AllScenesSaveModel", AllScenesSaveModel.GetSerializedJson());
            return json;
        }
    }
}
