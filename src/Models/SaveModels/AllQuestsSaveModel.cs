/*
 * Holds quest progress entries for saving and converts them to and from a JSON array, one element
 * per QuestsProgressSaveModel.
 */
using System.Collections.Generic;
using ThirdParty.JSON;
using WorkWithFiles;
using UnityEngine;

namespace Models.SaveModels
{
    public class AllQuestsSaveModel
    {
        public List<QuestsProgressSaveModel> Quests;

        public AllQuestsSaveModel()
        {
            Quests = new List<QuestsProgressSaveModel>();
        }

        public AllQuestsSaveModel(JSONObject jsonObject)
        {
            Quests = new List<QuestsProgressSaveModel>();
            // The input must be a JSON array. Elements are read in order, so the quest order
            // survives a save and load round trip.
            var jsonList = jsonObject.list;

            foreach (var json in jsonList)
            {
                Quests.Add(new QuestsProgressSaveModel(json));
            }
        }

        public JSONObject GetSerializedJson()
        {
            var jsonObject = new JSONObject(JSONObject.Type.ARRAY);

            foreach (var quest in Quests)
            {
                jsonObject.Add(quest.GetSerializedJson());
            }

            return jsonObject;
        }
    }
}
