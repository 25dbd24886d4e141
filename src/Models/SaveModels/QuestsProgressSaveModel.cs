/*
 * Stores one quest's id, completion flag and per-step completion flags, and reads and writes them
 * as a JSONObject under the keys QuestId, IsCompleted and CompletedSteps.
 */
using System.Collections.Generic;
using ThirdParty.JSON;
using WorkWithFiles;

namespace Models.SaveModels
{
    public class QuestsProgressSaveModel
    {
        public string QuestId; 
        public bool IsCompleted;
        public List<bool> CompletedSteps;

        public QuestsProgressSaveModel()
        {
            
        }

        public QuestsProgressSaveModel(JSONObject jsonObject)
        {
            // The flag and id are read straight from the indexer with no defaults, unlike the
            // steps list, which goes through MyJsonHelper.
            this.IsCompleted = jsonObject["IsCompleted"].b;
            this.QuestId = jsonObject["QuestId"].str;
            this.CompletedSteps = MyJsonHelper.GetListBoolField(jsonObject, "CompletedSteps");
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            json.AddField("QuestId", QuestId);
            json.AddField("IsCompleted", IsCompleted);
            var arrayNode = new JSONObject(JSONObject.Type.ARRAY);
            // CompletedSteps must be non-null here; each bool becomes one array element, in list
            // order.
            foreach (var t in CompletedSteps)
            {
                arrayNode.Add(t);
            }
            json.AddField("CompletedSteps", arrayNode);
            return json;
        }
    }
}
