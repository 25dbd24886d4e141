/*
 * Reads one reward from JSON: an item name, an amount range defaulting to 1 to 1, and a chance
 * defaulting to 100.
 */
using ThirdParty.JSON;
using WorkWithFiles;

namespace Models
{
    public class ItemRewardModel
    {
        public ItemRewardModel(JSONObject json)
        {
            ItemName = MyJsonHelper.GetStringField(json, "item_name", string.Empty);
            Amount = MyJsonHelper.GetRange(json["amount"], 1, 1);
            Chance = MyJsonHelper.GetFloatField(json, "chance", 100);
        }

        public string ItemName { get; set; }
        public Base.Range Amount { get; set; }
        public float Chance { get; set; }
    }
}
