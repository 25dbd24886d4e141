/*
 * Keeps an ordered list of item-name save models, built from plain names or from a JSON array.
 * More models or names can be added, and the list is written back as a JSON array.
 */
using System.Collections.Generic;
using ThirdParty.JSON;

namespace Models.SaveModels
{
    public class ListItemBaseSaveModel
    {
        public List<ItemBaseSaveModel> Items = new List<ItemBaseSaveModel>();

        public ListItemBaseSaveModel(List<string> items)
        {
            foreach (var s in items)
            {
                Items.Add(new ItemBaseSaveModel(s));
            }
        }

        public ListItemBaseSaveModel(JSONObject jsonObject)
        {
            foreach (var itemJson in jsonObject.list)
            {
                Items.Add(new ItemBaseSaveModel(itemJson));
            }
        }

        public void AddItems(List<ItemBaseSaveModel> itemsToAdd)
        {
            // Adds the given model objects themselves, so later changes to them also show up in
            // this list.
            Items.AddRange(itemsToAdd);
        }

        public void AddItems(List<string> itemsNames)
        {
            // Wraps each name in a new ItemBaseSaveModel. Duplicate names are kept, not merged.
            foreach (var s in itemsNames)
            {
                Items.Add(new ItemBaseSaveModel(s));
            }
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var item in Items)
            {
                json.Add(item.GetSerializedJson());
            }
            return json;
        }

    }
}
